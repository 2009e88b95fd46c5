/*
 * On an NGUI click, sets the level's paused state to pause.
 */
using UnityEngine;

public class HUDEnemyIntroPause : MonoBehaviour
{
    public bool pause;

    void OnClick()
    {
        SingletonBehaviour<LevelManager>.Instance.SetPaused(pause);
    }
}
