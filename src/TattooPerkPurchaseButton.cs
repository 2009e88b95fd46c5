/*
 * Buys a tattoo perk into a chosen slot of a chosen tattoo. The perk container passes in the
 * tattoo and slot, the parent TattooPerk registers itself, and group, item and price all come from
 * that parent. A click only arms the inherited delay; Update or OnDisable then runs Trigger. On
 * success, Trigger sends analytics, replaces the tattoo notification and raises PurchaseSuccess on
 * the FSM; otherwise it raises PurchaseFailed.
 */
using System;
using UnityEngine;

public class TattooPerkPurchaseButton : FrontendBasePerkPurchaseButton
{
    private TattooPerk parentPerk;

    private string tattooID;
    /// <summary>
    /// Zero-based slot index; analytics report it one higher.
    /// </summary>
    private int slotIndex = 0;

    public void SelectTattooAndSlot(string id, int index)
    {
        this.tattooID = id;
        this.slotIndex = index;
    }

    public void RegisterParentPerk(TattooPerk newParent)
    {
        parentPerk = newParent;
    }

    protected override void ApplyPurchase(CustomisationMgr.ConsumableType consumableType, ref bool success)
    {
        // Success is whatever the player's accept call returns, using this perk's group effect and
        // item for the selected slot and tattoo.
        success = player.AcceptBoughtTattooConsumable(GetGroup().effect, GetItem(), slotIndex, tattooID);
    }

    protected override void CollectAnalytics()
    {
        var fsmg = FrontendGearMediator.GetFromCustomisationCentral();
        CustomisationMgr mgr = CustomisationMgr.GetFromCustomisationCentral();

        CustomisationMgr.GearItem gearItem;
        mgr.FindGearItem(CustomisationPlayer.GearType.Tattoos, tattooID, out gearItem);
        // No event is sent when the tattoo ID matches no gear item.
        if (gearItem != null)
        {
            AnalyticsAttributes.SessionID sessionIDAttribute = new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID);
            AnalyticsAttributes.TattooBoughtPerkFor tattooPerkBoughtFor = new AnalyticsAttributes.TattooBoughtPerkFor(gearItem.swrveID);
            AnalyticsAttributes.TattooPerkPurchased tattooPerkPurchased = new AnalyticsAttributes.TattooPerkPurchased(parentPerk.InternalType.swrveID);
            AnalyticsAttributes.TattooSlotFilled slotFilled = new AnalyticsAttributes.TattooSlotFilled(this.slotIndex + 1); // +1 due to that they're indexed 0-4 internally
            AnalyticsAttributes.TattooPerkSlotsRemaining perkSlotsRemainingAttribute = new AnalyticsAttributes.TattooPerkSlotsRemaining(player.GetRemainingSlotsOnTattoo(tattooID));
            AnalyticsAttributes.TimeSpentInMenu timeSpent = new AnalyticsAttributes.TimeSpentInMenu(DateTime.UtcNow - fsmg.timeEnteredTattoos);

            PurchasedTattooPerkAnalyticsEvent evt = new PurchasedTattooPerkAnalyticsEvent(sessionIDAttribute, tattooPerkPurchased, tattooPerkBoughtFor, slotFilled, perkSlotsRemainingAttribute, timeSpent);
            AnalyticsSubmitter.Instance.Submit(evt);
        }
    }

    protected override CustomisationMgr.ConsumableGroup GetGroup()
    {
        return parentPerk.ConsumableGroup;
    }

    protected override CustomisationMgr.ConsumableType GetItem()
    {
        return parentPerk.InternalType;
    }

    public override int GetPrice()
    {
        return parentPerk.Price;
    }

    public void SetInfo(bool payWithCoins)
    {
        // super hack            
        isCoins = payWithCoins;
    }

    /// <summary>
    /// Left empty; for this button, analytics are sent by CollectAnalytics from Trigger, and only
    /// after a successful purchase.
    /// </summary>
    protected override void SubmitAnalytics()
    {
    }

    void Start()
    {
        // Fills the inherited fields that the purchase path reads.
        mData = CustomisationMapData.GetPersistentInstance();
        oneShotPerks = mData.GetAllOneShotPerks();
        player = CustomisationPlayer.GetPersistentInstance();
    }

    void Update()
    {
        if (delay.IsTriggered())
        {
            Trigger();
        }
    }

    void OnClick()
    {
        delay.Set();
    }

    void OnDisable()
    {
        // A pending click still completes if the button is disabled before Update has triggered
        // it, rather than being dropped.
        if (delay.IsSet())
        {
            Trigger();
        }
    }

    void Trigger()
    {
        // Cleared first so the same click cannot cause a second purchase from Update or OnDisable.
        delay.Reset();
        bool success = DoPurchase();
        if (success)
        {
            CollectAnalytics();
            if (SingletonBehaviour<FrontendLocalNotificationManager>.Instance.HasNotification("tattoo"))
            {
                SingletonBehaviour<FrontendLocalNotificationManager>.Instance.ClearNotification("tattoo");
            }
            // Any existing tattoo notification is cleared first so only one is scheduled. The time
            // passed is the perk lifetime less two minutes, times 60; a 30-minute lifetime gives
            // 1680.
            SingletonBehaviour<FrontendLocalNotificationManager>.Instance.CreateNotification("tattoo", (float)(parentPerk.InternalType.lifetimeMinutes - 2) * 60);
            
            if (fsm != null) 
            {
                fsm.Fsm.Event("PurchaseSuccess");
            }
        }
        else
        {
            if (fsm != null) 
            {
                fsm.Fsm.Event("PurchaseFailed");
            }
        }
    }
}
