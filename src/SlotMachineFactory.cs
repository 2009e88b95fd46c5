/// <summary>
/// Builds SlotMachine instances. The in-game factory reads the saved attempt count, the first three
/// probability sets and all win sets from CustomisationMgr. It copies each win set into a
/// SlotWinSet and creates the machine with a random number provider and a cap of 99 attempts.
/// </summary>
public abstract class SlotMachineFactory
{
    public abstract SlotMachine GetSlotMachine();
}

public class SlotMachineIngameFactory : SlotMachineFactory
{
    /// <summary>
    /// SlotMachine clamps the saved attempt count to the range 0..99 using this value.
    /// </summary>
    const int maxAttempts = 99;
    SlotMachineSaveLoadHandler slotMachineSaveLoadHandler;

    public SlotMachineIngameFactory(SlotMachineSaveLoadHandler slotMachineSaveLoadHandler)
    {
        this.slotMachineSaveLoadHandler = slotMachineSaveLoadHandler;
    }

    public override SlotMachine GetSlotMachine()
    {
        CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
        int attempts = slotMachineSaveLoadHandler.attemptsLeft;
        SlotNumberProvider numberProvider = new SlotRandomNumberProvider();

        // Probability sets 0, 1 and 2 become reels A, B and C, so the list must have at least
        // three entries.
        SlotReelDistribution[] distributionSetA = customisationMgr.allSlotMachineProbabilitySets[0].distributions;
        SlotReelDistribution[] distributionSetB = customisationMgr.allSlotMachineProbabilitySets[1].distributions;
        SlotReelDistribution[] distributionSetC = customisationMgr.allSlotMachineProbabilitySets[2].distributions;
        ReelDistributionSet reelDistributionSet = new ReelDistributionSet(distributionSetA, distributionSetB, distributionSetC);

        CustomisationMgr.SlotMachineWinSet[] fromCustomisationCenter = customisationMgr.allSlotMachineWinSets.ToArray();
        SlotWinSet[] winSets = new SlotWinSet[fromCustomisationCenter.Length];

        for (int i = 0; i < winSets.Length; i++)
        {
            CustomisationMgr.SlotMachineWinSet winSet = fromCustomisationCenter[i];
            // Win sets keep their source order, so LastWinSetIndex matches positions in
            // allSlotMachineWinSets.
            winSets[i] = new SlotWinSet(
                winSet.reelA,
                winSet.reelB,
                winSet.reelC,
                winSet.winAmount,
                winSet.currencyType,
                winSet.localisationKey);
        }
        return new SlotMachine(attempts, maxAttempts, winSets, reelDistributionSet, numberProvider);
    }
}
