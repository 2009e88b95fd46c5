/*
 * Describes a purchasable bundle: display keys, price text, currency and coin contents, plus lists
 * of item indices found by matching each content id against the customisation catalogue. The
 * constructor runs every matcher for each id in order, and the attachment and pattern matchers
 * depend on the weapon matcher having found a weapon first. Price text is parsed on demand with
 * invariant-culture rules.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

[Serializable]
public class ValuePack
{
	/// <summary>
	/// Returned when Price fails to parse, so a bad price reads as very expensive instead of free.
	/// </summary>
	private const int ErrorFallbackPrice = 999999;
	
	public string NameLocalisationKey;
	public string DescriptionLocalisationKey;
	public string IconReference;
	public CurrencyType currencyType;
	public string Price;
	public bool CanBuyMoreThanOnce;
	public string[] ContentSwrveIds;
	public int GoldContent;
	public int CashContent;
	public int StarPrice;
	public string SwrveID;
	public string BottomSprite;
	public string BottomDescription;
	public string TitleSprite;
	public string TitleDescription;
	public List<int> vestIndices = new List<int>();
	public List<int> tattooIndices = new List<int>();
	public List<int> weaponIndices = new List<int>();
	public List<int> weaponUpgradeIndices = new List<int>();
	public List<int> attachmentIndices = new List<int>();
	public List<int> patternIndices = new List<int>();
	
	public ValuePack(string NameLocalisationKey , string DescriptionLocalisationKey , string IconReference , CurrencyType currencyType , string Price , int StarPrice , bool CanBuyMoreThanOnce , string[] ContentSwrveIds , int GoldContent , int CashContent , string SwrveID, string BottomSprite, string BottomDescription, string TitleSprite, string TitleDescription)
	{
		this.NameLocalisationKey = NameLocalisationKey;
		this.DescriptionLocalisationKey = DescriptionLocalisationKey;
		this.IconReference = IconReference;
		this.currencyType = currencyType;
		this.Price = Price;
		this.StarPrice = StarPrice;
		this.CanBuyMoreThanOnce = CanBuyMoreThanOnce;
		this.ContentSwrveIds = ContentSwrveIds;
		this.GoldContent = GoldContent;
		this.CashContent = CashContent;
		this.SwrveID = SwrveID;
		this.BottomSprite = BottomSprite;
		this.BottomDescription = BottomDescription;
		this.TitleSprite = TitleSprite;
		this.TitleDescription = TitleDescription;
		
		// ContentSwrveIds must not be null. Ids are processed in array order, and that order
		// decides which weapon the attachment and pattern matchers see.
		foreach(string swrveId in ContentSwrveIds)
		{
			PopulateVestIndices(swrveId);
			PopulateTattooIndices(swrveId);
			PopulateGunAndGunUpgradeIndices(swrveId);
			PopulateAttachments(swrveId);
			PopulatePatterns(swrveId);
		}
	}
	
	public float PriceFloat
	{
		get {
			float price;
			// With the invariant culture, "4.99" reads as 4.99 whatever the device's locale is;
			// null or "abc" gives the fallback.
			bool isPriceSuccess = float.TryParse(Price, NumberStyles.Float, CultureInfo.InvariantCulture, out price);
			
			if(!isPriceSuccess)
			{
				price = ErrorFallbackPrice;
			}
			
			return price;
		}
	}
	
	public decimal PriceDecimal
	{
		get {
			decimal price;
			// Currency style also accepts group separators, so "1,000.50" parses to 1000.50.
			bool isPriceSuccess = decimal.TryParse(Price,  NumberStyles.Currency,  CultureInfo.InvariantCulture, out price);
			
			if(!isPriceSuccess)
			{
				price = new decimal(ErrorFallbackPrice);
			}
			
			return price;
		}
	}
	
	public int ItemCount
	{
		// weaponUpgradeIndices is not counted; each of its entries is added alongside a
		// weaponIndices entry.
		get{ return vestIndices.Count + tattooIndices.Count + weaponIndices.Count + attachmentIndices.Count + patternIndices.Count; }
	}
	
	private void PopulateVestIndices(string swrveId)
	{
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		// Every matching slot is added, so an id shared by several clothing items adds each of
		// their indices.
		for(int ii = 0; ii < customisationMgr.allClothingItemTypes.Count; ii++)
		{
			CustomisationMgr.GearItem item = customisationMgr.allClothingItemTypes[ii];
			
			if(item.swrveID == swrveId)
			{
				vestIndices.Add(ii);
			}
		}
	}
	
	private void PopulateTattooIndices(string swrveId)
	{
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		for(int ii = 0; ii < customisationMgr.allTattooItemTypes.Count; ii++)
		{
			CustomisationMgr.GearItem item = customisationMgr.allTattooItemTypes[ii];
			
			if(item.swrveID == swrveId)
			{
				tattooIndices.Add(ii);
			}
		}
	}
	
	private void PopulateGunAndGunUpgradeIndices(string swrveId)
	{
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		for(int ii = 0; ii < customisationMgr.allWeaponTypes.Count; ii++)
		{
			CustomisationMgr.WeaponType gun = customisationMgr.allWeaponTypes[ii];
			
			// Stops at the first weapon or upgrade that matches. A match on the weapon itself
			// records -1 for the upgrade; a match on upgrade 2 of weapon 5 adds 5 and 2.
			if(gun.swrveID == swrveId)
			{
				weaponIndices.Add(ii);
				weaponUpgradeIndices.Add (-1);
				return;
			}
			
			for(int jj = 0; jj < gun.upgrades.Count; jj++)
			{
				CustomisationMgr.WeaponUpgrade upgrade = gun.upgrades[jj];
				if(upgrade.swrveID == swrveId)
				{
					weaponIndices.Add(ii);
					weaponUpgradeIndices.Add (jj);
					return;
				}
			}
		}
	}
	
	private void PopulateAttachments(string swrveId)
	{
		if(this.weaponIndices.Count > 0)
		{
			// Only the first weapon recorded so far is searched. Its attachments come from the
			// matched upgrade unless the upgrade slot is -1. Ids processed before any weapon match
			// add nothing.
			CustomisationMgr.WeaponType gun = CustomisationMgr.GetFromCustomisationCentral().allWeaponTypes[this.weaponIndices[0]];
			
			List<CustomisationMgr.WeaponAttachment> attachments;
			if(this.weaponUpgradeIndices[0] != -1)
			{
				attachments = gun.upgrades[this.weaponUpgradeIndices[0]].attachments;
			}
			else
			{
				attachments = gun.attachments;
			}
			
			for(int ii = 0; ii < attachments.Count; ii++)
			{
				CustomisationMgr.WeaponAttachment attachment = attachments[ii];
				if(attachment.swrveID == swrveId)
				{
					this.attachmentIndices.Add (ii);
				}
			}
		}
	}
	
	private void PopulatePatterns(string swrveId)
	{
		if(this.weaponIndices.Count > 0)
		{
			// Uses the same weapon and upgrade choice as PopulateAttachments, but searches the
			// pattern lists.
			CustomisationMgr.WeaponType gun = CustomisationMgr.GetFromCustomisationCentral().allWeaponTypes[this.weaponIndices[0]];
			
			List<CustomisationMgr.WeaponPattern> patterns;
			if(this.weaponUpgradeIndices[0] != -1)
			{
				patterns = gun.upgrades[this.weaponUpgradeIndices[0]].patterns;
			}
			else
			{
				patterns = gun.patterns;
			}
			
			for(int ii = 0; ii < patterns.Count; ii++)
			{
				CustomisationMgr.WeaponPattern pattern = patterns[ii];
				if(pattern.swrveID == swrveId)
				{
					this.patternIndices.Add (ii);
				}
			}
		}
	}
}
