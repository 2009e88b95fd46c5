/*
 * On click, requests the reward screen with a new report card, then loads the MainMenu scene.
 */
using UnityEngine;

public class FrontendToRewardSceneLevelTransition : MonoBehaviour 
{
	
	void OnClick () 
	{
		FrontendMenuBridge menuBridge = FrontendMenuBridge.GetPersistentMenuBridge();
		menuBridge.RequestRewardScreen(new FrontendReportCard());
		Application.LoadLevel("MainMenu");
    }
}
