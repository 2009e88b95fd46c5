/*
 * A click arms a delay trigger, and once Update sees it fire, the persistent menu bridge is asked
 * for the chosen starting screen before the main menu scene loads. The request must come first,
 * because the bridge only acts on a pending signal when the next level finishes loading.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Main Menu Load")]
public class FrontendMainMenuLoadOnClick : MonoBehaviour
{
    public string levelName;
    public FrontendMenuBridge.StartingScreen start = FrontendMenuBridge.StartingScreen.Perks;
    public FrontendDelayTrigger delay = new FrontendDelayTrigger();

    private void Start()
    {
        delay.Reset();
    }

    private void Update()
    {
        if (delay.IsTriggered())
        {
            Trigger();
        }
    }

    private void OnClick()
    {
        delay.Set();
    }

    private void Trigger()
    {
        FrontendMenuBridge bridge = FrontendMenuBridge.GetPersistentMenuBridge();
        if (bridge)
        {
            if (start == FrontendMenuBridge.StartingScreen.Perks)
            {
                bridge.RequestPerksScreen();
            }
            else if (start == FrontendMenuBridge.StartingScreen.Character)
            {
                bridge.RequestCharacterScreen();
            }
            else
            {
                //currently no other entry points.
            }
        }

        // The load happens even when no bridge is found; only the starting-screen request is
        // skipped then.
        Application.LoadLevel("MainMenu");

        delay.Reset();
    }
}
