/*
 * Represents one value pack in the shop. ApplyItemIndex stores the pack and its index from the
 * central list. The Next...Index properties let callers walk each of the pack's index lists,
 * handing out one entry per read and -1 once a list is used up; ResetIndices rewinds all six
 * cursors together. The price strings wrap the amount in colour markup chosen by the pack's
 * currency type. Buy hands the granting of contents to the ValuePackBuyer on the parent transform
 * and, on success, raises a purchase event and submits analytics.
 */
using UnityEngine;

public class FrontendValuePack : FrontendItem
{
    private ValuePack valuePack;

    private int index;

    private int currentVestIndex; // Used to iterate through the arrays of indices. Increments every time one of the indice is called.
    private int currentTattooIndex;
    private int currentWeaponIndex;
    private int currentWeaponUpgradeIndex;
    private int currentWeaponAttachmentIndex;
    private int currentWeaponPatternIndex;

    #region Properties

    public int ItemCount
    {
        get
        {
            return this.valuePack.ItemCount;
        }
    }

    public int AttachmentsCount
    {
        get 
        {
            return valuePack.attachmentIndices.Count;
        }
    }

    public int PatternCount
    {
        get
        {
            return valuePack.patternIndices.Count;
        }
    }

    public int NextVestIndex
    {
        get 
        {
            // Reading this property advances its cursor, so each read returns the next entry. With
            // vestIndices [4, 7], successive reads give 4, 7, -1, -1 until ResetIndices is set.
            // The other Next... properties work the same way.
            if (this.currentVestIndex < valuePack.vestIndices.Count)
                return valuePack.vestIndices[this.currentVestIndex++];
            return -1;
        }

    }

    public int NextTattooIndex
    {
        get 
        {
            if (this.currentTattooIndex < valuePack.tattooIndices.Count)
                return valuePack.tattooIndices[this.currentTattooIndex++];
            return -1;
        }
    }

    public int NextWeaponIndex
    {
        get
        {
            if (this.currentWeaponIndex < valuePack.weaponIndices.Count)
                return valuePack.weaponIndices[this.currentWeaponIndex++];
            return -1;
        }
    }

    public int NextWeaponUpgradeIndex
    {
        get 
        {
            if (this.currentWeaponUpgradeIndex < valuePack.weaponUpgradeIndices.Count)
                return valuePack.weaponUpgradeIndices[this.currentWeaponUpgradeIndex++];
            return -1;
        }
    }

    public int NextWeaponAttachmentIndex
    {
        get 
        {
            if (this.currentWeaponAttachmentIndex < valuePack.attachmentIndices.Count)
                return valuePack.attachmentIndices[this.currentWeaponAttachmentIndex++];
            return -1;
        }
    }

    public int NextWeaponPatternIndex
    {
        get
        {
            if (this.currentWeaponPatternIndex < valuePack.patternIndices.Count)
                return valuePack.patternIndices[this.currentWeaponPatternIndex++];
            return -1;
        }
    }

    /// <summary>
    /// Write-only: the value written becomes the position of every cursor, so setting 0 restarts
    /// all six walks from their first entries.
    /// </summary>
    public int ResetIndices
    {
        set
        {
            this.currentVestIndex = value;
            this.currentTattooIndex = value;
            this.currentWeaponIndex = value;
            this.currentWeaponUpgradeIndex = value;
            this.currentWeaponAttachmentIndex = value;
            this.currentWeaponPatternIndex = value;
        }
    }

    public override string OriginalPriceString
    {
        get
        {
            // Shows the undiscounted pack price with group separators and no decimals; for
            // example, 12500 formats as 12,500 under an English culture, inside the markup for its
            // currency.
            FrontendDiscountContainer discountContainer = CustomisationPlayer.GetPersistentInstance().GetDiscountContainer();
            float originalPrice = this.valuePack.PriceFloat;
            
            // Cases compare against the integer value of CurrencyType, the same value
            // TypeOfCurrency returns; an unmatched type yields an empty string.
            switch(TypeOfCurrency)
            {
            	// Coin
            	case((int)CurrencyType.Cash):
            		return "[FFFFFF]{[-][D8D4D5]" + string.Format("{0:n0}",originalPrice) + "[-]";

                // Gold
            	case((int)CurrencyType.Gold):
            		return "[FFFFFF]^[-][FBC321]" + string.Format("{0:n0}",originalPrice) + "[-]";

                // Real Money
            	case((int)CurrencyType.Real):
            		return "real money purchase not supported yet";

            	default:
            		return string.Empty;
            }
        }
    }

