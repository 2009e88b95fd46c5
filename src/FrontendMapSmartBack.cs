/*
 * A back button whose first click asks the persistent menu bridge for the character screen, waits
 * a set time, then loads a loading map additively followed by the main menu. Later clicks are
 * ignored because mainMenuRequested is never cleared.
 */
using System.Collections;
using UnityEngine;

public class FrontendMapSmartBack : MonoBehaviour
{
    public FrontendMapCameraController camera3d;
    public FrontendWireframeCameraController cameraWireframe;
    public float timeUntilReturnToMainMenu;
    /// <summary>
    /// Starts at 0.35, but the click overwrites it from timeUntilReturnToMainMenu before any
    /// countdown, so the starting value is never counted down.
    /// </summary>
    private float currentTimeUntilReturnToMainMenu = 0.35f;
    private bool bWaitingToTransition = false;
    private bool mainMenuRequested = false;

    private void OnClick()
    {
        if (bWaitingToTransition)
            return;

        if (!mainMenuRequested)
        {
            mainMenuRequested = true;
            FrontendMenuBridge bridge = FrontendMenuBridge.GetPersistentMenuBridge();
            if (bridge)
            {
                bridge.RequestCharacterScreen();
            }
            currentTimeUntilReturnToMainMenu = timeUntilReturnToMainMenu;

            bWaitingToTransition = true;
        }
    }

    void Update () {
        if (bWaitingToTransition == true)
        {
            currentTimeUntilReturnToMainMenu -= Time.deltaTime;
            if (currentTimeUntilReturnToMainMenu <= 0f)
            {
                StartCoroutine(LoadMainMenuWithLoadingMap());
                bWaitingToTransition = false;
            }
        }
	}

    /// <summary>
    /// Load the Frontend with a Loading level
    /// </summary>
    private IEnumerator LoadMainMenuWithLoadingMap()
    {
        AsyncOperation asyncLevel = Application.LoadLevelAdditiveAsync("LoadingMap");
        // The main menu load starts only after the loading map has finished loading.
        yield return asyncLevel;
        Application.LoadLevelAsync("MainMenu");
    }
}
