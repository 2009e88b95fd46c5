/*
 * The endless map entry, unlocked only when the progression data's first-twenty-minutes check
 * passes.
 */
using UnityEngine;

public class FrontendMapEndlessInfo : FrontendMapGameModeInfo
{
    public override bool IsGameModeUnlocked()
    {
        return SingletonBehaviour<LevelProgressionData>.Instance.IsFirstTwentyMinutesCompleted();
    }
}
