/*
 * Base component for saving progress. A subclass's SaveProgress puts a poster in saver, and Update
 * polls it each frame until it reports a final status. Every final status drops the poster. A
 * not-authenticated status also clears the credentials so the next save signs in again.
 */
using UnityEngine;

public class ProgressSaver : MonoBehaviour, ProgressSaverInterface
{
	protected string playerStoreURL;
	protected PlayerProgressionPoster saver;
	protected ProgressAuthenticatorInterface CurrentAuthenticator { get; set; }

	public void SetURL(string url)
	{
		playerStoreURL = url;
	}

	// Update is called once per frame
	void Update()
	{
		if (saver != null)
		{
			ProgressSaveStatus status = saver.Update();
			switch (status)
			{
			case ProgressSaveStatus.SaveSucceeded:
				saver = null;
				break;

			case ProgressSaveStatus.SaveFailed:
				saver = null;
				break;

			case ProgressSaveStatus.SaveNotAuthenticated:
				saver = null;
				if (CurrentAuthenticator != null)
				{
					CurrentAuthenticator.ClearCredentials();
				}
				break;

			default:
				break;
			}
		}
	}

	public virtual void SaveProgress(ProgressAuthenticatorInterface authenticator, SocialUserIdentifier localPlayer)
	{
	}
}
