/*
 * Simulates a three-reel slot machine. The constructor expands each reel's distribution into a
 * list that maps reel position to tile ID. GetResult uses up an attempt, spins each reel by taking
 * a provider number modulo the reel length, and then picks the best matching win set. The
 * positions and tile IDs from the last spin stay readable on the instance. Attempts are clamped to
 * maxAttempts only in the constructor; GiveAttempt raises them with no limit.
 */
using System.Collections.Generic;
using UnityEngine;

public class SlotMachine
{
    const int virtualReelSlots = 64;
    int maxAttempts;
    SlotWinSet[] winSets;
    SlotNumberProvider numberProvider;
    public List<int> reelDefinition_A;
    public List<int> reelDefinition_B;
    public List<int> reelDefinition_C;
    public int reelA_position;
    public int reelB_position;
    public int reelC_position;
    ReelDistributionSet reelDistributionSet;

    public SlotMachine(int attempts, int maxAttempts, SlotWinSet[] winSets, ReelDistributionSet reelDistributionSet, SlotNumberProvider numberProvider)
    {
        this.winSets = winSets;
        this.numberProvider = numberProvider;
        // The clamp uses the parameter, so it works before the field is set. For example, 120
        // attempts with a maximum of 99 become 99, and -3 becomes 0.
        this.AttemptsLeft = Mathf.Clamp(attempts, 0, maxAttempts);
        this.maxAttempts = maxAttempts;
        this.reelDistributionSet = reelDistributionSet;
        this.reelDefinition_A = CreateReelDefinition(reelDistributionSet.distributionA);
        this.reelDefinition_B = CreateReelDefinition(reelDistributionSet.distributionB);
        this.reelDefinition_C = CreateReelDefinition(reelDistributionSet.distributionC);
    }

    public int AttemptsLeft
    {
        get;
        private set;
    }

    public bool CanBeUsed
    {
        get { return AttemptsLeft > 0; }
    }

    public bool CanAttemptsBeAdded
    {
        // The check is an inequality, so it is also true when AttemptsLeft is above maxAttempts
        // after GiveAttempt.
        get { return AttemptsLeft != maxAttempts; }
    }

    public SlotWinSet LastWinSet
    {
        get;
        private set;
    }

    public int LastWinSetIndex
    {
        get
        {
            // -1 before the first spin or when the spin did not win, as LastWinSet is then null.
            return System.Array.IndexOf(winSets, LastWinSet);
        }
    }

    public int reelA_tileID
    {
        get;
        private set;
    }

    public int reelB_tileID
    {
        get;
        private set;
    }

    public int reelC_tileID
    {
        get;
        private set;
    }

    public SlotWinSet GetResult()
    {
        // The spin still happens when no attempts are left. Only the decrement is skipped, so this
        // method never takes AttemptsLeft below 0.
        if (CanBeUsed)
        {
            AttemptsLeft--;
        }

        SlotWinSet returnWinSet = null;
        Spin();

        // The first matching set is kept. A later Gold set replaces a kept set whose currency has
        // the enum's zero value. A set of the same currency replaces it only if its winAmount is
        // strictly larger. Ties keep the earlier set, and a set with any other currency never
        // replaces the kept one.
        foreach (SlotWinSet winSet in winSets)
        {
            if (winSet.IsWin(reelA_tileID, reelB_tileID, reelC_tileID))
            {
                if (returnWinSet == null)
                {
                    returnWinSet = winSet;
                    continue;
                }

                if (returnWinSet.currencyType == 0 && winSet.currencyType == CurrencyType.Gold)
                {
                    returnWinSet = winSet;
                    continue;
                }

                if (returnWinSet.currencyType == winSet.currencyType && returnWinSet.winAmount < winSet.winAmount)
                {
                    returnWinSet = winSet;
                }
            }
        }

        LastWinSet = returnWinSet;
        return returnWinSet;
    }

    void Spin()
    {
        reelA_position = SpinReel(reelDefinition_A);
        reelB_position = SpinReel(reelDefinition_B);
        reelC_position = SpinReel(reelDefinition_C);

        reelA_tileID = GetTileIDFromReelPosition(reelA_position, reelDefinition_A);
        reelB_tileID = GetTileIDFromReelPosition(reelB_position, reelDefinition_B);
        reelC_tileID = GetTileIDFromReelPosition(reelC_position, reelDefinition_C);
    }

    int SpinReel(List<int> ReelDefinition)
    {
        // A reel with a Count of 0 throws here. For a non-negative number the result is between 0
        // and Count-1; for example, 130 on a 64-entry reel gives position 2.
        return numberProvider.GetNumber() % ReelDefinition.Count;
    }

    int GetTileIDFromReelPosition(int reelPosition, List<int> reelDefinition)
    {
        // SpinReel has already reduced the position, so this modulo leaves any value already in
        // range unchanged.
        int position = reelPosition % reelDefinition.Count;
        return reelDefinition[position];
    }

    /// <summary>
    /// The reel length is the total count of all distribution numbers, and entry i is the index of
    /// the first distribution that contains i, or 0 if none does. Example: distributions
    /// [{0,1,2},{3}] give length 4 and the definition [0,0,0,1].
    /// </summary>
    private List<int> CreateReelDefinition(SlotReelDistribution[] realReelDistribution)
    {
        List<int> reelDefinition = new List<int>();

        int sumReelLength = CountReelLength(realReelDistribution);

        for (int i = 0; i < sumReelLength; i++)
        {
            reelDefinition.Add(FindTileIDFromReelDistribution(i, realReelDistribution));
        }

        return reelDefinition;
    }

    private int FindTileIDFromReelDistribution(int reelPosition, SlotReelDistribution[] realReelDistribution)
    {
        int tileId = 0;
        for (int i = 0; i < realReelDistribution.Length; i++)
        {
            if (realReelDistribution[i].numbers.Contains(reelPosition))
            {
                tileId = i;
                break;
            }
        }

        return tileId;
    }

    private int CountReelLength(SlotReelDistribution[] realReelDistribution)
    {
        int returnValue = 0;

        for (int i = 0; i < realReelDistribution.Length; i++)
        {
            returnValue += realReelDistribution[i].numbers.Count;
        }

        return returnValue;
    }

    int GetRealReelPosition(int number, SlotReelDistribution[] realReelDistribution)
    {
        number %= virtualReelSlots;

        int position = 0;
        for (int i = 0; i < realReelDistribution.Length; i++)
        {
            if (realReelDistribution[i].numbers.Contains(number))
            {
                position = i;
                break;
            }
        }

        return position;
    }

    /// <summary>
    /// This is not capped at maxAttempts, unlike the clamp in the constructor.
    /// </summary>
    public void GiveAttempt()
    {
        AttemptsLeft++;
    }
}
