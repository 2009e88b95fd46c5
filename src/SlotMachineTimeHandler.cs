/*
 * Compares the gap between two timestamps with an interval of whole hours to decide about free
 * attempts. Both checks use the times captured in the constructor, so a fresh check needs a new
 * instance.
 */
using System;

public class SlotMachineTimeHandler
{
    DateTime lastTimeAttemptGiven;
    DateTime currentTime;
    TimeSpan timeBetweenAdds;
    TimeSpan timeForMultiplierReset;

    public SlotMachineTimeHandler(DateTime lastTimeAttemptGiven, DateTime currentTime, int hoursBetweenAdds)
    {
        this.lastTimeAttemptGiven = lastTimeAttemptGiven;
        this.currentTime = currentTime;
        this.timeBetweenAdds = new TimeSpan(hoursBetweenAdds, 0, 0);
    }

    public bool ShouldGiveFreeAttempt()
    {
        TimeSpan t = currentTime - lastTimeAttemptGiven;
        // Example with 24 hours: a gap of 23.5 hours gives false and a gap of 24 hours gives true.
        bool shouldGiveFreeAttempt = t.TotalHours >= timeBetweenAdds.TotalHours;

        return shouldGiveFreeAttempt;
    }

    public bool ShouldMarkFreeAttemptAsUnused()
    {
        TimeSpan t = currentTime - lastTimeAttemptGiven;
        double timestampsDifferenceHours = t.TotalHours / timeBetweenAdds.TotalHours;
        // The ratio is truncated, so this is true only after two full intervals. With 24 hours, a
        // 47-hour gap gives 1.96, truncated to 1, so false; a 48-hour gap gives 2, so true.
        bool shouldReset = (int)timestampsDifferenceHours > 1;

        return shouldReset;
    }
}
