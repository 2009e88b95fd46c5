using UnityEngine;

/// <summary>
/// True only at exact multiples of amount, not from then on. Sessions with amount 3 is true at 3,
/// 6, 9.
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
            // Total* values are doubles, so 2.0 days passes with amount 1 but 2.5 days does not.
            // Amount 0 gives NaN, so the result is false. The > 0 check excludes a personal best
            // set just now.
            return timeSpan.TotalDays % amount == 0 && timeSpan.TotalDays > 0;
        }
        else if (timeType == IGMTimeType.Hours)
        {
            System.TimeSpan timeSpan = currentTime - player.TimeHighestWaveReached;
            return timeSpan.TotalHours % amount == 0 && timeSpan.TotalHours > 0;
        }
        else if (timeType == IGMTimeType.Sessions)
        {
            return player.SessionsSinceHighestWaveReached % amount == 0 && player.SessionsSinceHighestWaveReached > 0;
        }
        else if (timeType == IGMTimeType.Minutes)
        {
            System.TimeSpan timeSpan = currentTime - player.TimeHighestWaveReached;
            return timeSpan.TotalMinutes % amount == 0 && timeSpan.TotalMinutes > 0;
        }
        
        return false;
    }
}
