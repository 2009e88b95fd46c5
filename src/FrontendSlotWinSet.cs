/*
 * Shows one configured win set for display: SetIndex copies an entry from the CustomisationMgr
 * list into a SlotWinSet, and the getters expose its reels, its scaled price and formatted
 * strings. Price multiplies the win amount by the reward multiplier from the save handler the slot
 * button owns, and that handler is only taken in Start. So SetIndex and Start must both have run
 * before Price or either display string is read.
 */
using UnityEngine;

public class FrontendSlotWinSet : MonoBehaviour 
{
    /// <summary>
    /// Stays null until SetIndex is assigned; every getter below reads it.
    /// </summary>
    SlotWinSet winSet;
    
    // reference to the slot button
    public FrontendSlotButton slotButton;

    SlotMachineSaveLoadHandler saveLoadHandler;

    #region properties

    public GameObject slotButtonObject
    {
        get { return slotButton.gameObject; }
        set { 
            if(value != null)
                slotButton = value.GetComponent<FrontendSlotButton>(); 
        }
    }

    public int SetIndex
    {
        set {
            // value indexes the configured win-set list directly; no range check is made here.
            CustomisationMgr.SlotMachineWinSet set = CustomisationMgr.GetFromCustomisationCentral().allSlotMachineWinSets[value];

            winSet = new SlotWinSet(set.reelA, set.reelB, set.reelC, set.winAmount, set.currencyType, set.localisationKey);
            localisationKey = set.localisationKey;
        }
    }

    public int reelA { get { return winSet.reelA; } }
    public int reelB { get { return winSet.reelB; } }
    public int reelC { get { return winSet.reelC; } }

    /// <summary>
    /// Cast truncates: a win amount of 333 with multiplier 1.5 gives 499.5, shown as 499.
    /// </summary>
    public int Price { get { return (int)(winSet.winAmount * saveLoadHandler.RewardMultiplier); } }
    public int TypeOfCurrency {
        get
        {
            // Same mapping as FrontendSlotMachine.ResultTypeOfCurrency: cash 0, gold 1, real 2,
            // anything else -1.
            switch (winSet.currencyType)
            {
                case CurrencyType.Cash:
                    return 0;
                case CurrencyType.Gold:
                    return 1;
                case CurrencyType.Real:
                    return 2;
                default:
                    return -1;
            }
        }
    }

    public string DisplayString
    {
        get
        {
            switch (winSet.currencyType)
            {
                case CurrencyType.Cash:
                    return string.Format("{0:n0}", Price) + "[-]";
                case CurrencyType.Gold:
                    return string.Format("{0:n0}", Price) + "[-]";
                case CurrencyType.Real:
                    return "real money purchase not supported yet";
                default:
                    return string.Empty;
            }
        }
    }

    #endregion

    public string localisationKey { get; private set; }

    public string OriginalPriceString
    {
        get
        {
            FrontendDiscountContainer discount = CustomisationPlayer.GetPersistentInstance().GetDiscountContainer();
            switch (winSet.currencyType)
            {
                case CurrencyType.Cash:
                    // Bracketed colour tags wrap a currency glyph, then the price with group
                    // separators, e.g. 1500 as "1,500".
                    return "[FFFFFF]{[-][D8D4D5]" + string.Format("{0:n0}", Price) + "[-]";
                case CurrencyType.Gold:
                    return "[FFFFFF]^[-][FBC321]" + string.Format("{0:n0}", Price) + "[-]";
                case CurrencyType.Real:
                    return "real money purchase not supported yet";
                default:
                    return string.Empty;
            }
        }
    }
    
    void Start()
    {
        // Fetched in Start, after the slot button created the handler in its Awake.
        saveLoadHandler = slotButton.saveLoadHandler;
    }
}
