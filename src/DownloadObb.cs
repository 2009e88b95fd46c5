/*
 * Startup step that, on Android outside the editor, makes sure the main expansion (OBB) file is
 * present, starting a fetch and polling until a path appears, then loads the next level. In the
 * editor or on other platforms it goes straight to the next level.
 */
using UnityEngine;
using System.Collections;

public class DownloadObb : MonoBehaviour {

	const string NextLevel = "TermsAndConditions";
	
	void Start()
	{
		StartCoroutine(DownloadObbIfNeeded());
	}

	IEnumerator HandleObbDownloadFinished()
	{
		yield return new WaitForEndOfFrame();
		Application.LoadLevel(NextLevel);
	}

	IEnumerator DownloadObbIfNeeded()
	{
		// only run on android
		if (Application.isEditor || !GooglePlayDownloader.RunningOnAndroid())
		{
			StartCoroutine(HandleObbDownloadFinished());
			yield break;
		}

		yield return new WaitForEndOfFrame();

		string expPath = GooglePlayDownloader.GetExpansionFilePath();
		if (expPath != null)
		{
			string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			
			if (string.IsNullOrEmpty(mainPath))
			{
				GooglePlayDownloader.FetchOBB();

				// Polls every quarter second; the loop ends only when a main OBB path is reported
				// or the downloader activity asks Unity to shut down.
				while (string.IsNullOrEmpty(mainPath))
				{	
					yield return new WaitForSeconds(0.25f);
					mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);

					// Any exception from querying the downloader activity is ignored, so polling
					// carries on.
					try
					{
						using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.plugin.downloader.UnityDownloaderActivity"))
						{
							bool hasShutdownRequest = jc.CallStatic<bool>("HasShutdownRequestToUnity");
							if (hasShutdownRequest)
							{
								Application.Quit ();
								yield break;
							}
						}
					}
					catch (System.Exception) 
					{ 
					}
				}
	
				// Loads the file through WWW from a file URI with version 0 before the level
				// change.
				string uri = string.Format("file://{0}",mainPath);
				WWW www = WWW.LoadFromCacheOrDownload(uri, 0);
				yield return www;
				if (!string.IsNullOrEmpty(www.error)) 
				{
				}
			}
		}

		StartCoroutine(HandleObbDownloadFinished());
	}

}
