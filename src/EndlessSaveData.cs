/*
 * Holds a player's endless-mode progress: best and previous-best wave, rank, weekly leaderboard
 * figures, and the times and session counts since key events. The Register methods update related
 * fields together and stamp the current UTC time where it applies. RegisterEndlessPlay advances
 * the session counters, and RegisterHighestWaveReached and RegisterEndlessPerkBought reset them to
 * zero. IsWeeklyDataStillValid compares the stored weekly submit time with server time from
 * FriendTrackerProxy, and TranslateToSaveString flattens every field into one pipe-delimited
 * string.
 */
using System;
using System.Globalization;


public class EndlessSaveData
{
    public EndlessSaveData()
    {
        // HighestWaveReached is left at its default of 0 while this starts at -1, so the first
        // RegisterHighestWaveReached call replaces the -1 with 0.
        LastHighestWaveReached = -1;
        TimeHighestWaveReached = DateTime.UtcNow;
        SessionsSinceHighestWaveReached = 0;
        TimeLastEndlessPerkBought = DateTime.UtcNow;
        SessionsSinceLastEndlessPerkBought = 0;
        LastEndlessPlayTime = DateTime.UtcNow;
        HighestRank = 0;
        WeeklyHighestWaveReached = 0;
        WeeklyHighestEnemiesKilled = 0;
        WeeklyPerksUsed = 0;
        WeeklySubmitTimestamp = DateTime.UtcNow;
    }

    public int HighestWaveReached { get; set; }
    public int LastHighestWaveReached { get; set; }
    public DateTime TimeHighestWaveReached { get; set; }
    public int SessionsSinceHighestWaveReached { get; set; }
    public DateTime TimeLastEndlessPerkBought { get; set; }
    public int SessionsSinceLastEndlessPerkBought { get; set; }
    public DateTime LastEndlessPlayTime { get; set; }
    public int HighestRank { get; set; }

    public int WeeklyHighestWaveReached { get; set; }
    public int WeeklyHighestEnemiesKilled { get; set; }
    public int WeeklyPerksUsed { get; set; }
    public DateTime WeeklySubmitTimestamp { get; set; }

    public void RegisterHighestWaveReached(int newValue)
    {
        // The current best moves into LastHighestWaveReached before newValue is stored; newValue
        // is stored as given, with no comparison against the current best.
        LastHighestWaveReached = HighestWaveReached;
        HighestWaveReached = newValue;
        TimeHighestWaveReached = DateTime.UtcNow;
        SessionsSinceHighestWaveReached = 0;
    }

    public void RegisterEndlessPlay()
    {
        LastEndlessPlayTime = DateTime.UtcNow;
        // Both counters go up by one per play and drop back to zero only through their Register
        // methods; e.g. three plays after a perk purchase leave SessionsSinceLastEndlessPerkBought
        // at 3.
        SessionsSinceHighestWaveReached++;
        SessionsSinceLastEndlessPerkBought++;
    }

    public void RegisterEndlessPerkBought()
    {
        TimeLastEndlessPerkBought = DateTime.UtcNow;
        SessionsSinceLastEndlessPerkBought = 0;
    }

    public void RegisterHighestRank(int newValue)
    {
        HighestRank = newValue;
    }

    public void RegisterWeeklyData(int waveReached, int enemiesKilled, int perksUsed)
    {
        WeeklyHighestWaveReached = waveReached;
        WeeklyHighestEnemiesKilled = enemiesKilled;
        WeeklyPerksUsed = perksUsed;
        WeeklySubmitTimestamp = DateTime.UtcNow;
    }

    public bool IsWeeklyDataStillValid()
    {
        // Maps a time onto a numbered leaderboard period: hours since WeeklyLeaderboardStartDate,
        // cut to whole hours, then integer-divided by WeeklyLeaderboardResetPeriod. With a period
        // of 168 and 200 hours elapsed the index is 1. A reset period of 0 would make the division
        // throw.
        var timeSetNow = SingletonBehaviour<FriendTrackerProxy>.Instance.serverNow - SingletonBehaviour<FriendTrackerProxy>.Instance.WeeklyLeaderboardStartDate;
        int nCurrentLeaderboardID = (int)timeSetNow.TotalHours / SingletonBehaviour<FriendTrackerProxy>.Instance.WeeklyLeaderboardResetPeriod;

        var timeSetServer = WeeklySubmitTimestamp - SingletonBehaviour<FriendTrackerProxy>.Instance.WeeklyLeaderboardStartDate;
        int nSetLeaderboardID = (int)timeSetServer.TotalHours / SingletonBehaviour<FriendTrackerProxy>.Instance.WeeklyLeaderboardResetPeriod;

        // Valid only while submit time and server time fall in the same period; e.g. submitted at
        // hour 160 (index 0) and checked at hour 170 (index 1) gives false.
        return nSetLeaderboardID == nCurrentLeaderboardID;
    }

    public string TranslateToSaveString()
    {
        // Each field is written as |Key|Value with no trailing separator. HighestWaveReached and
        // HighestRank are keyed as EndlessHighestWave and EndlessHighestRank, not by their
        // property names. Times use the invariant culture, so the text does not change with the
        // device's locale.
        return
            "|EndlessHighestWave|" + HighestWaveReached
            + "|LastHighestWaveReached|" + LastHighestWaveReached
            + "|TimeHighestWaveReached|" + TimeHighestWaveReached.ToString(CultureInfo.InvariantCulture)
            + "|SessionsSinceHighestWaveReached|" + SessionsSinceHighestWaveReached
            + "|TimeLastEndlessPerkBought|" + TimeLastEndlessPerkBought.ToString(CultureInfo.InvariantCulture)
            + "|SessionsSinceLastEndlessPerkBought|" + SessionsSinceLastEndlessPerkBought
            + "|LastEndlessPlayTime|" + LastEndlessPlayTime.ToString(CultureInfo.InvariantCulture)
            + "|EndlessHighestRank|" + HighestRank
            + "|WeeklyHighestWaveReached|" + WeeklyHighestWaveReached
            + "|WeeklyHighestEnemiesKilled|" + WeeklyHighestEnemiesKilled
            + "|WeeklyPerksUsed|" + WeeklyPerksUsed
            + "|WeeklySubmitTimestamp|" + WeeklySubmitTimestamp.ToString(CultureInfo.InvariantCulture);
    }
}
