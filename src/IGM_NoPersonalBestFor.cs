using UnityEngine;

/// <summary>
/// True only at exact multiples of amount, not from then on. Sessions with amount 3 is true at 3,
/// 6, 9; Days with amount 2 is true through the second, fourth and sixth whole day.
/// </summary>
public class IGM_NoPersonalBestFor : IGMConditionEvent
{
    public IGMTimeType timeType;
    public int amount;

    public override bool Evaluate(GameObject owner)
    {
        CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
        System.DateTime currentTime = System.DateTime.UtcNow;
        if (timeType == IGMTimeType.Days)
        {
            System.TimeSpan timeSpan = currentTime - player.TimeHighestWaveReached;
            // Whole units are counted, so 2.5 days counts as 2. The > 0 check excludes a personal
            // best set less than a unit ago.
            return (int)timeSpan.TotalDays % amount == 0 && (int)timeSpan.TotalDays > 0;
        }
        else if (timeType == IGMTimeType.Hours)
        {
            System.TimeSpan timeSpan = currentTime - player.TimeHighestWaveReached;
            return (int)timeSpan.TotalHours % amount == 0 && (int)timeSpan.TotalHours > 0;
        }
        else if (timeType == IGMTimeType.Sessions)
        {
            return player.SessionsSinceHighestWaveReached % amount == 0 && player.SessionsSinceHighestWaveReached > 0;
        }
        else if (timeType == IGMTimeType.Minutes)
        {
            System.TimeSpan timeSpan = currentTime - player.TimeHighestWaveReached;
            return (int)timeSpan.TotalMinutes % amount == 0 && (int)timeSpan.TotalMinutes > 0;
        }
        
        return false;
    }
}
