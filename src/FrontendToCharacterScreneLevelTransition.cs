/*
 * On click, asks the persistent menu bridge for the character screen, then loads the MainMenu
 * scene.
 */
using UnityEngine;

public class FrontendToCharacterScreneLevelTransition : MonoBehaviour 
{
	
	void OnClick () 
	{
    	FrontendMenuBridge menuBridge = FrontendMenuBridge.GetPersistentMenuBridge();
    	menuBridge.RequestCharacterScreen();
		Application.LoadLevel("MainMenu");
    }
}
