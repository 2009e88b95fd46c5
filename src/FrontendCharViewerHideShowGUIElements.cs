using UnityEngine;

/// <summary>
/// Chooses which button groups get a broadcast OnClick for the current orientation; the groups
/// themselves do the showing and hiding.
/// </summary>
public class FrontendCharViewerHideShowGUIElements : MonoBehaviour {

	//at the moment its not used, theres an attempt to fade out buttons
	//but its more complicated than not using the system
	private bool dragHideRequired;
	private bool portraitMenuRequired;
	private bool landscapeMenuRequired;
	//complicated setup, still don't know if this is useful or not
	public GameObject portraitButtons_Show;
	public GameObject portraitButtons_Hide;
	public GameObject landscapeButtons_Show;
	public GameObject landscapeButtons_Hide;
	
	public GameObject portraitScreensRotator;
	
	public GUIText debugOutputGuiText;
	
	// Use this for initialization
	void Start () {
		dragHideRequired = false;
		// Every group is switched on at start so that the later OnClick broadcasts reach active
		// objects; each reference may be left unassigned.
		if(portraitButtons_Show){
			portraitButtons_Show.SetActive(true);
		}
		if(portraitButtons_Hide){
			portraitButtons_Hide.SetActive(true);
		}
		if(landscapeButtons_Show){
			landscapeButtons_Show.SetActive(true);
		}
		if(landscapeButtons_Hide){
			landscapeButtons_Hide.SetActive(true);
		}
		if(portraitScreensRotator){
			portraitScreensRotator.SetActive(true);
		}
	}
	
	
	/// <summary>
	/// runOrientation picks the portrait or landscape set; appOrientation only matters in portrait,
	/// where it decides which way the portrait screens are turned.
	/// </summary>
	public void SetMenusVisible(bool bVisibility, DeviceOrientation runOrientation, DeviceOrientation appOrientation)
	{
		if(runOrientation == DeviceOrientation.LandscapeLeft || runOrientation == DeviceOrientation.LandscapeRight){
			//set landscape elements
			if(bVisibility == true){
				//Show landscape elements
				if(landscapeButtons_Show){
					// BroadcastMessage goes to this object and all its children, so every OnClick
					// handler under it runs.
					landscapeButtons_Show.BroadcastMessage("OnClick");
				}
			}else{
				//Hide landscape elements
				if(landscapeButtons_Hide){
					landscapeButtons_Hide.BroadcastMessage("OnClick");
				}
			}
			//always hide portrait elements in landscape
			if(portraitButtons_Hide){
				portraitButtons_Hide.BroadcastMessage("OnClick");
			}
		}else if(runOrientation == DeviceOrientation.Portrait || runOrientation == DeviceOrientation.PortraitUpsideDown){
			// In portrait the screen keeps its landscape layout, so the portrait screens are
			// rolled 90 degrees against the last landscape side; any other appOrientation leaves
			// the rotation unchanged.
			if(appOrientation == DeviceOrientation.LandscapeLeft){
				if(portraitScreensRotator){
					portraitScreensRotator.transform.localRotation = Quaternion.Euler(0f,0f,-90f);
				}
			}else if(appOrientation == DeviceOrientation.LandscapeRight){
				if(portraitScreensRotator){
					portraitScreensRotator.transform.localRotation = Quaternion.Euler(0f,0f,90f);
				}
			}
			//set portrait elements
			if(bVisibility == true){
				//Show portrait elements
				if(portraitButtons_Show){
					portraitButtons_Show.BroadcastMessage("OnClick");
				}
			}else{
				//Hide portrait elements
				if(portraitButtons_Hide){
					portraitButtons_Hide.BroadcastMessage("OnClick");
				}
			}
			//always hide landscape elements in portrait
			if(landscapeButtons_Hide){
				landscapeButtons_Hide.BroadcastMessage("OnClick");
			}
		}
	}
}
