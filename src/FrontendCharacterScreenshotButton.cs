using UnityEngine;

[AddComponentMenu("Frontend/Screenshot Button")]
public class FrontendCharacterScreenshotButton : MonoBehaviour 
{	
	//The "Camera" object dedicated to making screenshots - should be the camera object, NOT the GameObject that contains it
	public Camera screenshotCamera;
	
	//The GameObject that blocks the button from being pressed twice
	public GameObject buttonBlocker;
	
	//The GameObject that houses the social panel on this page
	public GameObject socialPanel;
	
	//The GameObject that houses the picture objects on this page
	public GameObject previewTexture;
	
	/// <summary>
	/// Does nothing unless the camera has a FrontendCameraCaptureScreenshot component, so a wrongly
	/// wired camera fails silently rather than throwing.
	/// </summary>
	void OnClick()
	{
		if(screenshotCamera != null)
		{
			FrontendCameraCaptureScreenshot cameraCapture = screenshotCamera.GetComponent<FrontendCameraCaptureScreenshot>();
			if(cameraCapture != null)
			{			
				cameraCapture.RequestScreenshot(this);
			}
		}
	}
	
	/// <summary>
	/// Called back by the capture component once the shot exists. Each panel is optional and
	/// skipped if unassigned; the preview shows only when it carries a UITexture.
	/// </summary>
	public void notifyCompleteShot(string shotPath, Texture2D capturedShot)
	{
		if(buttonBlocker)
		{
			NGUITools.SetActive(buttonBlocker, true);
		}
	
		if(socialPanel)
		{
			NGUITools.SetActive(socialPanel, true);		
		}
		
		if(previewTexture)
		{
			UITexture textureRef = previewTexture.GetComponent<UITexture>();
			
			if(textureRef)
			{
				textureRef.mainTexture = capturedShot;
				// Resizes the widget to the captured texture's pixel size, so the preview matches
				// the shot's resolution.
				textureRef.MakePixelPerfect();
				NGUITools.SetActive(previewTexture, true);
			}
		}
	}
}
