/*
 * Cycles through a list of scenery scene names and loads each one additively. It counts waves and
 * reports a change every changeAfterWaves waves, or on the next wave after a forced change. It
 * tracks the loaded scene by looking up a GameObject named after it. FinaliseFastForward chooses
 * the starting scene from the saved start wave.
 */
using UnityEngine;
using System.Collections.Generic;

public class EndlessSceneryMonitor : MonoBehaviour {

    public List<string> sceneryScenes;
    public int changeAfterWaves;

    private int waveNum;
    private int sceneryIndex;
    private GameObject loadedSceneContainer;
    private string sceneryToLoad;
    private bool forceChangeNextWave;

    public bool RequestSceneryChange()
    {
        // The count rises before the test. From zero with changeAfterWaves 3, changes happen on
        // calls 3, 6 and 9, and a forced change does not reset the count.
        waveNum++;

        if(forceChangeNextWave)
        {
            ChangeScenery();
            forceChangeNextWave = false;
            return true;
        }

        if(waveNum % changeAfterWaves == 0)
        {
            ChangeScenery();
            return true;
        }

        return false;
    }

    public void ChangeScenery()
    {
        sceneryToLoad = sceneryScenes[sceneryIndex];
        sceneryIndex++;
        if(sceneryIndex >= sceneryScenes.Count)
        {
            sceneryIndex = 0;
        }

        // The load is asynchronous, so its objects appear in later frames, and Update picks them
        // up.
        Application.LoadLevelAdditiveAsync(sceneryToLoad);
    }

    public void FinaliseSceneryLoad()
    {
        GameObject oldScene = loadedSceneContainer;

        Destroy(oldScene);
    }

    public void FinaliseFastForward()
    {
        CustomisationPlayer cust = CustomisationPlayer.GetPersistentInstance();
        waveNum = cust.GetEndlessStartModifier();

        // Integer division; with changeAfterWaves 3, wave 9 gives 9/4*2 = 4, and wave 7 gives 2,
        // then bumped to 3 because 7%4 == 3.
        int startIndex = waveNum / (changeAfterWaves + 1) * 2;

        if(waveNum % (changeAfterWaves + 1) == changeAfterWaves)
        {
            startIndex++;
        }

        // Wraps round the list, so index 7 with five scenes becomes 2.
        if(startIndex >= sceneryScenes.Count)
        {
            startIndex %= sceneryScenes.Count;
        }

        sceneryIndex = startIndex;
    }

    void Update()
    {
        // Retries every frame until an active object with the scene's name exists.
        if(loadedSceneContainer == null)
        {
            GameObject sceneryContainer = GameObject.Find(sceneryToLoad);
            loadedSceneContainer = sceneryContainer;
        }
    }

    public void ForceSceneryChangeNextWave()
    {
        forceChangeNextWave = true;
    }

}
