/*
 * Caches map progression and shop pricing copied from CustomisationMgr when the component starts,
 * and answers lookups for floors, tower star requirements, revive prices, the stamina price and
 * ammo costs. Awake keeps one instance alive across scene loads through a static flag, and
 * GetPersistentInstance finds it by GameObject name. Start walks the district, tower and floor
 * rating data to build nested lists, filling each floor with modifiers and bounties, then picks
 * the stamina item and copies the perk, ammo and revive data. The lookups read these caches, and
 * several adjust their results with values from CustomisationPlayer, so they give meaningful
 * answers only after Start has run with a CustomisationMgr present.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomisationMapData : MonoBehaviour
{
	/// <summary>
	/// Built in Start as district, tower, floor; it stays null before Start and when no
	/// CustomisationMgr is found, and GetFloorData and GetStarRequirementForTower iterate it
	/// directly.
	/// </summary>
	private List<MapDistrict> mapDistricts;
	private CustomisationMgr.ConsumableGroup oneShotAmmoPerk;
	
	/// <summary>
	/// Holds amount 0 and not-coins until Start finds a matching stamina item.
	/// </summary>
	private Price tenStamina = new Price();
	public CustomisationMgr.ConsumableType tenStaminaItem = new CustomisationMgr.ConsumableType();

	/// <summary>
	/// Filled in CustomisationMgr order; GetRevivePrice reads it as tiers with ascending
	/// numPurchases thresholds.
	/// </summary>
	private List<RevivePrice> reviveCosts = new List<RevivePrice>();

	private List<CustomisationMgr.ConsumableGroup> oneShotPerks = new List<CustomisationMgr.ConsumableGroup>();
	private List<CustomisationMgr.ConsumableGroup> endlessPerks = new List<CustomisationMgr.ConsumableGroup>();
	private List<CustomisationMgr.AmmoItem> allAmmoItems = new List<CustomisationMgr.AmmoItem>();

	/// <summary>
	/// Per-floor record handed out by GetFloorData and looked up by floorData.floorNumber, not by
	/// list position.
	/// </summary>
	public class MapFloor
	{
		public CustomisationMgr.FloorRatingData floorData;
		public float replayModifier;
		public float failureModifier;
		public int floorBounty;
		public int[] starBounty;
		public CustomisationMgr.RecommendedGear recommendedGear;
	}
	private class MapDistrict
	{
		public int districtID;
		public List<MapTower> towers;
		public MapDistrict(int inDistrictID)
		{
			districtID = inDistrictID;
			towers = new List<MapTower>();
		}
	}
	private class MapTower
	{
		public int towerID;
		public List<MapFloor> floors;
		public int starRequirement;
		public MapTower(int inTowerID)
		{
			towerID = inTowerID;
			floors = new List<MapFloor>();
		}
	}
	public class Price
	{
		private int amount;
		private bool isCoins;

		public void Set(int inAmount, bool inIsCoins)
		{
			amount = inAmount;
			isCoins = inIsCoins;
		}

		public int GetAmount()
		{
			return amount;
		}
		
		public bool IsCoins()
		{
			return isCoins;
		}
	}
	public class RevivePrice
	{
		public Price price;
		/// <summary>
		/// Number of revives already bought at which this tier starts to apply.
		/// </summary>
		public int numPurchases;
		public string swrveID;

		public void Set(int inAmount, bool inIsCoins, int inNumPurchases, string inSwrveID)
		{
			price = new Price();
			price.Set(inAmount, inIsCoins);
			numPurchases = inNumPurchases;
			swrveID = inSwrveID;
		}

		public int GetAmount()
		{
			return price.GetAmount();
		}
		public int GetNumPurchasesRequired()
		{
			return numPurchases;
		}
	}

	/// <summary>
	/// Shared by all instances and set by the first Awake; nothing here resets it, so every later
	/// instance is destroyed.
	/// </summary>
	static bool						OnlyOne		= false;

	/// <summary>
	/// The search is by object name, so the surviving GameObject must be named exactly
	/// CustomisationMapData; returns null when the object or the component is missing.
	/// </summary>
	public static CustomisationMapData GetPersistentInstance ()
	{
		string nameOfScript	= "CustomisationMapData";
		GameObject app		= GameObject.Find( nameOfScript );
		
		if( app )
		{
			CustomisationMapData script = app.GetComponent<CustomisationMapData>();
			if( !script )
			{
				return null;
			}
			
			return script;
		}
		
		return null;
	}

	/// <summary>
	/// Linear search through all three levels; the first floor whose floorNumber matches wins, and
	/// any id that matches nothing gives null.
	/// </summary>
	public MapFloor GetFloorData(int inDistrictID, int inTowerID, int inFloorID)
	{
		foreach(MapDistrict district in mapDistricts)
		{
			if(district.districtID == inDistrictID)
			{
				foreach(MapTower tower in district.towers)
				{
					if(tower.towerID == inTowerID)
					{
						foreach(MapFloor floor in tower.floors)
						{
							if(floor.floorData.floorNumber == inFloorID)
							{
								return floor;
							}
						}
					}
				}
			}
		}

		return null;
	}

	public CustomisationMgr.RecommendedGear GetRecommendedGear(int districtID, int towerID, int floorID)
	{
		MapFloor floorData = GetFloorData(districtID, towerID, floorID);
		if(floorData != null)
		{
			return floorData.recommendedGear;
		}
		return null;
	}

	/// <summary>
	/// No break, so the last tower with a matching id wins; no match leaves 0. The result is scaled
	/// by the player multiplier and truncated, e.g. requirement 25 with multiplier 1.5 gives 37.5,
	/// returned as 37.
	/// </summary>
	public int GetStarRequirementForTower(int inDistrictID, int inTowerID)
	{
		int starReq = 0;
		foreach(MapDistrict district in mapDistricts)
		{
			if(district.districtID == inDistrictID)
			{
				foreach(MapTower tower in district.towers)
				{
					if(tower.towerID == inTowerID)
					{
						starReq = tower.starRequirement;
					}
				}
			}
		}

		CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance ();
		if ( player != null )
		{
			float starMultiplier = starReq * player.GetStarRequirementMultiplier();
			starReq = (int)starMultiplier;
		}

		return starReq;
	}
	
	public Price GetTenStaminaPrice()
	{
		return tenStamina;
	}

	public List<CustomisationMgr.ConsumableGroup> GetAllOneShotPerks()
	{
		return oneShotPerks;
	}
	
	public List<CustomisationMgr.ConsumableGroup> GetAllEndlessPerks()
	{
		return endlessPerks;
	}

	public CustomisationMgr.ConsumableGroup GetOneShotAmmoPerk()
	{
		return oneShotAmmoPerk;
	}
	
	/// <summary>
	/// Walks the tiers until one needs more purchases than numAlreadyPurchased and returns the tier
	/// before it. Example with thresholds 0, 2, 5 priced 10, 20, 40: 3 purchases stops at threshold
	/// 5 and returns 20 plus modifier, 6 purchases finishes the loop and returns 40 plus modifier.
	/// If the first threshold already exceeds the count, the first tier is used. An empty list
	/// returns 0 with swrveID "-1" and no modifier.
	/// </summary>
	public int GetRevivePrice(int numAlreadyPurchased, out string swrveID)
	{
		swrveID = "-1";
		int modifier = 0;
		CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
		if(player != null)
		{
			modifier = player.GetRevivePriceModifier();
		}
		if(reviveCosts.Count > 0)
		{
			RevivePrice lastPrice = reviveCosts[0];
			foreach(RevivePrice revivePrice in  reviveCosts)
			{
				if(revivePrice.numPurchases <= numAlreadyPurchased)
				{
					swrveID = revivePrice.swrveID;
					lastPrice = revivePrice;
				}
				else
				{
					swrveID = lastPrice.swrveID;
					return lastPrice.GetAmount() + modifier;
				}
			}

			swrveID = lastPrice.swrveID;
			return lastPrice.GetAmount() + modifier;
		}

		return 0;
	}

	/// <summary>
	/// The level argument is an upgrade index: 0 or less maps to ammo level 1, n maps to
	/// upgrades[n-1].level of the player's equipped weapon, and an n beyond the upgrade count is
	/// used unchanged. The name match is exact after upper-casing, so stored weapon names must be
	/// upper case. Cost is missing rounds times coin price, e.g. clip 12 of 30 at 2 coins gives 36;
	/// -1 means no item matched.
	/// </summary>
	public int GetCurrentAmmoRefillCost(string weaponName, int level, int currentClip, int maxClip)
	{
		//Convert string input weapon name to ALL CAPS
		string weapon = weaponName.ToUpper();

		//Get Player data pointers
		CustomisationPlayer pInfo = CustomisationPlayer.GetPersistentInstance();
		CustomisationMgr.WeaponType weaponRes = pInfo.GetEquippedWeaponResource();

		//Do checks to ingnore the base weapon, which is treated as Upgrade level of 1.
		if(level>0)
		{
			int index = level-1;
			if(index < weaponRes.upgrades.Count)
			{
				level = weaponRes.upgrades[index].level;
			}
		}
		else
		{
			level = 1;
		}

		//Get ammo prices for each upgrade level, hate this type of search
		foreach(CustomisationMgr.AmmoItem aItem in allAmmoItems)
		{
			if(aItem.weaponName == weapon)
			{
				if(aItem.level == level)
				{
					return (maxClip - currentClip) * aItem.coinPrice;
				}
			}
		}

		return -1;
	}

	/// <summary>
	/// Same level mapping and name matching as GetCurrentAmmoRefillCost, but returns the coin price
	/// of one round, or -1 when no item matches.
	/// </summary>
	public int GetSingleAmmoCost(string weaponName, int level)
	{
		//Convert string input weapon name to ALL CAPS
		string weapon = weaponName.ToUpper();
		
		//Get Player data pointers
		CustomisationPlayer pInfo = CustomisationPlayer.GetPersistentInstance();
		CustomisationMgr.WeaponType weaponRes = pInfo.GetEquippedWeaponResource();
		
		//Do checks to ingnore the base weapon, which is treated as Upgrade level of 1.
		if(level>0)
		{
			int index = level-1;
			if(index < weaponRes.upgrades.Count)
			{
				level = weaponRes.upgrades[index].level;
			}
		}
		else
		{
			level = 1;
		}
		
		//Get ammo prices for each upgrade level, hate this type of search
		foreach(CustomisationMgr.AmmoItem aItem in allAmmoItems)
		{
			if(aItem.weaponName == weapon)
			{
				if(aItem.level == level)
				{
					return aItem.coinPrice;
				}
			}
		}
		
		return -1;
	}

	/// <summary>
	/// Same lookup as GetSingleAmmoCost, returning the matching item's swrveID, or null when none
	/// matches.
	/// </summary>
	public string GetSingleAmmoSwrveID(string weaponName, int level)
	{
		//Convert string input weapon name to ALL CAPS
		string weapon = weaponName.ToUpper();
		
		//Get Player data pointers
		CustomisationPlayer pInfo = CustomisationPlayer.GetPersistentInstance();
		CustomisationMgr.WeaponType weaponRes = pInfo.GetEquippedWeaponResource();
		
		//Do checks to ingnore the base weapon, which is treated as Upgrade level of 1.
		if(level>0)
		{
			int index = level-1;
			if(index < weaponRes.upgrades.Count)
			{
				level = weaponRes.upgrades[index].level;
			}
		}
		else
		{
			level = 1;
		}
		
		//Get ammo prices for each upgrade level, hate this type of search
		foreach(CustomisationMgr.AmmoItem aItem in allAmmoItems)
		{
			if(aItem.weaponName == weapon)
			{
				if(aItem.level == level)
				{
					return aItem.swrveID;
				}
			}
		}
		
		return null;
	}

	/// <summary>
	/// The first instance persists across scene loads; any later copy destroys its own GameObject,
	/// so the data cached by the first one is kept.
	/// </summary>
	void Awake () 
	{
		if( OnlyOne )
		{
			Destroy( gameObject );
		}
		else
		{
			OnlyOne = true;
			DontDestroyOnLoad( gameObject );
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		mapDistricts = null;

		LevelManager levelManager = LevelManager.Instance;

		CustomisationMgr customisationCentral = CustomisationMgr.GetFromCustomisationCentral();
		if(customisationCentral != null)
		{
			List<CustomisationMgr.DistrictRatingData> allDistrictData = customisationCentral.GetAllFloorRatingData();
			mapDistricts = new List<MapDistrict>();
			foreach(CustomisationMgr.DistrictRatingData districtData in allDistrictData)
			{
				MapDistrict district = new MapDistrict(districtData.districtNumber);
				mapDistricts.Add(district);
				foreach(CustomisationMgr.TowerRatingData towerData in districtData.towerRatingDatas)
				{
					MapTower tower = new MapTower(towerData.towerNumber);
					district.towers.Add(tower);

					// Rating data numbers districts and towers from one while FindTowerParameters
					// takes zero-based indices. Towers without parameters stay in the list with no
					// floors and a star requirement of 0.
					TowerParameters towerParams = levelManager.FindTowerParameters(district.districtID-1, tower.towerID-1);
					
					if( towerParams == null )
						continue;
					
					int floorCount = towerParams.TotalFloorCount;

					int starReqForTower = customisationCentral.GetStarRequirementForTower(district.districtID, tower.towerID);
					tower.starRequirement = starReqForTower;

					bool floorHasData = true;
					int currentFloor = -1;
					foreach(CustomisationMgr.FloorRatingData floorData in towerData.floorRatingDatas)
					{
						currentFloor++;
						if(floorHasData && currentFloor >= floorCount)
						{
							floorHasData = false;
						}
						MapFloor mapFloor = new MapFloor();
						tower.floors.Add(mapFloor);
						// The CustomisationMgr getters take one-based floor numbers, hence
						// currentFloor+1; floors are added in rating-data order.
						mapFloor.replayModifier = customisationCentral.GetReplayModifier(district.districtID, tower.towerID, currentFloor+1);
						mapFloor.failureModifier = customisationCentral.GetFailureModifier(district.districtID, tower.towerID, currentFloor+1);
						mapFloor.floorBounty = customisationCentral.GetFloorBounty(district.districtID, tower.towerID, currentFloor+1, true, false);
						mapFloor.starBounty = customisationCentral.GetStarBounty(district.districtID, tower.towerID, currentFloor+1);
						mapFloor.floorData = floorData;
						mapFloor.recommendedGear = customisationCentral.GetRecommendedGear(district.districtID, tower.towerID, currentFloor+1);
					}
				}
			}

			LevelProgressionData.Instance.UpgradeLegacySaveData();

			CustomisationMgr.ConsumableGroup staminaGroup;
			if(customisationCentral.FindConsumableGroup(out staminaGroup, CustomisationMgr.ConsumedEffect.Stamina))
			{
				foreach(CustomisationMgr.ConsumableType item in staminaGroup.consumables)
				{
					// Takes the first stamina consumable with modifierValue 6 that has a positive
					// price, preferring the coin price over the gold price; items with neither
					// price set are skipped.
					if(item.modifierValue == 6)
					{
						if(item.coinPrice>0)
						{
							tenStamina.Set(item.coinPrice, true);
							tenStaminaItem = item;
							break;
						}
						else if(item.goldPrice>0)
						{
							tenStamina.Set(item.goldPrice, false);
							tenStaminaItem = item;
							break;
						}
					}
				}
			}

			oneShotPerks = customisationCentral.FindAllOneShotConsumables();
			endlessPerks = customisationCentral.FindAllEndlessConsumables();

			oneShotAmmoPerk = customisationCentral.FindOneShotAmmoPerk();

			// Appends the item references, so later changes to the source list itself are not seen
			// here.
			allAmmoItems.AddRange(customisationCentral.allAmmoItems);

			List<CustomisationMgr.RevivePriceItem> revCostList = customisationCentral.allRevivePriceItems;

			foreach(CustomisationMgr.RevivePriceItem item in revCostList)
			{
				RevivePrice price = new RevivePrice();
				// Every revive price is stored as not-coins, and the source order is kept because
				// GetRevivePrice depends on it.
				price.Set(item.price, false, item.numPurchased, item.swrveID);
				reviveCosts.Add(price);
			}
			
		}
	}
}
