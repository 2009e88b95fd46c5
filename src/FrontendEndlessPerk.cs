/*
 * Backs one endless-mode perk entry in the frontend shop. It holds the chosen consumable group and
 * the next level to buy, and exposes price, discount, lock and refill state for the UI through
 * properties. PerkIndex or SetOneShotAmmo must run first to pick the group; until then every
 * property returns an empty, zero or false default. Those setters also register this perk with its
 * purchase button, which calls back into Price, IsLocked, IsStarLocked and DoPurchase. Prices use
 * the consumable at activePerkLevel, while the modifier, lock and star properties use
 * DisplayPerkIndex.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FrontendEndlessPerk : MonoBehaviour
{
	private CustomisationMapData mData;

	private CustomisationPlayer player;

	public FrontendEndlessPerkPurchaseButton purchaseButton;

	public CustomisationMgr.ConsumableGroup perkGroup
	{
		get;
		private set;
	}

	/// <summary>
	/// Index of the next level to buy within perkGroup.consumables. SetPerkIndex sets it to one
	/// past the first owned level it finds, and DoPurchase advances it for non-ammo perks.
	/// </summary>
	public int activePerkLevel
	{
		get;
		private set;
	}

	/// <summary>
	/// Refill perks read live player state: ammo counts as maxed when the clip is full, health asks
	/// CombatHealth, and shield asks the strike receiver's vest check. Without a local player or
	/// the component, each reports false. Every other effect counts as maxed once activePerkLevel
	/// is at least 1.
	/// </summary>
	public bool IsPerkLevelMaxed
	{
		get
		{
			if (this.perkGroup == null)
			{
				return false;
			}
			CustomisationMgr.ConsumedEffect effect = this.perkGroup.effect;
			if (effect == CustomisationMgr.ConsumedEffect.Ammo)
			{
				return this.IsAmmoMaxed();
			}
			if (effect == CustomisationMgr.ConsumedEffect.Health)
			{
				PlayerController localPlayer = PlayerController.LocalPlayer;
				if (localPlayer != null)
				{
					CombatHealth combatHealth = localPlayer.GetComponent<CombatHealth>();
					if (combatHealth != null)
					{
						return combatHealth.HealthMaxed;
					}
				}
				return false;
			}
			if (effect != CustomisationMgr.ConsumedEffect.Modifier_Shield)
			{
				return this.activePerkLevel >= 1;
			}
			PlayerController localPlayerController = PlayerController.LocalPlayer;
			if (localPlayerController != null)
			{
				PlayerStrikeReceiver strikeReceiver = localPlayerController.GetComponent<PlayerStrikeReceiver>();
				if (strikeReceiver != null)
				{
					return strikeReceiver.IsVestFullOrNotPresent;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Only ammo has a condition, which is an equipped weapon. Any other set group can be bought.
	/// </summary>
	public bool IsPurchasable
	{
		get
		{
			if (this.perkGroup == null)
			{
				return false;
			}
			if (this.perkGroup.effect != CustomisationMgr.ConsumedEffect.Ammo)
			{
				return true;
			}
			return this.HasWeapon() && this.IsAvailable();
		}
	}

	public int PerkIndex
	{
		set
		{
			this.SetPerkIndex(value);
		}
	}

	public bool IsSingleLevel
	{
		get
		{
			return !(this.perkGroup == null);
		}
	}

	public int NumLevels
	{
		get
		{
			if (this.perkGroup == null)
			{
				return 0;
			}
			return this.perkGroup.consumables.Count;
		}
	}

	public string Icon
	{
		get
		{
			if (this.perkGroup == null)
			{
				return string.Empty;
			}
			// An out-of-range level falls back to the last consumable. For example,
			// activePerkLevel 3 in a 3-level group reads index 2, so a fully bought perk still
			// shows its top level. The same clamp is repeated in each per-level getter and assumes
			// the group has at least one consumable.
			int index = this.activePerkLevel;
			if (this.activePerkLevel < 0 || this.activePerkLevel >= this.perkGroup.consumables.Count)
			{
				index = this.perkGroup.consumables.Count - 1;
			}
			return this.perkGroup.consumables[index].hudIconName;
		}
	}

	public string Text
	{
		get
		{
			if (this.perkGroup == null)
			{
				return string.Empty;
			}
			int index = this.activePerkLevel;
			if (this.activePerkLevel < 0 || this.activePerkLevel >= this.perkGroup.consumables.Count)
			{
				index = this.perkGroup.consumables.Count - 1;
			}
			return this.perkGroup.consumables[index].localisationKey;
		}
	}

	public string PriceString
	{
		get
		{
			if (this.perkGroup == null)
			{
				return string.Empty;
			}
			int index = this.activePerkLevel;
			if (this.activePerkLevel < 0 || this.activePerkLevel >= this.perkGroup.consumables.Count)
			{
				index = this.perkGroup.consumables.Count - 1;
			}
			return this.GetPriceString(index);
		}
	}

	public string OriginalPriceString
	{
		get
		{
			if (this.perkGroup == null)
			{
				return string.Empty;
			}
			int index = this.activePerkLevel;
			if (this.activePerkLevel < 0 || this.activePerkLevel >= this.perkGroup.consumables.Count)
			{
				index = this.perkGroup.consumables.Count - 1;
			}
			return this.GetOriginalPriceString(index);
		}
	}

	public int Price
	{
		get
		{
			if (this.perkGroup == null)
			{
				return 0;
			}
			int index = this.activePerkLevel;
			if (this.activePerkLevel < 0 || this.activePerkLevel >= this.perkGroup.consumables.Count)
			{
				index = this.perkGroup.consumables.Count - 1;
			}
			return this.GetPrice(index);
		}
	}

	public int OriginalPrice
	{
		get
		{
			if (this.perkGroup == null)
			{
				return 0;
			}
			int index = this.activePerkLevel;
			if (this.activePerkLevel < 0 || this.activePerkLevel >= this.perkGroup.consumables.Count)
			{
				index = this.perkGroup.consumables.Count - 1;
			}
			return this.GetOriginalPrice(index);
		}
	}

	public int Discount
	{
		get
		{
			if (this.perkGroup == null)
			{
				return 0;
			}
			int index = this.activePerkLevel;
			if (this.activePerkLevel < 0 || this.activePerkLevel >= this.perkGroup.consumables.Count)
			{
				index = this.perkGroup.consumables.Count - 1;
			}
			return this.GetPercentageDiscount(index);
		}
	}

	public bool IsDiscounted
	{
		get
		{
			if (this.perkGroup == null)
			{
				return false;
			}
			int index = this.activePerkLevel;
			if (this.activePerkLevel < 0 || this.activePerkLevel >= this.perkGroup.consumables.Count)
			{
				index = this.perkGroup.consumables.Count - 1;
			}
			return this.HasDiscount(index);
		}
	}

	public bool IsCoins
	{
		get
		{
			if (this.perkGroup == null)
			{
				return false;
			}
			int index = this.activePerkLevel;
			if (this.activePerkLevel < 0 || this.activePerkLevel >= this.perkGroup.consumables.Count)
			{
				index = this.perkGroup.consumables.Count - 1;
			}
			return this.GetIsCoins(index);
		}
	}

	/// <summary>
	/// Level index chosen for display, kept apart from activePerkLevel. Modifier, Locked,
	/// StarLocked, StarPrice, the star animation and NumWavesAvailable read this one, with the same
	/// fallback to the last consumable.
	/// </summary>
	public int DisplayPerkIndex
	{
		get;
		set;
	}

	public float Modifier
	{
		get
		{
			if (this.perkGroup == null)
			{
				return 0f;
			}
			int index = this.DisplayPerkIndex;
			if (this.DisplayPerkIndex < 0 || this.DisplayPerkIndex >= this.perkGroup.consumables.Count)
			{
				index = this.perkGroup.consumables.Count - 1;
			}
			return this.GetModifier(index);
		}
	}

	public bool Locked
	{
		get
		{
			if (this.perkGroup == null)
			{
				return false;
			}
			int index = this.DisplayPerkIndex;
			if (this.DisplayPerkIndex < 0 || this.DisplayPerkIndex >= this.perkGroup.consumables.Count)
			{
				index = this.perkGroup.consumables.Count - 1;
			}
			return this.IsLocked(index);
		}
	}

	public bool Available
	{
		get
		{
			return !(this.perkGroup == null) && this.IsAvailable();
		}
	}

	public bool StarLocked
	{
		get
		{
			if (this.perkGroup == null)
			{
				return false;
			}
			int index = this.DisplayPerkIndex;
			if (this.DisplayPerkIndex < 0 || this.DisplayPerkIndex >= this.perkGroup.consumables.Count)
			{
				index = this.perkGroup.consumables.Count - 1;
			}
			return this.IsStarLocked(index);
		}
	}

	public int StarPrice
	{
		get
		{
			if (this.perkGroup == null)
			{
				return 0;
			}
			int index = this.DisplayPerkIndex;
			if (this.DisplayPerkIndex < 0 || this.DisplayPerkIndex >= this.perkGroup.consumables.Count)
			{
				index = this.perkGroup.consumables.Count - 1;
			}
			return this.GetStarPrice(index);
		}
	}

	public bool ShouldPlayStarAnimation
	{
		get
		{
			if (this.perkGroup == null)
			{
				return false;
			}
			int index = this.DisplayPerkIndex;
			if (this.DisplayPerkIndex < 0 || this.DisplayPerkIndex >= this.perkGroup.consumables.Count)
			{
				index = this.perkGroup.consumables.Count - 1;
			}
			return this.CanPlayStarAnimation(index);
		}
		// The assigned value is not read; any assignment marks the displayed level's star
		// animation as played.
		set
		{
			if (this.perkGroup == null)
			{
				return;
			}
			int index = this.DisplayPerkIndex;
			if (this.DisplayPerkIndex < 0 || this.DisplayPerkIndex >= this.perkGroup.consumables.Count)
			{
				index = this.perkGroup.consumables.Count - 1;
			}
			this.SetPlayedStarAnimation(index);
		}
	}

	public int NumWavesAvailable
	{
		get
		{
			if (this.perkGroup == null)
			{
				return 0;
			}
			int index = this.DisplayPerkIndex;
			if (this.DisplayPerkIndex < 0 || this.DisplayPerkIndex >= this.perkGroup.consumables.Count)
			{
				index = this.perkGroup.consumables.Count - 1;
			}
			return this.perkGroup.consumables[index].lifetimeWaves;
		}
	}

	public bool IsTriggered
	{
		get
		{
			return !(this.perkGroup == null) && this.perkGroup.effect == CustomisationMgr.ConsumedEffect.Multiplier_Defense_Triggered;
		}
	}

	/// <summary>
	/// These three refill effects are the same ones that IsPerkLevelMaxed checks against live
	/// player state rather than activePerkLevel.
	/// </summary>
	public bool IsRefill
	{
		get
		{
			return !(this.perkGroup == null) && (this.perkGroup.effect == CustomisationMgr.ConsumedEffect.Ammo || this.perkGroup.effect == CustomisationMgr.ConsumedEffect.Health || this.perkGroup.effect == CustomisationMgr.ConsumedEffect.Modifier_Shield);
		}
	}

	private void Start()
	{
		this.mData = CustomisationMapData.GetPersistentInstance();
		this.player = CustomisationPlayer.GetPersistentInstance();
	}

	/// <summary>
	/// Selects the one-shot ammo group at level 0 instead of an endless perk. The persistent
	/// instances are fetched here as well as in Start, so prices resolve even when this runs before
	/// Start.
	/// </summary>
	public void SetOneShotAmmo()
	{
		this.mData = CustomisationMapData.GetPersistentInstance();
		this.player = CustomisationPlayer.GetPersistentInstance();
		this.perkGroup = this.mData.GetOneShotAmmoPerk();
		this.activePerkLevel = 0;
		if (this.purchaseButton != null)
		{
			this.purchaseButton.RegisterParentPerk(this);
		}
		this.UpdateButton();
	}

	/// <summary>
	/// An out-of-range index is ignored and leaves the previous group in place.
	/// </summary>
	private void SetPerkIndex(int perkGroupIndex)
	{
		this.mData = CustomisationMapData.GetPersistentInstance();
		this.player = CustomisationPlayer.GetPersistentInstance();
		List<CustomisationMgr.ConsumableGroup> allEndlessPerks = this.mData.GetAllEndlessPerks();
		if (perkGroupIndex < 0 || perkGroupIndex >= allEndlessPerks.Count)
		{
			return;
		}
		this.perkGroup = allEndlessPerks[perkGroupIndex];
		this.activePerkLevel = 0;
		// The scan stops at the first consumable the player already holds as a temporary upgrade
		// and sets the level one past it. For example, owning index 1 of three gives 2, and owning
		// none leaves 0.
		for (int i = 0; i < this.perkGroup.consumables.Count; i++)
		{
			if (this.player.HasTemporaryUpgrade(this.perkGroup.effect, this.perkGroup.consumables[i]))
			{
				this.activePerkLevel = i + 1;
				break;
			}
		}
		if (this.purchaseButton != null)
		{
			this.purchaseButton.RegisterParentPerk(this);
		}
		// This must run after the group and level change, so the button's currency flag comes from
		// the new level's price.
		this.UpdateButton();
	}

	/// <summary>
	/// Builds the discounted price label for one level. Endless-start perks skip discounts and show
	/// the original price, and a level the player has already found shows the localized Free text.
	/// </summary>
	private string GetPriceString(int levelToGet)
	{
		if (this.perkGroup.effect == CustomisationMgr.ConsumedEffect.Modifier_Endless_Start)
		{
			return this.GetOriginalPriceString(levelToGet);
		}
		FrontendPerkDiscountContainer perkDiscountContainer = this.player.GetPerkDiscountContainer();
		CustomisationMgr.ConsumableType consumableType = this.perkGroup.consumables[levelToGet];
		// A coinPrice of -1 means the level has no coin price, so it is charged in gold below.
		bool hasCoinPrice = consumableType.coinPrice != -1;
		float discountModifier = perkDiscountContainer.GetDiscountModifier(consumableType);
		int price = 0;
		int discount = 0;
		if (this.player.HasFoundUpgrade(consumableType))
		{
			return Localization.instance.Get("Free");
		}
		if (this.perkGroup.effect == CustomisationMgr.ConsumedEffect.Ammo)
		{
			// The ammo price depends on the equipped weapon's tag and level, not on the
			// consumable's own prices.
			string equippedWeaponTag = this.player.GetEquippedWeaponTag();
			int equippedWeaponLevel = this.player.GetEquippedWeaponLevel();
			int equippedWeaponAmmo = this.player.GetEquippedWeaponAmmo();
			int maxClip = this.player.GetEquippedWeaponStats().maxClip;
			price = this.mData.GetSingleAmmoCost(equippedWeaponTag, equippedWeaponLevel);
			// The discount is rounded up and the result is kept at no less than 1. With price 50
			// and modifier 0.25, the discount is CeilToInt(12.5) = 13, so 37 is shown; a modifier
			// of 1 on price 10 still shows 1.
			discount = Mathf.CeilToInt((float)price * discountModifier);
			price = Mathf.Max(1, price - discount);
			return "[FFFFFF]{[-][D8D4D5]" + string.Format("{0:n0}", price) + "[-]";
		}
		if (hasCoinPrice)
		{
			price = consumableType.coinPrice;
			discount = Mathf.CeilToInt((float)price * discountModifier);
			price = Mathf.Max(1, price - discount);
			return "[FFFFFF]{[-][D8D4D5]" + string.Format("{0:n0}", price) + "[-]";
		}
		// The gold label uses a different markup prefix from the ammo and coin labels.
		price = consumableType.goldPrice;
		discount = Mathf.CeilToInt((float)price * discountModifier);
		price = Mathf.Max(1, price - discount);
		return "[FFFFFF]^[-][FBC321]" + string.Format("{0:n0}", price) + "[-]";
	}

	/// <summary>
	/// Follows the same branch order as GetPriceString without the discount step, giving the
	/// undiscounted figure; GetPriceString also returns this for endless-start perks.
	/// </summary>
	private string GetOriginalPriceString(int levelToGet)
	{
		FrontendPerkDiscountContainer perkDiscountContainer = this.player.GetPerkDiscountContainer();
		CustomisationMgr.ConsumableType consumableType = this.perkGroup.consumables[levelToGet];
		bool hasCoinPrice = consumableType.coinPrice != -1;
		int price = 0;
		if (this.player.HasFoundUpgrade(consumableType))
		{
			return Localization.instance.Get("Free");
		}
		if (this.perkGroup.effect == CustomisationMgr.ConsumedEffect.Ammo)
		{
			string equippedWeaponTag = this.player.GetEquippedWeaponTag();
			int equippedWeaponLevel = this.player.GetEquippedWeaponLevel();
			int equippedWeaponAmmo = this.player.GetEquippedWeaponAmmo();
			int maxClip = this.player.GetEquippedWeaponStats().maxClip;
			price = this.mData.GetSingleAmmoCost(equippedWeaponTag, equippedWeaponLevel);
			return "[FFFFFF]{[-][D8D4D5]" + string.Format("{0:n0}", price) + "[-]";
		}
		if (hasCoinPrice)
		{
			price = consumableType.coinPrice;
			return "[FFFFFF]{[-][D8D4D5]" + string.Format("{0:n0}", price) + "[-]";
		}
		price = consumableType.goldPrice;
		return "[FFFFFF]^[-][FBC321]" + string.Format("{0:n0}", price) + "[-]";
	}

	/// <summary>
	/// Numeric twin of GetPriceString. It must keep the same rules so the value handed to the
	/// purchase button matches the label: 0 for found upgrades, and at least 1 otherwise.
	/// </summary>
	private int GetPrice(int levelToGet)
	{
		if (this.perkGroup.effect == CustomisationMgr.ConsumedEffect.Modifier_Endless_Start)
		{
			return this.GetOriginalPrice(levelToGet);
		}
		FrontendPerkDiscountContainer perkDiscountContainer = this.player.GetPerkDiscountContainer();
		CustomisationMgr.ConsumableType consumableType = this.perkGroup.consumables[levelToGet];
		bool hasCoinPrice = consumableType.coinPrice != -1;
		float discountModifier = perkDiscountContainer.GetDiscountModifier(consumableType);
		int price = 0;
		int discount = 0;
		if (this.player.HasFoundUpgrade(consumableType))
		{
			return 0;
		}
		if (this.perkGroup.effect == CustomisationMgr.ConsumedEffect.Ammo)
		{
			string equippedWeaponTag = this.player.GetEquippedWeaponTag();
			int equippedWeaponLevel = this.player.GetEquippedWeaponLevel();
			int equippedWeaponAmmo = this.player.GetEquippedWeaponAmmo();
			int maxClip = this.player.GetEquippedWeaponStats().maxClip;
			price = this.mData.GetSingleAmmoCost(equippedWeaponTag, equippedWeaponLevel);
			discount = Mathf.CeilToInt((float)price * discountModifier);
			return Mathf.Max(1, price - discount);
		}
		if (hasCoinPrice)
		{
			price = consumableType.coinPrice;
		}
		else
		{
			price = consumableType.goldPrice;
		}
		discount = Mathf.CeilToInt((float)price * discountModifier);
		return Mathf.Max(1, price - discount);
	}

	/// <summary>
	/// Returns the undiscounted amount: 0 if found, the weapon-based ammo cost for ammo, otherwise
	/// coinPrice, or goldPrice when coinPrice is -1.
	/// </summary>
	private int GetOriginalPrice(int levelToGet)
	{
		CustomisationMgr.ConsumableType consumableType = this.perkGroup.consumables[levelToGet];
		bool hasCoinPrice = consumableType.coinPrice != -1;
		int result = 0;
		int price = 0;
		if (this.player.HasFoundUpgrade(consumableType))
		{
			return 0;
		}
		if (this.perkGroup.effect == CustomisationMgr.ConsumedEffect.Ammo)
		{
			string equippedWeaponTag = this.player.GetEquippedWeaponTag();
			int equippedWeaponLevel = this.player.GetEquippedWeaponLevel();
			int equippedWeaponAmmo = this.player.GetEquippedWeaponAmmo();
			int maxClip = this.player.GetEquippedWeaponStats().maxClip;
			return this.mData.GetSingleAmmoCost(equippedWeaponTag, equippedWeaponLevel);
		}
		if (hasCoinPrice)
		{
			return consumableType.coinPrice;
		}
		return consumableType.goldPrice;
	}

	private int GetPercentageDiscount(int levelToGet)
	{
		FrontendPerkDiscountContainer perkDiscountContainer = this.player.GetPerkDiscountContainer();
		CustomisationMgr.ConsumableType consumableType = this.perkGroup.consumables[levelToGet];
		float discountModifier = perkDiscountContainer.GetDiscountModifier(consumableType);
		// The fractional modifier becomes a whole percent by truncation, so 0.25 gives 25 and
		// 0.333 gives 33.
		return (int)(discountModifier * 100f);
	}

	private bool HasDiscount(int levelToGet)
	{
		FrontendPerkDiscountContainer perkDiscountContainer = this.player.GetPerkDiscountContainer();
		CustomisationMgr.ConsumableType consumableType = this.perkGroup.consumables[levelToGet];
		return perkDiscountContainer.HasDiscount(consumableType);
	}

	private int GetStarPrice(int levelToGet)
	{
		CustomisationMgr.ConsumableType consumableType = this.perkGroup.consumables[levelToGet];
		// Ammo levels report -1 instead of the consumable's star price.
		if (this.perkGroup.effect == CustomisationMgr.ConsumedEffect.Ammo)
		{
			return -1;
		}
		return consumableType.starPrice;
	}

	private bool GetIsCoins(int levelToGet)
	{
		CustomisationMgr.ConsumableType consumableType = this.perkGroup.consumables[levelToGet];
		return consumableType.coinPrice != -1;
	}

	/// <summary>
	/// The value comes from the player's upgrade data for this effect and level. IsLocked reads it
	/// as a wave number for endless-start perks.
	/// </summary>
	private float GetModifier(int levelToGet)
	{
		CustomisationPlayer persistentInstance = CustomisationPlayer.GetPersistentInstance();
		return persistentInstance.GetUpgradeModifier(this.perkGroup.effect, this.perkGroup.consumables[levelToGet]);
	}

	/// <summary>
	/// Returns the consumable at the active level, with the same last-level fallback as the price
	/// getters. The purchase button uses it as the item being bought.
	/// </summary>
	public CustomisationMgr.ConsumableType GetConsumableType()
	{
		if (this.perkGroup == null)
		{
			return null;
		}
		int index = this.activePerkLevel;
		if (this.activePerkLevel < 0 || this.activePerkLevel >= this.perkGroup.consumables.Count)
		{
			index = this.perkGroup.consumables.Count - 1;
		}
		return this.perkGroup.consumables[index];
	}

	private void UpdateButton()
	{
		if (this.purchaseButton != null)
		{
			this.purchaseButton.SetInfo(this.IsCoins);
		}
	}

	public void RegeneratePrices()
	{
		this.UpdateButton();
	}

	/// <summary>
	/// Called by the button after a successful buy, so the perk group is already set. Ammo does not
	/// advance, so it stays buyable at level 0. Other perks move up one level until the button
	/// rejects levels at or past NumLevels.
	/// </summary>
	public void DoPurchase()
	{
		if (this.perkGroup.effect != CustomisationMgr.ConsumedEffect.Ammo)
		{
			this.activePerkLevel++;
		}
		this.RegeneratePrices();
	}

	/// <summary>
	/// Only endless-start perks can lock. With a modifier of 10 and a best endless wave of 7, the
	/// level stays locked until the best reaches 10.
	/// </summary>
	public bool IsLocked(int levelToGet)
	{
		if (this.perkGroup.effect == CustomisationMgr.ConsumedEffect.Modifier_Endless_Start)
		{
			CustomisationPlayer persistentInstance = CustomisationPlayer.GetPersistentInstance();
			return persistentInstance.EndlessHighestLevel < this.GetModifier(levelToGet);
		}
		return false;
	}

	/// <summary>
	/// Shield needs an equipped vest durability of 0 or more, ammo needs an equipped weapon, and
	/// every other effect is available.
	/// </summary>
	public bool IsAvailable()
	{
		CustomisationPlayer persistentInstance = CustomisationPlayer.GetPersistentInstance();
		if (this.perkGroup.effect == CustomisationMgr.ConsumedEffect.Modifier_Shield)
		{
			return persistentInstance.GetEquippedVestDurability() >= 0;
		}
		return this.perkGroup.effect != CustomisationMgr.ConsumedEffect.Ammo || persistentInstance.HasEquippedWeapon();
	}

	public bool IsStarLocked(int levelToGet)
	{
		// A level stays locked while the total stars earned are below its star price; a star price
		// of 0 or less never locks.
		return SingletonBehaviour<LevelProgressionData>.Instance.GetTotalStarCount() < this.perkGroup.consumables[levelToGet].starPrice;
	}

	/// <summary>
	/// Records this level's star price as the last animated total, but only when
	/// CanPlayStarAnimation allows it. The stored total therefore only moves to a higher, unlocked
	/// price.
	/// </summary>
	public void SetPlayedStarAnimation(int levelToGet)
	{
		FrontendStarRewardMediator starRewardMediator = FrontendStarRewardMediator.GetFromCustomisationCentral();
		if (this.CanPlayStarAnimation(levelToGet))
		{
			starRewardMediator.SetLastStarTotal(this.perkGroup.consumables[levelToGet].starPrice);
		}
	}

	/// <summary>
	/// True only for an unlocked level whose star price exceeds the last total animated. For
	/// example, with 20 already animated, a 30-star level can play and a 15-star level cannot.
	/// </summary>
	public bool CanPlayStarAnimation(int levelToGet)
	{
		FrontendStarRewardMediator starRewardMediator = FrontendStarRewardMediator.GetFromCustomisationCentral();
		return this.perkGroup.consumables[levelToGet].starPrice > starRewardMediator.LastStarTotalAnimated && !this.IsStarLocked(levelToGet);
	}

	public bool IsAmmoMaxed()
	{
		CustomisationPlayer persistentInstance = CustomisationPlayer.GetPersistentInstance();
		int maxClip = persistentInstance.GetEquippedWeaponStats().maxClip;
		// Maxed means the equipped weapon's ammo exactly equals its clip size.
		return persistentInstance.GetEquippedWeaponAmmo() == maxClip;
	}

	public bool HasWeapon()
	{
		CustomisationPlayer persistentInstance = CustomisationPlayer.GetPersistentInstance();
		return persistentInstance.HasEquippedWeapon();
	}
}
