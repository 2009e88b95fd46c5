/*
 * Runs the frontend gear shop: it tracks which gear item of the current gear type sits at the
 * centre of that type's ribbon populator, and keeps the price dialogue, equip button, info panel,
 * tattoo panel and a PlayMaker FSM in step with it. While the menu is active, Update polls the
 * populator each frame. When the ribbon settles on a new tag, UpdateCenterElement records it,
 * refreshes the reference_* price and shield properties and updates the frontend character.
 * Purchases, gifts and value-pack deliveries all go through DeliverGear, which hands the item to
 * the persistent CustomisationPlayer and drops its discount. OnGearMenuActivate and
 * OnGearMenuDeactivate bracket each visit to the menu.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FrontendGearMediator : MonoBehaviour, IFrontendShopMediator
{
	private const string purchaseStr = "Buy";
	private const string ownedStr = "Owned";
	private const string comingSoonStr = "ComingSoon";
	public enum GearStatEnum
    {
		Armour
    }
	/// <summary>
	/// Gear catalogue, resolved in Start; every FindGearItem lookup in this class goes through it.
	/// </summary>
	CustomisationMgr 				customisationMgr;
	/// <summary>
	/// Persistent player state that holds ownership, equipped gear, currency and the frontend
	/// character.
	/// </summary>
	CustomisationPlayer		 		playerInstanceState;
	/// <summary>
	/// Cached ownership of currentGear, set in UpdateCenterElement and DeliverGear;
	/// DisplayPriceDialogueIfRequired reads it rather than asking the player state.
	/// </summary>
	public bool						isGearOwned { get; set; }
	public bool						isGearEquipped { get; private set; }
	public UIAtlas					iconAtlas;
	CustomisationPlayer.GearType	currentGearType;
	/// <summary>
	/// Value of realtimeSinceStartup when the current item became centred;
	/// TimeOnCurrentGearAnalytics measures the time spent from here.
	/// </summary>
	float							currentGearSelectTime;
	/// <summary>
	/// Unique tag of the centred item; empty means nothing has settled since the last deactivation,
	/// which OnGearMenuActivate and OnClassButtonClick test for.
	/// </summary>
	string 							currentGear = string.Empty;
	GameObject						pedastalObject;
	public Transform				gearPedastal;
	/// <summary>
	/// Set by OnGearMenuActivate and cleared in Update only once a populator exists for the current
	/// type, so the first-frame refresh repeats until then.
	/// </summary>
	bool 							isUpdatingChildrenAfterActivation;
	bool							isMenuActive;
	/// <summary>
	/// This flag and the next are set by the Queue*Update methods and consumed in the next Update,
	/// even while the menu is inactive.
	/// </summary>
	bool							isInfoPanelUpdate;
	bool							isPricePanelUpdate;
	public bool						IsMenuActive { get { return isMenuActive; } }
	GameObject						theClothesButton;
    public GameObject starLockPanel;
	FrontendStarRewardMediator starMediator;
	public ParticleSystem purchaseSuccessFX;
    [SerializeField]
	public UITweener   starUnlockTween;
    [SerializeField]
    public ParticleSystem starUnlockFX;

	/// <summary>
	/// The reference_* values are snapshots taken on each centre change for other components such
	/// as the FSM to read; a price of -1 means the item was not found.
	/// </summary>
	public int						currentGearDurability { get; set; }
	public int						currentGearDurabilityMax { get; set; }
	public int						currentGearShieldProtection { get; set; }
	public int						reference_GoldPrice { get; set; }
	public int						reference_CoinPrice { get; set; }
    public int reference_StarPrice { get; set; }
    public int reference_TattooPrice { get; set; }
	public bool reference_ShouldPlayStarAnimation { get; set; }
	public int reference_PlayerStars { get; set; }

	/// <summary>
	/// Set by the first SetUsingInfiniteRibbon call; until then Update does no ribbon polling.
	/// </summary>
	bool 							isInfiniteRibbon;
	/// <summary>
	/// Set by PromptItem and PromptVest so that Update centres whichPromptItem once the populator
	/// has content.
	/// </summary>
	bool							isPromptItem;
	string 							whichPromptItem;
	public PlayMakerFSM fsm;

	Tattoo 							tattooPanel;
	FrontendGearEquipButton 		equipButton;
    public UIPanel priceDialogue;
	FrontendGearInfoPanel 			infoPanel;

	/// <summary>
	/// Pairs a populator with its gear type; SetUsingInfiniteRibbon replaces an existing entry, so
	/// the list holds at most one entry per type.
	/// </summary>
	private class GearPopulator
	{
		public FrontendGearSelectionPopulator 	populator;
		public CustomisationPlayer.GearType		gearType;
	}
	private List<GearPopulator>		populators = new List<GearPopulator>();

	int								selectedTattooSlot;
	public DateTime timeEnteredTattoos { get; private set; }

	TattooPerkContainer				perkContainer;
	/// <summary>
	/// Setting the slot refreshes the perks for the current gear and stamps timeEnteredTattoos in
	/// UTC, but only once a perk container is registered; without one the value is just stored.
	/// </summary>
	public int SelectTattooSlot
	{ 
		get{ return selectedTattooSlot;}
		set{ selectedTattooSlot = value;
			if(perkContainer != null)
			{
				perkContainer.RefreshPerks(currentGear, selectedTattooSlot);
				timeEnteredTattoos = DateTime.UtcNow;
			}

		}
	}

	/// <summary>
	/// Becomes true in PromptItem and stays true until UnsuppressIGM is called.
	/// </summary>
	public bool DoesSuppressIGM()
	{
		return suppressIGM;
	}

	public void UnsuppressIGM()
	{
		suppressIGM = false;
	}

	private bool suppressIGM = false;

	/// <summary>
	/// Discounts are fractions, so 0.25 means a quarter off; GetMoneyPrice matches entries by both
	/// gear type and unique tag.
	/// </summary>
	private class Discount
	{
		public string gearName;
		public CustomisationPlayer.GearType gearType;
		public float goldDiscount;
		public float coinDiscount;
	}
	/// <summary>
	/// ApplyDiscount appends without checking for an existing entry, so lookups use the first
	/// match, while ClearDiscount removes every match.
	/// </summary>
	List<Discount> discounts = new List<Discount>();

	/// <summary>
	/// Returns null when no object named CustomisationCentral exists or it lacks this component.
	/// </summary>
	public static FrontendGearMediator GetFromCustomisationCentral()
	{
		string path = "CustomisationCentral";
		GameObject custCentral = GameObject.Find(path);
		if(custCentral)
		{
			FrontendGearMediator mediator = custCentral.GetComponent<FrontendGearMediator>();
			if(mediator == null)
			{
				return null;
			}
			return mediator;
		}
		return null;
	}

	/// <summary>
	/// The three collaborators are resolved here, so any call that reaches them before Start sees
	/// null fields.
	/// </summary>
	void Start()
	{
		playerInstanceState = CustomisationPlayer.GetPersistentInstance();
		customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		starMediator = FrontendStarRewardMediator.GetFromCustomisationCentral();
	}

	void Update()
	{
		// Ribbon polling runs only while the menu is active and at least one populator has been
		// registered.
		if(isMenuActive && isInfiniteRibbon)
		{
			if(isUpdatingChildrenAfterActivation)
			{
				DisplayPriceDialogueIfRequired();
				DisplayEquipbuttonIfRequired();
				DisplayInfoPanelIfRequired();
				if(theClothesButton)
				{
					theClothesButton.BroadcastMessage("OnClick");
				}
				// Retries every frame until the current type has a populator, then re-centres the
				// equipped item and forces the spring to finish, so the ribbon jumps into place
				// instead of tweening.
				FrontendGearSelectionPopulator thePopulator = GetCurrentPopulator();
				if(thePopulator != null)
				{
					OnClassButtonClick(currentGearType);
					thePopulator.ForceSpringPanelToFinish();
					isUpdatingChildrenAfterActivation = false;
				}
			}

			if(isInfiniteRibbon)
			{
				FrontendGearSelectionPopulator thePopulator = GetCurrentPopulator();
				// Only a settled populator's centred tag is used; an empty tag means nothing is
				// centred yet.
				if(thePopulator != null && thePopulator.IsSettled())
				{
					string checkme = thePopulator.GetCenteredElementTag();
					if(checkme != string.Empty)
					{
						UpdateCenterElement(checkme);
					}
				}
			}
			// A non-empty centred tag shows the ribbon is populated, so the prompted item is moved
			// to the centre once and the flag is dropped.
			if(isPromptItem)
			{
				FrontendGearSelectionPopulator thePopulator = GetCurrentPopulator();
				if(thePopulator != null)
				{
					string checkme = thePopulator.GetCenteredElementTag();
					if(checkme != string.Empty)
					{
						MoveToCenter(whichPromptItem);
						isPromptItem = false;
					}
				}
			}
		}
		if(isInfoPanelUpdate)
		{
			DisplayInfoPanelIfRequired();
			isInfoPanelUpdate = false;
		}
		if(isPricePanelUpdate)
		{
			DisplayPriceDialogueIfRequired();
			isPricePanelUpdate = false;
		}
	}

	/// <summary>
	/// Immediately pushes the current gear, which may still be empty, into the newly registered
	/// panel.
	/// </summary>
	public void RegisterTatooPanel(Tattoo newTattooPanel)
	{
		tattooPanel = newTattooPanel;
		tattooPanel.SetTattooItem(currentGear);
	}
	public void RegisterPerksContainer(TattooPerkContainer container)
	{
		perkContainer = container;
	}

	public void SetUsingInfiniteRibbon(FrontendGearSelectionPopulator whatPopulator, CustomisationPlayer.GearType whatGearType)
	{
		isInfiniteRibbon = true;
		foreach(GearPopulator gp in populators)
		{
			if(gp.gearType == whatGearType)
			{
				gp.populator = whatPopulator;
				return;
			}
		}
		GearPopulator newGP = new GearPopulator();
		newGP.gearType = whatGearType;
		newGP.populator = whatPopulator;
		populators.Add(newGP);
	}

	public CustomisationMgr GetCustomisationMgr()
	{
		return customisationMgr;
	}

	/// <summary>
	/// With no centred item, the equipped or default item of the current type is centred first; the
	/// panels are then refreshed from Update.
	/// </summary>
	public void OnGearMenuActivate()
	{
		if(currentGear == string.Empty)
		{
			OnClassButtonClick(currentGearType);
		}
		isUpdatingChildrenAfterActivation = true;
		isMenuActive = true;
	}
	/// <summary>
	/// Logs time on the last item, clears currentGear so the next activation re-centres, then
	/// rebuilds the frontend character from its equipped gear after browsing.
	/// </summary>
	public void OnGearMenuDeactivate()
	{
		isMenuActive = false;
		CustomisationMgr.GearItem gearItem;
		// Before any item has settled there is no current gear to time.
		if(customisationMgr.FindGearItem(currentGearType, currentGear, out gearItem))
		{
			TimeOnCurrentGearAnalytics(gearItem.swrveID);
		}

		DestroyPedastalObject();
		currentGear = string.Empty;

		playerInstanceState.ConfigCharacterEquippedGears(playerInstanceState.GetFrontendCharacterName());
		playerInstanceState.AssembleFrontendCharacter();
	}

	public void ClearDiscounts()
	{
		this.discounts.Clear();
	}

	/// <summary>
	/// Leaves currentGear unchanged; it changes only when Update later sees the ribbon settle on
	/// the target. The first non-empty equipped tag wins; if every equipped tag is empty, nothing
	/// is centred.
	/// </summary>
	public void OnClassButtonClick(CustomisationPlayer.GearType gearType)
	{
		if(currentGearType == gearType && currentGear != string.Empty)
		{	// avoid superfluous tween to center
			return;
		}

		currentGearType = gearType;
		// Despite the variable name, this holds the tags of the gear equipped for this type.
		string[] perks = playerInstanceState.GetEquippedGearTags(gearType);
		if(perks != null && perks.Length > 0)
		{
			foreach(string perkname in perks)
			{
				if(perkname != string.Empty)
				{
					MoveToCenter(perkname);
					break;
				}
			}
		}
		else
		{
			// Used only when the player has no equipped tags for this type at all.
			string def = customisationMgr.GetDefaultGearItemName(currentGearType);
			if(def != string.Empty)
			{
				MoveToCenter(def);
			}
		}
	}

	
	public void OnSelectorButtonClick(string gearTag)
	{
		MoveToCenter(gearTag);
	}

	/// <summary>
	/// Does nothing when no populator is registered for the current type.
	/// </summary>
	void MoveToCenter(string elementTag)
	{
		FrontendGearSelectionPopulator thePopulator = GetCurrentPopulator();
		if(thePopulator != null)
		{
			thePopulator.MoveElementToCenter(elementTag);
		}
	}
	/// <summary>
	/// Returns early while the ribbon is still moving, so the time on an item and the state change
	/// are counted only for settled items.
	/// </summary>
	void UpdateCenterElement(string elementTag)
	{
		FrontendGearSelectionPopulator thePopulator = GetCurrentPopulator();
		if(thePopulator != null && !thePopulator.IsSettled())
		{
			return;
		}

		if(currentGear != elementTag)
		{	// a change in state!
			if(currentGear != string.Empty)
			{
				CustomisationMgr.GearItem gearItem;
				customisationMgr.FindGearItem(currentGearType, currentGear, out gearItem);

				if(gearItem != null)
					TimeOnCurrentGearAnalytics(gearItem.swrveID);
			}
			// The timer, tag and ownership are set before the Display* calls because those read
			// currentGear and isGearOwned.
			currentGearSelectTime	  = Time.realtimeSinceStartup;
			currentGear 			  = elementTag;
			isGearOwned 			  = playerInstanceState.IsGearOwned(currentGear, currentGearType);

			
			DisplayPriceDialogueIfRequired();
			DisplayEquipbuttonIfRequired();
			DisplayInfoPanelIfRequired();
			UpdateShieldValues();
			UpdatePriceValues();

			// Computed after the equip button is refreshed; that button asks the player state
			// directly rather than reading this property.
			isGearEquipped 			  = playerInstanceState.IsGearEquipped(currentGear, currentGearType);

			if(currentGearType == CustomisationPlayer.GearType.Tattoos && tattooPanel != null)
			{
				tattooPanel.SetTattooItem(elementTag);
			}
			// Fired after the reference_* values are refreshed, so listeners on the FSM read the
			// new item's data.
			if(fsm != null)
			{
				fsm.Fsm.Event("TriggerItemDataRefresh");
			}
			
			playerInstanceState.UpdateFrontendCharacterDatabase(currentGear, currentGearType);
		}
	}

	/// <summary>
	/// Unowned items show durability 0; the maximum and the shield protection always come from the
	/// catalogue entry.
	/// </summary>
	void UpdateShieldValues()
	{
		CustomisationMgr.GearItem gearItem;
		customisationMgr.FindGearItem(currentGearType, currentGear, out gearItem);
		
		if(isGearOwned)	currentGearDurability 			= playerInstanceState.GetSpecificVestDurability(currentGear);
		else			currentGearDurability 			= 0;
		
		currentGearDurabilityMax		= gearItem.durability;
		currentGearShieldProtection		= gearItem.shieldProtection;
	}

	/// <summary>
	/// Star prices skip discounts. The tattoo bonus is 0 for any other gear type.
	/// </summary>
	void UpdatePriceValues()
	{
		reference_GoldPrice = GetMoneyPrice(false);
		reference_CoinPrice = GetMoneyPrice(true);
        reference_StarPrice = GetMoneyPrice(false, true);
        reference_TattooPrice = GetCurrentTattooBonus();

		// Reads reference_PlayerStars as set by the previous call, since the star total is
		// refreshed only on the next line.
		reference_ShouldPlayStarAnimation = ShouldDisplayStarAnimation(reference_StarPrice);

		reference_PlayerStars = LevelProgressionData.Instance.GetTotalStarCount();
	}

	/// <summary>
	/// Only stays of more than 2 seconds are submitted: 1.5 s sends nothing, while 3 s sends a
	/// 00:00:03 span. The campaign indices are reported 1-based.
	/// </summary>
	void TimeOnCurrentGearAnalytics(string swrveID)
	{
		float sliceTimeS = Time.realtimeSinceStartup - currentGearSelectTime;
		if(sliceTimeS > 2f)
		{
			TimeSpan slice = TimeSpan.FromSeconds(sliceTimeS);

			MenuItemAnalyticsEvent menuItemEvent = new MenuItemAnalyticsEvent(swrveID,
																	    	  new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID),
																	    	  new AnalyticsAttributes.TimeSpentInMenu(slice),
																	    	  new AnalyticsAttributes.PlayerLevel(playerInstanceState.GetCurrentLevel()),
																	    	  new AnalyticsAttributes.CampaignProgress(LevelManager.Instance.LatestCompletedLevel.DistrictIndex + 1,
																	     							 			   LevelManager.Instance.LatestCompletedLevel.TowerIndex + 1,
																	     									 		   LevelManager.Instance.LatestCompletedLevel.FloorIndex + 1) );


			AnalyticsSubmitter.Instance.Submit(menuItemEvent);
		}
	}

	public int GetCoinPrice()
	{
		return GetMoneyPrice(true, false);
	}
	public int GetGoldPrice()
	{
		return GetMoneyPrice(false, false);
	}

    public int GetStarPrice()
    {
        return GetMoneyPrice(false, true);
    }

    /// <summary>
    /// Star prices return as they are. A non-negative coin or gold price loses its discount rounded
    /// up but never drops below 1: a price of 150 with 0.25 off loses ceil(37.5) = 38 and becomes
    /// 112, and 10 with 1.0 off becomes 1. An unknown item logs and returns -1.
    /// </summary>
    public int GetMoneyPrice(bool isCoins, bool isStars = false)
	{
		CustomisationMgr.GearItem gearItem;
		if(customisationMgr.FindGearItem(currentGearType, currentGear, out gearItem))
		{
            if (isStars)
                return gearItem.starPrice;

			int originalCash = isCoins ? gearItem.coinPrice : gearItem.goldPrice;
			if(originalCash >= 0)
			{
				foreach(Discount discount in discounts)
				{
					if(discount.gearType == currentGearType && discount.gearName == currentGear)
					{
						int discountVal = Mathf.CeilToInt(originalCash * (isCoins ? discount.coinDiscount : discount.goldDiscount));
						return Mathf.Max(1, originalCash - discountVal);
					}
				}
			}
			return originalCash;
		}
		Debug.Log("Trying to find item: " + currentGearType + " gear: " + currentGear);
		return -1;
	}

    /// <summary>
    /// The charged amount includes any discount, and AttemptPurchase decides affordability. Returns
    /// false if the item is unknown or the purchase is refused; only a success delivers, animates
    /// and reports.
    /// </summary>
    public bool RequestPurchase(bool isCoins, bool isStars = false)
    {
		CustomisationMgr.GearItem gearItem;
		if(customisationMgr.FindGearItem(currentGearType, currentGear, out gearItem))
		{
            int cash = GetMoneyPrice(isCoins, isStars);

			if(playerInstanceState.AttemptPurchase(cash, isCoins, isStars))
			{
				PlayPurchaseEffect();

				DeliverGear(currentGear,
				            gearItem.partTag,
				            gearItem.purchaseXPBonus,
				            gearItem.durability,
				            gearItem.shieldProtection,
							gearItem.maxSlots,
							gearItem.defaultPerks,
							currentGearType);

				NotifyEventDistributor(currentGearType);
				AnimateGearEquip(gearItem.equipAnimName);
				UpdateShieldValues();
				isGearEquipped = playerInstanceState.IsGearEquipped(currentGear, currentGearType);

				if (fsm != null)
				{
					fsm.Fsm.Event("TriggerGearPurchase");
				}

				//analytics
				AnalyticsSubmitter.PurchaseStatType analyticsPurchaseType = AnalyticsSubmitter.PurchaseStatType.Vest_Any;
				// Types not listed here keep the Vest_Any default.
				switch (currentGearType)
				{
				case CustomisationPlayer.GearType.Accessories:
					analyticsPurchaseType = AnalyticsSubmitter.PurchaseStatType.Accessory_Any;
					break;
				case CustomisationPlayer.GearType.Clothing:
					analyticsPurchaseType = AnalyticsSubmitter.PurchaseStatType.Vest_Any;
					break;
				case CustomisationPlayer.GearType.Tattoos:
					analyticsPurchaseType = AnalyticsSubmitter.PurchaseStatType.Tattoo_Any;
					break;
				}

				// Only isCoins is passed here, so a star purchase is reported the same way as a
				// gold one.
				AnalyticsSubmitter.Instance.SubmitAnyPurchase(analyticsPurchaseType, gearItem.swrveID, 1, isCoins, cash, AnalyticsAttributes.PurchaseOriginType.OriginType.Shop);

				// The Open Graph buy is posted only for a logged-in user and a gear type that maps
				// to a valid shop item type.
				if(FacebookProxy.Instance.IsLoggedIn)
				{
					OpenGraphShopItemType shopItemType = currentGearType.ToOpenGraphShopItemType();
					if (shopItemType != OpenGraphShopItemType.Invalid)
					{
						OpenGraphShopItem shopItem = new OpenGraphShopItem(gearItem.swrveID, shopItemType);
						shopItem.Buy();
					}
				}

				return true;
			}
			else
			{
				return false;
			}
			
		}
		return false;
    }

	public CustomisationPlayer.GearType GetCurrentGearType()
	{
		return currentGearType;
	}
	public string GetCurrentGearID()
	{
		return currentGear;
	}

	/// <summary>
	/// isGearEquipped and the panels are refreshed even when the item is unknown or equipping
	/// fails.
	/// </summary>
	public void OnEquipCurrent()
	{
		CustomisationMgr.GearItem gearItem;
		if(customisationMgr.FindGearItem(currentGearType, currentGear, out gearItem))
		{
			if(playerInstanceState.EquipGear(currentGear, currentGearType, gearItem.partTag))
			{
				AnimateGearEquip(gearItem.equipAnimName);
			}
		}
		isGearEquipped = playerInstanceState.IsGearEquipped(currentGear, currentGearType);
		DisplayEquipbuttonIfRequired();
		DisplayInfoPanelIfRequired();
	}

	/// <summary>
	/// Blends the equip clip on animation layer 1 to full weight over 0.2 s; the character is
	/// looked up by name on each call.
	/// </summary>
	public void AnimateGearEquip(string equipAnim)
		{
			GameObject frontendPlayerChar = GameObject.Find(playerInstanceState.GetFrontendCharacterName());
			if(frontendPlayerChar != null)
			{
				frontendPlayerChar.animation[equipAnim].layer = 1;
				frontendPlayerChar.animation.Blend(equipAnim, 1.0f, 0.2f);
			}
		}

	public bool IsGearEquipped(string uniqueTag)
	{
		return playerInstanceState.IsGearEquipped(uniqueTag, currentGearType);
	}

	public string GetCurrentDisplayName()
	{
		CustomisationMgr.GearItem gearItem;
		if(customisationMgr.FindGearItem(currentGearType, currentGear, out gearItem))
		{
			return gearItem.name;
		}
		return string.Empty;
	}

	public string GetCurrentDescription()
	{
		CustomisationMgr.GearItem gearItem;
		if(customisationMgr.FindGearItem(currentGearType, currentGear, out gearItem))
		{
			return gearItem.description;
		}
		return string.Empty;
	}

	/// <summary>
	/// For example, defence 3 with a maximum of 5 gives (3-1)/(5-1) = 0.5, and defence 1 gives 0.
	/// </summary>
	public float GetCurrentGearStatRatio(GearStatEnum whichStat)
	{
		CustomisationMgr.GearItem gearItem;
		if(customisationMgr.FindGearItem(currentGearType, currentGear, out gearItem))
		{
			if(whichStat == GearStatEnum.Armour)
			{
				float defence = gearItem.defence - 1f;	// 1 is lowest bar position slider (none)
				float max     = customisationMgr.GetMaxGearDefence() - 1f;
				return defence / max;
			}
		}
		return 0f;
	}

	public int GetCurrentTattooBonus()
	{
		if(currentGearType == CustomisationPlayer.GearType.Tattoos)
		{
			return customisationMgr.GetTattooMoneyBonus(currentGear);
		}
		return 0;
	}

	public bool IsGearOwned(string uniqueTag)
	{
		return playerInstanceState.IsGearOwned(uniqueTag, currentGearType);
	}

	/// <summary>
	/// False unless a tattoo panel is registered and reports the tattoo as owned.
	/// </summary>
	public bool IsPerkEquippedOnCurrentTattoo(string perkTag)
	{
		if(tattooPanel != null && tattooPanel.IsOwned)
		{
			return tattooPanel.HasPerkEquipped(perkTag);
		}
		return false;
	}

	/// <summary>
	/// Matches on the tag only, ignoring gear type, and truncates to whole percents, so 0.255
	/// becomes 25.
	/// </summary>
	public bool IsDiscounted(string uniqueTag, out int coinsDiscount, out int goldDiscount)
	{
		coinsDiscount = 0; goldDiscount = 0;
		foreach(Discount discount in discounts)
		{
			if(discount.gearName == uniqueTag)
			{
				coinsDiscount = (int)(discount.coinDiscount * 100f);
				goldDiscount = (int)(discount.goldDiscount * 100f);
				return true;
			}
		}
		return false;
	}

	public void RegisterEquipButton(FrontendGearEquipButton inEquipButton)
	{
		equipButton = inEquipButton;
	}

	/// <summary>
	/// The equip button shows only for items that are owned but not yet equipped.
	/// </summary>
	void DisplayEquipbuttonIfRequired()
	{
		if(equipButton != null)
		{
			bool displayEquipButton = IsGearOwned(currentGear) && !IsGearEquipped(currentGear);
			NGUITools.SetActive(equipButton.gameObject, displayEquipButton);
		}
	}

    public void Register(FrontendGearInfoPanel inInfoPanel)
    {
        infoPanel = inInfoPanel;
    }

	/// <summary>
	/// These only set flags; the actual refresh waits for the next Update.
	/// </summary>
	public void QueuePricePanelUpdate()
	{
		isPricePanelUpdate = true;
	}
	public void QueueInfoPanelUpdate()
	{
		isInfoPanelUpdate = true;
	}

	void DisplayInfoPanelIfRequired()
	{
		if(infoPanel != null)
		{
			// The panel is hidden only for tattoos with no money bonus. Otherwise the sub-panels
			// belonging to the other two types are switched off.
			bool infoPanelVisible = !(currentGearType == CustomisationPlayer.GearType.Tattoos && customisationMgr.GetTattooMoneyBonus(currentGear) == 0);
			NGUITools.SetActive(infoPanel.gameObject, infoPanelVisible);
			if(infoPanelVisible)
			{
				if(currentGearType == CustomisationPlayer.GearType.Tattoos)
				{
					NGUITools.SetActive(infoPanel.GetClothingSubPanel(), false);
					NGUITools.SetActive(infoPanel.GetAccessorySubPanel(), false);
				}
				else if(currentGearType == CustomisationPlayer.GearType.Clothing)
				{
					NGUITools.SetActive(infoPanel.GetTattooSubPanel(), false);
					NGUITools.SetActive(infoPanel.GetAccessorySubPanel(), false);
				}
				else if(currentGearType == CustomisationPlayer.GearType.Accessories)
				{
					NGUITools.SetActive(infoPanel.GetClothingSubPanel(), false);
					NGUITools.SetActive(infoPanel.GetTattooSubPanel(), false);
				}
			}

		}
	}

	/// <summary>
	/// Makes the delivered item the current one before delivering, so the later refreshes reflect
	/// it; the ribbon itself is not moved.
	/// </summary>
	public void DeliverValuePackItem(string gearTag, string bodySlot, float purchaseXPBonus, int durability, int shieldProtection, int slots, CustomisationPlayer.GearType gearType, string[] defaultPerks)
	{
		currentGearType = gearType;
		currentGear   = gearTag;
		CustomisationMgr.GearItem gearItem;
		if (customisationMgr.FindGearItem(currentGearType, currentGear, out gearItem))
		{
			DeliverGear(gearTag, bodySlot, purchaseXPBonus, durability, shieldProtection, slots, defaultPerks, gearType);
			NotifyEventDistributor(currentGearType);
            AnimateGearEquip(gearItem.equipAnimName);
            UpdateShieldValues();
            isGearEquipped = playerInstanceState.IsGearEquipped(currentGear, currentGearType);
		}
	}

	/// <summary>
	/// The item is accepted and its discount cleared as gearType; the shown item stays current.
	/// </summary>
	void DeliverGear(string gearTag, 
	                 string bodySlot,
	                 float purchaseXPBonus,
	                 int durability,
	                 int shieldProtection,
					 int slots,
	                 string[] defaultPerks,
	                 CustomisationPlayer.GearType gearType)
	{
		// Tattoos are accepted with slots and default perks, and other gear with durability and
		// protection. The XP bonus applies only when acceptance succeeds.
		if(gearType == CustomisationPlayer.GearType.Tattoos)
		{
			isGearOwned = playerInstanceState.AcceptBoughtTattoo(bodySlot, gearTag, slots, defaultPerks);
			if (tattooPanel != null)
			{
				tattooPanel.SetTattooItem(currentGear);
			}
		}
		else
		{
			isGearOwned = playerInstanceState.AcceptBoughtGear(gearTag, gearType, bodySlot, durability, shieldProtection);
		}

		if(isGearOwned)
		{
			playerInstanceState.ApplyXPPurchaseBonus(purchaseXPBonus);
		}

		ClearDiscount(gearTag, gearType);
		// The pedestal's padlock child is hidden once the item is owned.
		Transform	childPadLock = gearPedastal.FindChild("PADLOCK");
		if(childPadLock != null)
			NGUITools.SetActive(childPadLock.gameObject, !isGearOwned);
		DisplayPriceDialogueIfRequired();
		DisplayEquipbuttonIfRequired();
		DisplayInfoPanelIfRequired();
	}

	/// <summary>
	/// Also hides the padlock, but only when a pedestal object exists.
	/// </summary>
	void DestroyPedastalObject()
	{
		if(pedastalObject != null)
		{
			NGUITools.Destroy(pedastalObject);

			Transform	childPadLock = gearPedastal.FindChild("PADLOCK");
			if(childPadLock != null)
				NGUITools.SetActive(childPadLock.gameObject, false);
		}
	}

	bool IsComingSoon()
	{
		CustomisationMgr.GearItem gearItem;
		if(customisationMgr.FindGearItem(currentGearType, currentGear, out gearItem))
		{
			return gearItem.comingSoon;
		}
		return false;
	}

    /// <summary>
    /// The price shows only for unowned items that are not coming soon. The DISCOUNTED badge
    /// prefers the coin percent and falls back to gold when that is zero, so coin 0 and gold 20
    /// shows "20%\n OFF!".
    /// </summary>
    void DisplayPriceDialogueIfRequired()
    {
        bool comingSoon = IsComingSoon();

        bool drawPrice  = !isGearOwned && !comingSoon;
        NGUITools.SetActive(priceDialogue.gameObject, drawPrice);

        Transform discountedPanel = priceDialogue.transform.FindChild("DISCOUNTED");

        if (discountedPanel != null)
        {
            int coinsDiscount, goldDiscount;
            if (IsDiscounted(currentGear, out coinsDiscount, out goldDiscount))
            {
                NGUITools.SetActive(discountedPanel.gameObject, true);
                Transform label = discountedPanel.Find("Label");
                int discount = (coinsDiscount != 0 ? coinsDiscount : goldDiscount);
                if (label != null)
                {
                    UILabel labelText = label.gameObject.GetComponent<UILabel>();
                    labelText.text = discount + "%\n OFF!";
                    labelText.MarkAsChanged();
                }
            }
            else
            {
                NGUITools.SetActive(discountedPanel.gameObject, false);
            }
        }
    }

	/// <summary>
	/// Returns true once per new star threshold and records it. With 10 last animated, 30 stars and
	/// a price of 20, it returns true and stores 20; a repeat call with 20 returns false.
	/// </summary>
	bool ShouldDisplayStarAnimation(int starPrice)
	{
		if(starMediator == null)
		{
			return false;
		}

		if(starPrice <= reference_PlayerStars && starPrice > starMediator.LastStarTotalAnimated)
		{
			starMediator.SetLastStarTotal(starPrice);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns null when no populator is registered for the current type.
	/// </summary>
	FrontendGearSelectionPopulator GetCurrentPopulator()
	{
		foreach(GearPopulator gp in populators)
		{
			if(gp.gearType == currentGearType)
			{
				return gp.populator;
			}
		}
		return null;
	}

	void PlayPurchaseEffect()
	{
		FrontendUtils.PlayParticleEffect(purchaseSuccessFX);
	}

    /// <summary>
    /// Activates the tween object if needed, then resets it and plays it forward from the start.
    /// </summary>
    void PlayStarAnimation()
    {
        if (starUnlockFX != null)
        {
            FrontendUtils.PlayParticleEffect(starUnlockFX);
        }

        if (starUnlockTween != null)
        {
			if(!starUnlockTween.gameObject.activeSelf)
			{
				NGUITools.SetActiveSelf(starUnlockTween.gameObject, true);
			}
            starUnlockTween.Reset();
            starUnlockTween.Play(true);
        }
    }

	/// <summary>
	/// Accessory purchases raise no gameplay event.
	/// </summary>
	void NotifyEventDistributor(CustomisationPlayer.GearType type)
	{
		if(type == CustomisationPlayer.GearType.Clothing)
		{
			SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Purchase, GameplayEvent.PurchasedThing.Clothing));
		}
		else if(type == CustomisationPlayer.GearType.Tattoos)
		{
			SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Purchase, GameplayEvent.PurchasedThing.Tattoo));
		}
	}

	/// <summary>
	/// Removes every matching entry, including duplicates added by ApplyDiscount.
	/// </summary>
	void ClearDiscount(string gearName, CustomisationPlayer.GearType gearType)
	{
		discounts.RemoveAll(x => x.gearType == gearType && x.gearName == gearName);
	}

	public bool HasDiscounts()
	{
		return discounts.Count > 0;
	}

	/// <summary>
	/// On failure the out type is forced to Clothing, so callers always receive a defined value.
	/// </summary>
	bool DoItemReferenceLookUp(out CustomisationMgr.GearItem gearItem, out CustomisationPlayer.GearType gearType, string itemReference)
	{
		customisationMgr.FindGearItemAndType(itemReference, out gearType, out gearItem);
		if(gearItem == null)
		{
			gearType = CustomisationPlayer.GearType.Clothing;
			return false;
		}
		return true;
	}

	/// <summary>
	/// Unknown references are ignored. The entry is stored under the resolved unique tag, which can
	/// differ from the reference passed in.
	/// </summary>
	public void ApplyDiscount(string itemReference, float goldDiscount, float coinDiscount)
	{
		CustomisationPlayer.GearType gearType;
		CustomisationMgr.GearItem gearItem;
		if(DoItemReferenceLookUp(out gearItem, out gearType, itemReference))
		{
			string uniqueTag = gearItem.uniqueTag;
			Discount discount = new Discount();
			discount.gearName  		= uniqueTag;
			discount.gearType		= gearType;
			discount.coinDiscount 	= coinDiscount;
			discount.goldDiscount 	= goldDiscount;
			discounts.Add(discount);
		}
	}

	/// <summary>
	/// Valid only for a known item that the player does not yet own.
	/// </summary>
	public bool IsDiscountValid(string itemReference)
	{
		CustomisationPlayer.GearType gearType;
		CustomisationMgr.GearItem gearItem;
		if(DoItemReferenceLookUp(out gearItem, out gearType, itemReference))
		{
			return !playerInstanceState.IsGearOwned(gearItem.uniqueTag, gearType);
		}
		return false;
	}

	/// <summary>
	/// Delivers without charging any currency and with an XP bonus of 0; any discount on the item
	/// is cleared as well.
	/// </summary>
	public void GiftItem(string itemReference)
	{
		CustomisationPlayer.GearType gearType;
		CustomisationMgr.GearItem gearItem;
		if(DoItemReferenceLookUp(out gearItem, out gearType, itemReference))
		{
			string uniqueTag = gearItem.uniqueTag;
			CustomisationMgr.GearItem refGear;
			if(customisationMgr.FindGearItem(gearType, uniqueTag, out refGear))
			{
				DeliverGear(uniqueTag,
					 		refGear.partTag,
							0f, 
							refGear.durability,
							refGear.shieldProtection,
							refGear.maxSlots,
							refGear.defaultPerks,
							gearType);
			}
		}
	}

	/// <summary>
	/// suppressIGM is set even if the lookup fails. A known item opens its section through that
	/// section's jump button, and Update then centres it; an unknown one opens the gear section.
	/// </summary>
	public void PromptItem(string itemReference)
	{
		suppressIGM = true;
		CustomisationPlayer.GearType gearType;
		CustomisationMgr.GearItem gearItem;
		if(DoItemReferenceLookUp(out gearItem, out gearType, itemReference))
		{
			currentGearType = gearType;
			GameObject button = null;
			if(gearType == CustomisationPlayer.GearType.Clothing)
			{
				button = GameObject.Find("Button_JumpToClothing");
			}
			else if(gearType == CustomisationPlayer.GearType.Tattoos)
			{
				button = GameObject.Find("Button_JumpToTattoos");
			}
			else
			{
				button = GameObject.Find("Button_JumpToGear");
			}

			if(button != null)
			{
				button.SendMessage("OnClick");
			}
			
			isPromptItem = true;
			whichPromptItem = gearItem.uniqueTag;
		}
		else
		{
			GameObject button 	= GameObject.Find("Button_JumpToGear");
			button.SendMessage("OnClick");
		}

	}

	/// <summary>
	/// Always uses the clothing jump button, whatever type is resolved; an instant transition sends
	/// the button's FSM event instead of a click.
	/// </summary>
	public void PromptVest(string itemReference, bool instantTransition)
	{
		CustomisationPlayer.GearType gearType;
		CustomisationMgr.GearItem gearItem;
		if(DoItemReferenceLookUp(out gearItem, out gearType, itemReference))
		{
			currentGearType = gearType;
			GameObject button = GameObject.Find("Button_JumpToClothing");

			if(!instantTransition)
			{
				button.SendMessage("OnClick");
			}
			else
			{
				PlayMakerFSM fsm = button.GetComponent<PlayMakerFSM >();
				fsm.Fsm.Event("InstantTransition");
			}
			
			isPromptItem = true;
			whichPromptItem = gearItem.uniqueTag;
		}
	}
	
}