    public override string DiscountPriceString
    {
        get 
        {
            FrontendDiscountContainer discountContainer = CustomisationPlayer.GetPersistentInstance().GetDiscountContainer();
            float originalPrice = this.valuePack.PriceFloat;
            float discount = discountContainer.GetDiscountModifier(this.valuePack.SwrveID);
            // The modifier is the fraction removed: a price of 200 with modifier 0.25 becomes 150.
            // The result is then floored at 1, so a full discount still shows 1.
            originalPrice -= originalPrice * discount;
			originalPrice = Mathf.Max(1, originalPrice);            
            switch(TypeOfCurrency)
            {
                // Coin
                case((int)CurrencyType.Cash):
                    return "[FFFFFF]{[-][D8D4D5]" + string.Format("{0:n0}",originalPrice) + "[-]";

                // Gold
                case((int)CurrencyType.Gold):
                    return "[FFFFFF]^[-][FBC321]" + string.Format("{0:n0}",originalPrice) + "[-]";

                // Real Money
                case((int)CurrencyType.Real):
                    return "real money purchase not supported yet";

                default:
                    return string.Empty;
            }
        }
    }
    #endregion Properties

    public override bool Buy()
    {
        // The ValuePackBuyer must be a component on this object's parent; the event and analytics
        // are sent only when it reports success.
        if (transform.parent.GetComponent<ValuePackBuyer>().BuyValuePack(valuePack, index))
        {
            SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(
                new GameplayEvent(GameplayEvent.Type.Purchase, GameplayEvent.PurchasedThing.Value_Pack, 0)
            );

            bool isGold = this.TypeOfCurrency == 0;

            AnalyticsSubmitter.Instance.SubmitAnyPurchase(
                    AnalyticsSubmitter.PurchaseStatType.Value_Pack_Any, 
                    valuePack.SwrveID, 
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
            // Repeatable packs always stay purchasable; otherwise the player's bought record at
            // this pack's index decides, which is why ApplyItemIndex keeps the index.
            if (valuePack.CanBuyMoreThanOnce)
                return true;

            return !CustomisationPlayer.GetPersistentInstance().GetValuePackBought(index);
        }
    }

    public override string Sprite
    {
        get
        {
            return valuePack.TitleSprite;
        }
    }

    public string BottomSprite
    {
        get 
        {
            return valuePack.BottomSprite;
        }
    }

    public string BottomDescription
    {
        get 
        {
            return valuePack.BottomDescription;
        }
    }

    public string TitleSprite
    {
        get 
        {
            return this.valuePack.TitleSprite;
        }
    }

    public string TitleDescription
    {
        get 
        {
            return this.valuePack.TitleDescription;
        }
    }

    public override string Name
    {
        get
        {
            return valuePack.NameLocalisationKey;
        }
    }

    public override string Description
    {
        get
        {
            return valuePack.DescriptionLocalisationKey;
        }
    }

    public override float Price
    {
        get
        {
            float discountPrice = 0;
            float originalPrice = 0;
            
            // The value is turned into text and parsed back, then reduced by the Discount modifier
            // with no floor, unlike DiscountPriceString. For example, 200 with modifier 0.25 gives
            // 150, and a modifier of 1 gives 0.
            originalPrice = float.Parse(this.valuePack.PriceFloat.ToString());
            discountPrice = originalPrice - (originalPrice * Discount);
            return discountPrice;
        }
    }

    public override float OriginalPrice
    {
        get 
        {
            float originalPrice = this.valuePack.PriceFloat;
        	return originalPrice;
        }
    }

    public override float StarPrice
    {
        get 
        {
            return valuePack.StarPrice;
        }
    }

    public override int TypeOfCurrency
    {
        get { return (int)valuePack.currencyType; }
    }

    public override bool StarLocked
    {
        get 
        {
            return SingletonBehaviour<LevelProgressionData>.Instance.GetTotalStarCount() < valuePack.StarPrice;
        }
    }

    protected override void ApplyItemIndex(int index)
    {
        // The index is kept because IsPurchasable and Buy look up the player's bought records by
        // the pack's position.
        this.index = index;
        this.valuePack = CustomisationMgr.GetFromCustomisationCentral().allValuePacks[index];
    }
}
