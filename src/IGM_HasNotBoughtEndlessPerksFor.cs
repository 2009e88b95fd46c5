/*
 * Condition that passes once the player has gone at least amount days, hours or minutes since the
 * last endless perk purchase, timed from UTC now, or at least amount sessions when Sessions is
 * chosen. Each test is inclusive: with Hours and amount 3, exactly three hours passes.
 */
using UnityEngine;

public class IGM_HasNotBoughtEndlessPerksFor : IGMConditionEvent
{
    public IGMTimeType timeType;
    public int amount;

    public override bool Evaluate( GameObject owner )
    {
        CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
        System.DateTime currentTime = System.DateTime.UtcNow;

        if (timeType == IGMTimeType.Days)
        {
            return (currentTime - player.TimeLastEndlessPerkBought).TotalDays >= amount;
        }
        else if (timeType == IGMTimeType.Hours)
        {
            return (currentTime - player.TimeLastEndlessPerkBought).TotalHours >= amount;
        }
        else if (timeType == IGMTimeType.Sessions)
        {
            return player.SessionsSinceLastEndlessPerkBought >= amount;
        }
        else if (timeType == IGMTimeType.Minutes)
        {
            return (currentTime - player.TimeLastEndlessPerkBought).TotalMinutes >= amount;
        }
        return false;
    }
}
