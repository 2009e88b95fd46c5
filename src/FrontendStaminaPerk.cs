/*
 * Presents one consumable from a consumable group at a fixed position as a shop entry.
 * ApplyItemIndex binds the group and the consumable, and Awake caches the persistent player. The
 * price, lock and discount properties read from these. Buy hands the consumable's effect to the
 * player; only when the player accepts it does it raise a purchase event and submit analytics,
 * using TypeOfCurrency and the discounted Price.
 */
using UnityEngine;

public class FrontendStaminaPerk : FrontendItem
{
    /// <summary>
    /// Fixed position of the group in allConsumableGroups that ApplyItemIndex reads; the item index
    /// then picks within that group's consumables.
    /// </summary>
    private const int staminaPerksIndex = 5;
	
	private CustomisationMapData mData;
    private CustomisationPlayer player;

    public CustomisationMgr.ConsumableGroup perkGroup { get; private set; }
    public CustomisationMgr.ConsumableType perkType { get; private set; }

    private void Awake()
    {
        mData = CustomisationMapData.GetPersistentInstance();
        player = CustomisationPlayer.GetPersistentInstance();
    }

    public override bool Buy()
    {
        if (player.AcceptBoughtConsumable(perkGroup.effect, perkType))
        {
            SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(
                new GameplayEvent(GameplayEvent.Type.Purchase, GameplayEvent.PurchasedThing.Supplies, 0)
            );

            // A currency type of 0, which TypeOfCurrency uses for coins, is reported as not gold;
            // any other value is reported as gold.
            bool isGold = this.TypeOfCurrency == 0 ? false : true;

            AnalyticsSubmitter.Instance.SubmitAnyPurchase(
                    AnalyticsSubmitter.PurchaseStatType.Supply_Any, 
                    perkType.swrveID, 
                    1, 
                    isGold, 
                    (int) this.Price,
                    AnalyticsAttributes.PurchaseOriginType.OriginType.Shop
                );

            return true;
        }
        return false;
    }

    public override bool IsPurchasable
    {
        get
        {
            // Only stamina consumables can be bought, and only while the stamina bridge reports
            // that the player is not at full stamina; every other effect returns false.
            if (perkGroup.effect == CustomisationMgr.ConsumedEffect.Stamina)
                return !SingletonBehaviour<StaminaBridge>.Instance.AtFullStamina;

            return false;
        }
    }

    public override string Sprite
    {
        get { return this.perkType.hudIconName; }
    }

    public override string Name
    {
        get { return this.perkGroup.buttonIconName + "Name"; }
    }

    public override string Description
    {
        get { return this.perkType.localisationKey + "Description"; }
    }

    public override float Price
    {
        get
        {
            FrontendPerkDiscountContainer discountContainer = player.GetPerkDiscountContainer();
            // A coin price of -1 marks the consumable as priced in gold.
            bool isCoin = perkType.coinPrice != -1;
            float discountModifier = discountContainer.GetDiscountModifier(this.perkType);

            int rawPrice = 0;
            int deductedPrice = 0;

            // A consumable the player has already found costs nothing, before any discount
            // applies.
            if (player.HasFoundUpgrade(perkType))
                return 0f;

            if (isCoin)
                rawPrice = this.perkType.coinPrice;
            else
                rawPrice = this.perkType.goldPrice;

            // The modifier is the fraction taken off, rounded up. A coin price of 100 with
            // modifier 0.25 deducts 25 and charges 75. A price of 3 with modifier 0.9 deducts
            // ceil(2.7) = 3, and the floor of 1 keeps the charge at 1.
            deductedPrice =  Mathf.CeilToInt(rawPrice * discountModifier);
            return Mathf.Max(1, rawPrice - deductedPrice);
        }
    }

    public override float OriginalPrice
    {
        get 
        { 
            bool isCoin = perkType.coinPrice != -1;

            if (player.HasFoundUpgrade(perkType))
                return 0f;

            if (isCoin)
                return perkType.coinPrice;
            else
                return perkType.goldPrice;
        }
    }

    public override float StarPrice
    {
        get 
        {
            return this.perkType.starPrice;
        }
    }

    public override bool StarLocked
    {
        get 
        { 
            // Locked while the player's total star count is below the consumable's star price.
            return SingletonBehaviour<LevelProgressionData>.Instance.GetTotalStarCount() < perkType.starPrice;
        }
    }

    public override bool HasDiscount
    {
        get 
        {
            FrontendPerkDiscountContainer discountContainer = player.GetPerkDiscountContainer();
            return discountContainer.HasDiscount(this.perkType);
        }
    }

    public override float Discount
    {
        get 
        {
            return player.GetPerkDiscountContainer().GetDiscountModifier(this.perkType);
        }
    }

    public override int TypeOfCurrency
    {
        get
        {
            // Returns 0 (coins) whenever a coin price is set, as Price then charges the coin
            // price; Buy treats 0 as not gold.
            if (this.perkType.coinPrice >= 0)
                return 0;
            // Any negative coin price, such as -1, falls through to 1, which means gold.
            return 1;                    
        }
    }

    protected override void ApplyItemIndex(int index)
    {
        // The group is looked up again on every call; index must be a valid position in that
        // group's consumables.
        this.perkGroup = CustomisationMgr.GetFromCustomisationCentral().allConsumableGroups[staminaPerksIndex];
        this.perkType = this.perkGroup.consumables[index];
    }
}
