/*
 * Runs the consumables shop screen. Child widgets (the item populator, the scroll pips and two
 * arrows) register here and report selection changes. GetConsumableInfo turns a flat shop index
 * into a consumable group and type, which every pricing, purchase and analytics path reuses.
 * Prices come from the type, reduced by fractional discounts stored per unique tag; purchases go
 * through the persistent player state and then refresh the populator's prices. The time spent
 * viewing each item is measured from currentItemSelectTime and submitted to analytics whenever the
 * selection moves away or the menu deactivates.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class FrontendConsumablesMediator : MonoBehaviour,IFrontendShopMediator
{
	public enum DurationType
	{
		Hours,
		Floors,
		Uses,
		Forever
	}

	public enum PurchaseResult
	{
		Success,
		Failure
	}

	CustomisationMgr customisationMgr;
	CustomisationPlayer playerInstanceState;
	public UIAtlas iconAtlas;
	public UIAtlas buttonAtlas;
	public ParticleSystem purchaseSuccessFX;
	/// <summary>
	/// Set by PromptItem, read through DoesSuppressIGM and cleared only by UnsuppressIGM.
	/// </summary>
	bool suppressIGM = false;

	bool isMenuActive;
	bool isUpdatingChildrenAfterActivation;
	bool menuNeedsRegeneration;
	AudioClip purchaseAudioClip;
	bool isInfiniteRibbon;
	FrontendConsumableSelectionPopulator populator;

	FrontendConsumablesItemPopulator myItemPopulator;
	FrontendConsumablesDiscreteScrollPips mySelectScrollPips;
	FrontendConsumablesItemArrows upperSelectionArrow;
	FrontendConsumablesItemArrows lowerSelectionArrow;
	/// <summary>
	/// May hold several entries with the same tag: GetMoneyPrice applies the last matching entry,
	/// while IsDiscounted reports the first.
	/// </summary>
	List<Discount> discounts = new List<Discount>();
	/// <summary>
	/// Filled in Start, so index lookups made before Start find no items and return nulls.
	/// </summary>
	List<CustomisationMgr.ConsumableGroup> allGroups = new List<CustomisationMgr.ConsumableGroup>();

	/// <summary>
	/// Shop index of the item whose viewing time is running; -1 means no item is being timed, so no
	/// analytics is sent for it.
	/// </summary>
	int currentItemIndex;
	float currentItemSelectTime;

	public bool wantsRegenerate = false;

	/// <summary>
	/// Item reference recorded by PromptItem; nothing here clears it.
	/// </summary>
	public string promptedItem = String.Empty;

	public bool DoesSuppressIGM()
	{
		return suppressIGM == true;
	}
	public void UnsuppressIGM()
	{
		suppressIGM = false;
	}

	class Discount
	{
		public string uniqueTag;
		public float goldDiscount;
		public float coinDiscount;
	}

	/// <summary>
	/// Returns null when no object named "CustomisationCentral" exists or when that object lacks
	/// this component.
	/// </summary>
	public static FrontendConsumablesMediator GetFromCustomisationCentral ()
	{
		string name = "CustomisationCentral";
		GameObject customisationCentral = GameObject.Find (name);
		if (customisationCentral) {
			FrontendConsumablesMediator value = customisationCentral.GetComponent<FrontendConsumablesMediator>();
			if (value == null)
			{
			}
			else
			{
				return value;
			}
		} else {
		}
		return null;
	}

	/// <summary>
	/// Replaces any earlier populator. It should be registered before the pips, because the pips
	/// only get their item count and start timing if a populator is already present.
	/// </summary>
	public void Register(FrontendConsumablesItemPopulator itemPopulator)
	{
		if( myItemPopulator != null )
		{

		}

		myItemPopulator = itemPopulator;
	}

	public void Register(FrontendConsumablesDiscreteScrollPips inSelectScrollPips)
	{
		if( mySelectScrollPips != null )
		{

		}

		mySelectScrollPips = inSelectScrollPips;

		if( mySelectScrollPips != null 
			&& myItemPopulator != null )
		{
			// The pips receive the item count and centre index, and the viewing timer starts now
			// for that item.
			mySelectScrollPips.OnRegister(myItemPopulator.GetNumItems(), myItemPopulator.GetCurrentItem());
			currentItemIndex = myItemPopulator.GetCurrentItem();
			currentItemSelectTime = Time.realtimeSinceStartup;
		}
	}


	/// <summary>
	/// An arrow with isLeft becomes the lower arrow, hidden at index 0; any other arrow becomes the
	/// upper one, hidden at the last index. Arrows are refreshed at once only if the arrow's parent
	/// is active and a populator is registered.
	/// </summary>
	public void Register(FrontendConsumablesItemArrows inItemArrow)
	{
		if (inItemArrow.isLeft)
		{
			if (lowerSelectionArrow != null)
			{

			}

			lowerSelectionArrow = inItemArrow;
		}
		else
		{
			if (upperSelectionArrow != null)
			{

			}
			upperSelectionArrow = inItemArrow;
		}

		if (NGUITools.GetActive(inItemArrow.transform.parent.gameObject) && myItemPopulator)
		{
			UpdateSelectionArrows(myItemPopulator.GetCurrentItem(), myItemPopulator.GetNumItems());
		}
	}

	void Start ()
	{
		playerInstanceState = CustomisationPlayer.GetPersistentInstance();
		customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		allGroups = customisationMgr.FindAllPermanentConsumables();
	}

	void Update()
	{

	}

	/// <summary>
	/// Counts types across groups in list order. It skips groups whose effect is None, types
	/// offered in the OneShot or Endless shops, and the three bonus slots, and returns the index-th
	/// type that remains. Example: group A holds [OneShot type, X] and group B holds [Y]; index 0
	/// gives X, index 1 gives Y, index 2 gives nulls. A negative index also gives nulls.
	/// </summary>
	public void GetConsumableInfo(int index, out CustomisationMgr.ConsumableGroup outGroup, out CustomisationMgr.ConsumableType outType)
	{
		int counter = 0;
		foreach (CustomisationMgr.ConsumableGroup group in allGroups)
		{
			if (group.effect == CustomisationMgr.ConsumedEffect.None)
			{
				continue;
			}

			foreach (CustomisationMgr.ConsumableType type in group.consumables)
			{
				if (type.IsAvailableForShop(CustomisationMgr.ConsumableType.Shop.OneShot))
				{
					continue;
				}

				if (type.IsAvailableForShop(CustomisationMgr.ConsumableType.Shop.Endless))
				{
					continue;
				}


				if (type.slot == "Bonus_Cash01" || type.slot == "Bonus_XP01" || type.slot == "Bonus_Gold01")
				{
					continue;
				}

				if ( index == counter )
				{
					outGroup = group;
					outType = type;
					return;
				}

				counter += 1;
			}
		}

		outGroup = null;
		outType = null;
	}


	public void SetUsingInfiniteRibbon(FrontendConsumableSelectionPopulator whatPopulator)
	{
		populator = whatPopulator;
		isInfiniteRibbon = true;
	}

	public CustomisationMgr GetCustomisationMgr()
	{
		return customisationMgr;
	}

	public void OnConsumablesMenuActivate()
	{
		// -1 here keeps deactivation from timing anything until a selection is reported.
		currentItemIndex = -1;
		isUpdatingChildrenAfterActivation = true;
		isMenuActive = true;

		wantsRegenerate = true;
	}

	/// <summary>
	/// Submits the viewing time for the item still on screen, then stops timing.
	/// </summary>
	public void OnConsumablesMenuDeactivate()
	{
		if (currentItemIndex >= 0)
		{
			CustomisationMgr.ConsumableGroup outGroup;
			CustomisationMgr.ConsumableType outType;
			GetConsumableInfo(currentItemIndex, out outGroup, out outType);

			TimeOnCurrentItemAnalytics(outType.swrveID);
		}

		currentItemIndex = -1;
		isMenuActive = false;
	}

	public void ClearDiscounts()
	{
		discounts.Clear();
	}

	public void OnSelectorButtonClick(CustomisationMgr.ConsumedEffect consumableEffect)
	{

	}

	/// <summary>
	/// Runs only when pips are registered. It closes timing for the previous item and restarts the
	/// timer at index 0 for the new selection type.
	/// </summary>
	public void UpdateSelectionMenu(int numItems)
	{
		if( mySelectScrollPips != null )
		{
			mySelectScrollPips.OnSelectionTypeChange(numItems);

			if (currentItemIndex >= 0)
			{
				CustomisationMgr.ConsumableGroup outGroup;
				CustomisationMgr.ConsumableType outType;
				GetConsumableInfo(currentItemIndex, out outGroup, out outType);

				TimeOnCurrentItemAnalytics(outType.swrveID);
			}

			currentItemSelectTime = Time.realtimeSinceStartup;
			currentItemIndex = 0;
		}
	}

	public void UpdateCenterSelectionItem(int itemIndex)
	{
		if( mySelectScrollPips != null )
		{
			mySelectScrollPips.OnSelectionChange(itemIndex);

			// Timing restarts only when the centred index really changes, so repeated reports of
			// the same item keep one continuous duration.
			if (currentItemIndex != itemIndex)
			{
				if (currentItemIndex >= 0)
				{
					CustomisationMgr.ConsumableGroup outGroup;
					CustomisationMgr.ConsumableType outType;
					GetConsumableInfo(currentItemIndex, out outGroup, out outType);

					TimeOnCurrentItemAnalytics(outType.swrveID);
				}

				currentItemSelectTime = Time.realtimeSinceStartup;
				currentItemIndex = itemIndex;
			}
		}

		// Runs even without pips, and it reads myItemPopulator, so a populator must be registered.
		UpdateSelectionArrows(itemIndex, myItemPopulator.GetNumItems());
	}

	/// <summary>
	/// Duration is real time since currentItemSelectTime. For example, 3.5 s submits a 3.5 s
	/// TimeSpan and 1.9 s submits nothing. District, tower and floor indices are sent 1-based.
	/// </summary>
	void TimeOnCurrentItemAnalytics(string swrveID)
	{
		// Only log analytics for meaningful purchase decisions.
		float durationSeconds = Time.realtimeSinceStartup - currentItemSelectTime;
		if (durationSeconds > 2.0f)
		{
			TimeSpan durationTime = TimeSpan.FromSeconds(durationSeconds);
			AnalyticsSubmitter.Instance.Submit(new MenuItemAnalyticsEvent(
				swrveID,
				new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID),
				new AnalyticsAttributes.TimeSpentInMenu(durationTime),
				new AnalyticsAttributes.PlayerLevel(playerInstanceState.GetCurrentLevel()),
				new AnalyticsAttributes.CampaignProgress(
					   SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.DistrictIndex + 1,
					   SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.TowerIndex + 1,
					   SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.FloorIndex + 1)));
		}
	}

	/// <summary>
	/// Example with 5 items: at index 0 only the upper arrow shows, at index 4 only the lower arrow
	/// shows, and in between both show.
	/// </summary>
	void UpdateSelectionArrows(int itemIndex, int numItems)
	{
		if( lowerSelectionArrow != null )
		{
			NGUITools.SetActiveSelf(lowerSelectionArrow.gameObject,itemIndex > 0);
		}

		if( upperSelectionArrow != null )
		{
			NGUITools.SetActiveSelf(upperSelectionArrow.gameObject,itemIndex < numItems - 1);
		}
	}

	public bool CanBeBought(int itemIndex)
	{
		CustomisationMgr.ConsumableGroup outGroup;
		CustomisationMgr.ConsumableType outType;
		GetConsumableInfo(itemIndex, out outGroup, out outType);
		
		return playerInstanceState.CanItemBeBought(outGroup.effect, outType);
	}

	/// <summary>
	/// Checks run in this order. A found upgrade costs 0 in any currency. Stars return starPrice
	/// with no discount. Otherwise the coin or gold price drops by floor(fraction × price); for
	/// example, gold 150 with a 0.25 discount becomes 150 − 37 = 113. Negative prices are returned
	/// undiscounted.
	/// </summary>
	public int GetMoneyPrice(bool isCoins, int itemIndex, bool isStars = false)
	{
		CustomisationMgr.ConsumableGroup outGroup;
		CustomisationMgr.ConsumableType outType;
		GetConsumableInfo(itemIndex, out outGroup, out outType);

		int startingPrice = isCoins ? outType.coinPrice : outType.goldPrice;

		if (playerInstanceState.HasFoundUpgrade(outType))
		{
			return 0;
		}

		if (isStars)
		{
			startingPrice = outType.starPrice;
			return startingPrice;
		}

		if (startingPrice >= 0)
		{
			int discountValue = 0;
			foreach (Discount eachDiscount in discounts)
			{
				if (eachDiscount.uniqueTag == outType.uniqueTag)
				{
					float discountFraction = isCoins ? eachDiscount.coinDiscount : eachDiscount.goldDiscount;
					discountValue = Mathf.FloorToInt((discountFraction) * (float)startingPrice);
				}
			}

			startingPrice -= discountValue;
		}

		return startingPrice;
	}

	/// <summary>
	/// A null type or an unbuyable item fails before any money moves. The price is taken before
	/// AttemptPurchase, so analytics records the discounted amount actually charged.
	/// </summary>
	public PurchaseResult RequestPurchase(bool isCoins, int itemIndex, float purchaseAudioDelay, bool isStars = false)
	{
		CustomisationMgr.ConsumableGroup outGroup;
		CustomisationMgr.ConsumableType outType;
		GetConsumableInfo(itemIndex, out outGroup, out outType);

		if (outType == null)
		{
			return PurchaseResult.Failure;
		}

		if (CanBeBought(itemIndex) == false)
		{
			return PurchaseResult.Failure;
		}

		int cachedPrice = GetMoneyPrice(isCoins, itemIndex, isStars);
		
		if (playerInstanceState.AttemptPurchase(cachedPrice, isCoins, isStars))
		{
			PlayPurchaseEffect();

			// The clip is loaded from the type's resource path and kept in purchaseAudioClip until
			// the invoked PlayPurchaseItemSound plays and clears it after purchaseAudioDelay
			// seconds.
			UnityEngine.Object loaded = Resources.Load(outType.purchaseAudio);
			if( loaded != null )
			{
				purchaseAudioClip = loaded as AudioClip;
				Invoke("PlayPurchaseItemSound", purchaseAudioDelay);
			}

			string swrveID;
			// swrveID stays "-1" if delivery did not go through, and that value is what analytics
			// then receives.
			DeliverConsumable(outType.uniqueTag, outType.purchaseXPBonus, out swrveID);

			// A discount is used up by one purchase: every entry for the tag is removed, and
			// prices are refreshed if any were present.
			if (ClearDiscount(outType.uniqueTag))
			{
				OnPriceOwnershipChange();
			}

			SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Purchase, GameplayEvent.PurchasedThing.Supplies, 0));

			AnalyticsSubmitter.Instance.SubmitAnyPurchase(
				AnalyticsSubmitter.PurchaseStatType.Supply_Any,
				swrveID,
				1,
				isCoins,
				cachedPrice,
				AnalyticsAttributes.PurchaseOriginType.OriginType.Shop, 
				false);

			return PurchaseResult.Success;

		}
		else
		{
			return PurchaseResult.Failure;
		}
	}

	void PlayPurchaseItemSound()
	{
		NGUITools.PlaySound(purchaseAudioClip);
		purchaseAudioClip = null;
	}

	/// <summary>
	/// Always returns false; effect is set to Ammo only because the out parameter must be assigned.
	/// </summary>
	public bool GetActiveEffect(out CustomisationMgr.ConsumedEffect effect)
	{
		effect = CustomisationMgr.ConsumedEffect.Ammo;
		return false;
	}

	/// <summary>
	/// Accepts three reference forms. "EQUIPPED_AMMO_n" means ammo for the currently equipped
	/// weapon with n lifetime floors, or -1 if n does not parse. "HEALTH_n" and "STAMINA_n" mean
	/// that effect with modifier n; for example, "HEALTH_25" searches for modifierValue 25. For
	/// health and stamina, int.Parse throws on a non-numeric suffix. Any other reference, or a
	/// failed reverse lookup, returns false with an empty tag.
	/// </summary>
	private bool DoItemReferenceLookUp(out string itemUniqueTag, string itemReference)
	{
		string ammoKey = "EQUIPPED_AMMO_";
		string healthKey = "HEALTH_";
		string staminaKey = "STAMINA_";

		if (itemReference.StartsWith(ammoKey))
		{
			string ammoIndexString = itemReference.Substring(ammoKey.Length);

			CustomisationMgr.TestConsumable lookUpType = new CustomisationMgr.TestConsumable();
			lookUpType.weaponName = playerInstanceState.GetEquippedWeaponTag();
			lookUpType.effect = CustomisationMgr.ConsumedEffect.Ammo;
			if (!int.TryParse(ammoIndexString, out lookUpType.inner.lifetimeFloors))
			{
				lookUpType.inner.lifetimeFloors = -1;
			}
			
			string consumableTag;
			if (customisationMgr.ReverseLookUpUniqueTag(out consumableTag, lookUpType, true, true, true, false))
			{
				itemUniqueTag = consumableTag;
				return true;
			}
		}
		else if (itemReference.StartsWith(healthKey))
		{
			string incrementString  = itemReference.Substring(healthKey.Length);
			int incrementValue = int.Parse(incrementString);
			CustomisationMgr.TestConsumable lookUpType = new CustomisationMgr.TestConsumable();
			lookUpType.effect = CustomisationMgr.ConsumedEffect.Health;
			lookUpType.inner.modifierValue = incrementValue;
			
			string consumableTag;
			if (customisationMgr.ReverseLookUpUniqueTag(out consumableTag, lookUpType, true, false, false, true))
			{
				itemUniqueTag = consumableTag;
				return true;
			}
		}
		else if (itemReference.StartsWith(staminaKey))
		{
			string incrementString  = itemReference.Substring(staminaKey.Length);
			int incrementValue = int.Parse(incrementString);
			CustomisationMgr.TestConsumable lookUpType = new CustomisationMgr.TestConsumable();
			lookUpType.effect = CustomisationMgr.ConsumedEffect.Stamina;
			lookUpType.inner.modifierValue = incrementValue;
			
			string consumableTag;
			if (customisationMgr.ReverseLookUpUniqueTag(out consumableTag, lookUpType, true, false, false, true))
			{
				itemUniqueTag = consumableTag;
				return true;
			}
		}

		itemUniqueTag = string.Empty;
		return false;
	}

	/// <summary>
	/// Stored under the unique tag the reference resolves to, or under the raw reference when it
	/// does not resolve. Repeat calls add duplicates rather than replacing.
	/// </summary>
	public void ApplyDiscount(string itemReference, float goldDiscount, float coinDiscount)
	{
		Discount newDiscount = new Discount();
		string itemUniqueTag;
		if (!DoItemReferenceLookUp(out itemUniqueTag, itemReference))
		{
			itemUniqueTag = itemReference;
		}
		newDiscount.uniqueTag = itemUniqueTag;
		newDiscount.coinDiscount = coinDiscount;
		newDiscount.goldDiscount = goldDiscount;
		// Since GetMoneyPrice keeps the last match, a later discount for the same tag is the one
		// charged.
		discounts.Add(newDiscount);
	}

	/// <summary>
	/// True only if the reference resolves, its type and position are found, and the player can
	/// currently buy it. Raw references that ApplyDiscount stored unresolved are therefore never
	/// valid here.
	/// </summary>
	public bool IsDiscountValid(string itemReference)
	{
		string itemUniqueTag;
		if (DoItemReferenceLookUp(out itemUniqueTag, itemReference))
		{
			CustomisationMgr.ConsumableType foundType;
			if (customisationMgr.FindConsumableType(itemUniqueTag, out foundType))
			{
				CustomisationMgr.ConsumedEffect foundEffect;
				int foundTypePos;
				if (customisationMgr.FindConsumableTypePos(out foundEffect, out foundTypePos, itemUniqueTag))
				{
					return playerInstanceState.CanItemBeBought(foundEffect, foundType);
				}
			}
			return false;
		}

		return false;
	}

	/// <summary>
	/// Delivers the item with no charge and no XP bonus; references that do not resolve are
	/// ignored.
	/// </summary>
	public void GiftItem(string itemReference)
	{
		string itemUniqueTag;
		if (DoItemReferenceLookUp(out itemUniqueTag, itemReference))
		{
			string swrveID;
			DeliverConsumable(itemUniqueTag, 0f, out swrveID);
		}
	}

	/// <summary>
	/// A button named "Button_JumpToSupplies" must exist; it receives an OnClick message as if
	/// tapped before the prompt state is set.
	/// </summary>
	public void PromptItem(string itemReference)
	{
		GameObject suppliesButton = GameObject.Find("Button_JumpToSupplies");
		suppliesButton.SendMessage("OnClick");

		suppressIGM = true;
		promptedItem = itemReference;
	}

	public bool IsDiscounted(string uniqueTag)
	{
		foreach (Discount eachDiscount in discounts)
		{
			if (eachDiscount.uniqueTag == uniqueTag)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Fractions become truncated whole percentages; for example, 0.255 reports 25.
	/// </summary>
	public bool IsDiscounted(string uniqueTag, out int coinDiscount, out int goldDiscount)
	{
		coinDiscount = 0;
		goldDiscount = 0;
		foreach (Discount eachDiscount in discounts)
		{
			if (eachDiscount.uniqueTag == uniqueTag)
			{
				coinDiscount = (int)(eachDiscount.coinDiscount * 100.0f);
				goldDiscount = (int)(eachDiscount.goldDiscount * 100.0f);
				return true;
			}
		}
		return false;
	}

	public bool HasDiscounts()
	{
		return (discounts.Count > 0);
	}

	/// <summary>
	/// swrveID becomes the type's ID only if the type and its position are found and the player
	/// accepts the item. Populator prices are refreshed in every case.
	/// </summary>
	void DeliverConsumable(string consumableTag, float purchaseXPBonus, out string swrveID)
	{
		swrveID = "-1";

		// Sanity check.
		CustomisationMgr.ConsumableType foundType;
		CustomisationMgr.ConsumedEffect foundEffect;
		int foundTypePos;
		if (customisationMgr.FindConsumableType(consumableTag, out foundType) &&
		    customisationMgr.FindConsumableTypePos(out foundEffect, out foundTypePos, foundType.uniqueTag))
		{
			if (playerInstanceState.AcceptBoughtConsumable(foundEffect, foundType))
			{
				playerInstanceState.ApplyXPPurchaseBonus(purchaseXPBonus);

				// Record the statistic.
				swrveID = foundType.swrveID;
			}
		}
		OnPriceOwnershipChange();
	}

	void OnPriceOwnershipChange()
	{
		if (myItemPopulator != null)
		{
			myItemPopulator.OnPriceChange();
		}
	}

	void PlayPurchaseEffect()
	{
		FrontendUtils.PlayParticleEffect(purchaseSuccessFX);
	}

	/// <summary>
	/// Removes every entry for the tag, duplicates included, and reports whether any existed.
	/// </summary>
	bool ClearDiscount(string consumableTag)
	{
		int removedCount = discounts.RemoveAll(
			delegate (Discount x) { return x.uniqueTag == consumableTag; });

		return (removedCount > 0);
	}


}
