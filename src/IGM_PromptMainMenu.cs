using UnityEngine;

public class IGM_PromptMainMenu : IGMActionEvent
{
	public IGM_PromptMainMenu(){}
		
	public override bool Execute()
	{
        // Outside the main menu this only loads it. Inside it, it jumps to the character screen,
        // so a repeated call does not navigate twice. It reports success either way.
        if(Application.loadedLevelName != "MainMenu")//we need this to prevent IGM Action result calling it twice and the second time putting us back to character menu.
        {
            SingletonBehaviour<LevelManager>.Instance.LoadMainMenu(null);
        }
        else
        {
            GameObject buddy = GameObject.Find("Button_JumpToCharacter");
            if(buddy)
            {
                buddy.SendMessage("OnClick");
            }            
        }

		return true;
	}
}
