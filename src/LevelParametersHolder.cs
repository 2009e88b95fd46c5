/*
 * Scene component that hands its level parameters asset to LevelManager on Awake.
 */
using UnityEngine;

public class LevelParametersHolder : MonoBehaviour {

    public LevelParameters levelParam;
    
    void Awake ()
    {
        SingletonBehaviour<LevelManager>.Instance.RegisterCurrentLevelParameters(levelParam);
    }
}
