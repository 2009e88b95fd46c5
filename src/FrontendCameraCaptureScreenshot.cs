/*
 * Renders this object's camera into an off-screen texture and saves it as a PNG, on a click, the K
 * key or a request from a screenshot button. LateUpdate does the work once per request: it zeroes
 * the camera's rotation and renders with depth-only clearing at the configured resolution. It then
 * reads the pixels back, writes the file, restores the camera, and passes the path and texture to
 * the requesting button if there is one.
 */
using UnityEngine;
using System;
using System.IO;

[AddComponentMenu("Frontend/Camera Capture Screenshot")]
public class FrontendCameraCaptureScreenshot : MonoBehaviour
{
	public int screenshotResolutionX = 720;
	public int screenshotResolutionY = 1280;

	public Texture2D takenScreenshot;
	private bool screenshotReqd;
	private string lastTakenScreenshotPath;
	private FrontendCharacterScreenshotButton shotRequester =null;
	
	private void OnClick()
	{
		screenshotReqd = true;
	}
	
	public static string ScreenShotName()
	{
		// Saves into a screenshots folder beside the data folder, stamped to the second, so two
		// shots taken in the same second share one file name.
		return string.Format("{0}/../screenshots/screen_{1}.png",
		                     Application.dataPath,
		                     System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
	}

	public void RequestScreenshot(FrontendCharacterScreenshotButton makingRequest)
	{
		screenshotReqd = true;
		shotRequester = makingRequest;
	}

	private void LateUpdate()
	{
		screenshotReqd |= Input.GetKeyDown("k");
		if (screenshotReqd)
		{
			Camera camera = this.camera;

			Vector3 rot = camera.transform.rotation.eulerAngles;
			camera.transform.rotation = Quaternion.Euler(new Vector3(0,0,0));

			CameraClearFlags oldClearFlags = camera.clearFlags;
			camera.clearFlags = CameraClearFlags.Depth; // so we're rendering on top of the default clear (i.e. sky texture)

			RenderTexture renderTexture = new RenderTexture(screenshotResolutionX, screenshotResolutionY, 24);
			camera.targetTexture = renderTexture;
			takenScreenshot = new Texture2D(screenshotResolutionX, screenshotResolutionY, UnityEngine.TextureFormat.RGB24, false);
			camera.Render();
			// ReadPixels reads from the active render texture, so it must be made active before
			// the read and cleared afterwards.
			RenderTexture.active = renderTexture;
			takenScreenshot.ReadPixels(new Rect(0, 0, screenshotResolutionX, screenshotResolutionY), 0, 0);
			takenScreenshot.Apply();
			camera.targetTexture = null;
			RenderTexture.active = null;
			Destroy(renderTexture);

			byte[] bytes = takenScreenshot.EncodeToPNG();
			string filename = ScreenShotName();
			try
			{
				System.IO.File.WriteAllBytes(filename, bytes);
			}
			finally
			{
				// Runs even if writing the file throws, so the camera is restored and the request
				// is cleared. The exception still propagates, which skips the path update and
				// notification below.
				camera.clearFlags = oldClearFlags;
				camera.transform.rotation = Quaternion.Euler(rot);
				screenshotReqd = false;
			}

			lastTakenScreenshotPath = filename;

			if(shotRequester)
			{
				shotRequester.notifyCompleteShot(filename, takenScreenshot);
				shotRequester=null;
			}
		}
	}

	public string GetLastTakenScreenshotPath()
	{
		return lastTakenScreenshotPath;
	}

}
