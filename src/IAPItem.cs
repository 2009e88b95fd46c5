using System;
using System.Linq;

using UnityEngine;

[Serializable]
public class RealMoneyValue
{
	public NTCountry Country;
	public float Amount;
}

[Serializable]
public class IAPProductIDString
{
    public string NinjaAppleProductID;
    public string ZalrizoAppleProductID;
    public string ZalrizoSamsungProductID;
    public string NinjaAndroidGooglePlayProductID;
    public string Zalrizo_GooglePlay_AJA_ProductID;
    public string Zalrizo_GooglePlay_ROW_ProductID;
    public string Zalrizo_Amazon_AJA_ProductID;
    public string Zalrizo_Amazon_ROW_ProductID;

    public string GetString()
    {
        // Every platform integration reads ProductID, so this one field decides the store ID for
        // all of them.
        return Zalrizo_GooglePlay_ROW_ProductID;
    }
}

public class IAPItem : ScriptableObject
{
    //which currency this item gives
    public IAPCurrencyType Currency;

    //The number of currency units this item gives
    public int Units;

    //The description of this item that is in our localization tables
    public string FriendlyNameLocalisationKey;

    // Tier index of display price
    public int PriceTier;

    // Prices of this item, per country
    public RealMoneyValue[] Prices;

    // per-platform product identifiers for this item
    public IAPProductIDString ProductIDStrings;

    public String SwrveID;
    
    // Applies the A/B test modifier to the number of units this item gives
    public void ApplyABTest()
    {
        // Units is changed in place, so each call multiplies again. With a modifier of 1.5, 100
        // becomes 150, and a second call gives 225.
        UpdateABTestItem(ref this.Units);
    }

    //returns the friendly name of this item
    public string FriendlyName
    {
        get
        {
            return Localization.instance.Get(FriendlyNameLocalisationKey);
        }
    }

    //the amount of real money needed to buy this thing
    private string friendlyAmount;

    public string FriendlyAmount
    {
        get
        {
            // A price string from the store takes priority. Without one, the configured price is
            // formatted, and "???" is shown when none is found.
            if (!String.IsNullOrEmpty(friendlyAmount))
            {
                return friendlyAmount;
            }

            decimal result;
            if (TryGetPrice(out result))
            {
                return LocaleManager.MakeCurrencyString(result);
            }

            return "???";
        }
    
        set
        {
            friendlyAmount = value;

            // The event is raised on every set, even when the value is unchanged.
            if (FriendlyAmountChanged != null)
            {
                FriendlyAmountChanged(value);
            }
        }
    }

    //the string that identifies this item in googleplay/appstore
    public string ProductID
    {
        get
        {
            return ProductIDStrings.GetString();
        }
    }

    //the amount of units and item gives
    public string FriendlyDescription
    {
        get
        {
            string amt = string.Format("{0:n0}", Units);
           
            switch (Currency)
            {
                case IAPCurrencyType.Cash:
                    return "[FFFFFF]{[-][D8D4D5]" + amt;
                    
                case IAPCurrencyType.Gold:
                    return "[FFFFFF]^[-][FBC321]" + amt;
                    
                case IAPCurrencyType.Ticket:
                    if (Units == 1)
                    {
                        return Localization.instance.Get("OneTicket");
                    }
                    else
                    {
                        return string.Format(Localization.instance.Get("NTickets"), Units);
                    }

                default:
                    // Any currency not listed above throws when the description is read.
                    throw new Exception("Unhandled currency type");
            }
        }
    }

    public event Action<string> FriendlyAmountChanged;

    #region Price

    /// <summary>
    /// Lookup order: the country from LocaleManager, then USA. On failure result is -1.
    /// </summary>
    public bool TryGetPrice(out decimal result)
    {
        // First, try to get a price for the user's current offical country
        if (this.TryGetPriceForCountry(LocaleManager.CountryToUseForCurrency, out result))
            return true;
        
        // If we don't have a price for the user's country, fall back to a USD price
        if (this.TryGetPriceForCountry(NTCountry.USA, out result))
            return true;

        // We don't have a price for a USD equivalent, so fail
        return false;
    }

    public bool TryGetPriceForCountry(NTCountry country, out decimal result)
    {
        bool isEurozoneCountry = LocaleManager.IsEurozoneCountry(country);

        // Lookup order: an exact country entry, then the Eurozone entry for eurozone countries,
        // then the tier table. Prices must not be null, because FirstOrDefault throws on a null
        // source.
        var money = Prices.FirstOrDefault(x => x.Country == country);

        if (money == null)
        {
            // We know this is a Eurozone country, so just access the price for the Eurozone arbitrarily
            if (isEurozoneCountry == true)
                money = Prices.FirstOrDefault(x => x.Country == NTCountry.Eurozone);
        }

        if (money != null)
        {
            // Converting from float keeps at most 7 significant digits, so 0.99f gives 0.99.
            result = new decimal(money.Amount);
            return true;
        }

        // PriceTier is 1-based, and 0 or less means no tier. Tier 3 reads index 2. A tier past the
        // end of the table falls through to failure.
        if (this.PriceTier > 0)
        {
            decimal[] tierInfoTable;

            // First, try to get the tier pricing table for this country
            if (DefaultPricingInformation.PriceTierTable.TryGetValue(country, out tierInfoTable)
                // If we don't have pricing information for this country but it is Eurozone, use the Eurozone pricing table
                || (isEurozoneCountry == true && DefaultPricingInformation.PriceTierTable.TryGetValue(NTCountry.Eurozone, out tierInfoTable)))
            {
                // Retrieve the tier price
                if (this.PriceTier - 1 < tierInfoTable.Length)
                {
                    result = tierInfoTable[this.PriceTier - 1];
                    return true;
                }
            }
        }

        // No prices available
        result = new decimal(-1);
        return false;
    }

    #endregion
    
    #region Utility functions

    //finds all the IAP items that we need to populate with live data
    public static IAPItem[] FindIapsInUse()
    {
        return Resources.FindObjectsOfTypeAll(typeof(IAPItem)).OfType<IAPItem>().ToArray();
    }

    //finds expected IDs
    public static string[] FindExpectedProductIDs()
    {
        return FindIapsInUse().Select(x => x.ProductID).ToArray();
    }

    #endregion

    private bool UpdateABTestItem(ref int price)
    {
        if (SwrveAnalyticsProvider.AbTestContainer.CurrencyPurchaseModifier.HasValue)
        {
            // The product is computed in double and rounded before the int cast. For example, 100
            // × 1.5 gives 150.
            double val = (float)price;
            val *= SwrveAnalyticsProvider.AbTestContainer.CurrencyPurchaseModifier.Value;
            price = (int)SwrveAnalyticsProvider.RoundIt(val);
            
            // ApplyABTest ignores this result.
            return true;
        }
        
        return false;
    }
}
