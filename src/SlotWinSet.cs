/// <summary>
/// Describes one winning combination: a required tile ID for each reel, a payout amount with its
/// currency, and a localisation key. IsWin is true only when all three reels match.
/// </summary>
public class SlotWinSet
{
    public SlotWinSet(int reelA, int reelB, int reelC, int winAmount, CurrencyType currencyType, string localisationKey)
    {
        this.reelA = reelA;
        this.reelB = reelB;
        this.reelC = reelC;
        this.winAmount = winAmount;
        this.currencyType = currencyType;
        this.localisationKey = localisationKey;
    }

    public int reelA
    {
        get;
        private set;
    }

    public int reelB
    {
        get;
        private set;
    }

    public int reelC
    {
        get;
        private set;
    }

    public int winAmount
    {
        get;
        private set;
    }

    public CurrencyType currencyType
    {
        get;
        private set;
    }

    public string localisationKey
    {
        get;
        private set;
    }

    public bool IsWin(int reelA, int reelB, int reelC)
    {
        bool reelAWin = WillReelGiveWin(this.reelA, reelA);
        bool reelBWin = WillReelGiveWin(this.reelB, reelB);
        bool reelCWin = WillReelGiveWin(this.reelC, reelC);

        return reelAWin && reelBWin && reelCWin;
    }

    private bool WillReelGiveWin(int reelWinPos, int reelPos)
    {
        // A negative required ID is a wildcard that matches any tile. For example, the set (-1, 3,
        // -1) wins whenever reel B shows tile 3.
        if (reelWinPos < 0)
        {
            return true;
        }

        return reelWinPos == reelPos;
    }
}
