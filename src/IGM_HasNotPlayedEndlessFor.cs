/*
 * Condition that passes once at least amount days, hours or minutes separate UTC now from the
 * player's last endless play time; with Days and amount 2, 47 hours gives about 1.96 days and
 * fails.
 */
using UnityEngine;

public class IGM_HasNotPlayedEndlessFor : IGMConditionEvent
{
    public IGMTimeType timeType;
    public int amount;

    public override bool Evaluate(GameObject owner)
    {
        CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
        System.DateTime currentTime = System.DateTime.UtcNow;
        System.TimeSpan timeSpan = currentTime - player.LastEndlessPlayTime;
        if (timeType == IGMTimeType.Days)
        {
            return timeSpan.TotalDays >= amount;
        }
        else if (timeType == IGMTimeType.Hours)
        {
            return timeSpan.TotalHours >= amount;
        }
        else if (timeType == IGMTimeType.Minutes)
        {
            return timeSpan.TotalMinutes >= amount;
        }
        // Sessions has no branch here, so it lands on false like any unhandled type.
        return false;
    }
}
