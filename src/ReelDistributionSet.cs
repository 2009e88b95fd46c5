/// <summary>
/// Holds three reel distribution arrays, one for each of reels A, B and C, so SlotMachine can build
/// all three reel definitions from one argument. The arrays are stored as passed and only the
/// constructor sets them.
/// </summary>
public class ReelDistributionSet
{
    public ReelDistributionSet(SlotReelDistribution[] distributionA, SlotReelDistribution[] distributionB, SlotReelDistribution[] distributionC)
    {
        this.distributionA = distributionA;
        this.distributionB = distributionB;
        this.distributionC = distributionC;
    }

    public SlotReelDistribution[] distributionA
    {
        get;
        private set;
    }

    public SlotReelDistribution[] distributionB
    {
        get;
        private set;
    }

    public SlotReelDistribution[] distributionC
    {
        get;
        private set;
    }
}
