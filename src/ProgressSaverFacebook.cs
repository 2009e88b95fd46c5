/*
 * Facebook implementation of ProgressSaverInterface, created by ProgressSaverFacebookFactory,
 * which passes itself to Init to be kept in parameters. It also holds a static post URL template
 * and the name of the publishing permission.
 */
using UnityEngine;

public class ProgressSaverFacebook : MonoBehaviour, ProgressSaverInterface
{
	private static string floorCompletePostURL = "http://www.floorprogress.example/Floor{3}Tower{2}District{1}.htm";

	private static string PublishActionPermission = "publish_actions";

	private ProgressSaverFacebookFactory parameters;

	public void Init(ProgressSaverFacebookFactory inParams)
	{
		this.parameters = inParams;
	}

	public void SaveProgress(ProgressAuthenticatorInterface authenticator, SocialUserIdentifier localPlayer)
	{
	}

	public void SaveProgress(int city, int district, int tower, int floor)
	{
	}

	private void saveCompleteHandler(string error, object result)
	{
		if (error != null)
		{
			return;
		}
	}
}
