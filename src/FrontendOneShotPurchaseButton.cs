/*
 * Purchase button for one one-shot perk, found by a 1-based index into the flattened groups in the
 * same order FrontendOneShotConsumablePopulator numbers its panels. The populator supplies the
 * index, the currency and itself through SetInfo and RegisterPopulator. A click sets the delay,
 * Trigger runs the inherited DoPurchase, and on success the populator redraws prices.
 */
using UnityEngine;

public class FrontendOneShotPurchaseButton : FrontendPerkPurchaseButton {
	
	private FrontendOneShotConsumablePopulator myPopulator;
	/// <summary>
	/// Stays -1 until SetInfo, a value no count reaches, so GetPrice gives 0 and GetGroup and
	/// GetItem give null.
	/// </summary>
	private int itemIndex = -1;
	
	public override int GetPrice()
	{
		// Refetches the data and perk list on each call; GetGroup and GetItem use the list as last
		// fetched here or in Start.
		mData = CustomisationMapData.GetPersistentInstance();
		player = CustomisationPlayer.GetPersistentInstance();
		oneShotPerks = mData.GetAllOneShotPerks();
		
		int id = 0;
		foreach (CustomisationMgr.ConsumableGroup consumableType in oneShotPerks)
		{
			foreach (CustomisationMgr.ConsumableType consumable in consumableType.consumables)
			{
				id++;
				
				//Get the matching perk
				if (id == itemIndex)
				{
					if ( player.HasFoundUpgrade( consumable ) ) {
						//Set the items price to nothing
						return 0;
					}
					
					// Ammo is priced as a single ammo for the equipped weapon and level, ignoring
					// isCoins.
					if ( consumableType.effect == CustomisationMgr.ConsumedEffect.Ammo )
					{
						//Get the players weapon
						var weaponName = player.GetEquippedWeaponTag();
						var weaponLevel = player.GetEquippedWeaponLevel();
						var weaponAmmo = player.GetEquippedWeaponAmmo();
						var equippedWeaponMax = player.GetEquippedWeaponStats().maxClip;
						
						return mData.GetSingleAmmoCost(weaponName, weaponLevel);
					}
					else
					{
						return isCoins ? consumable.coinPrice : consumable.goldPrice;
					}
				}
			}
		}
		
		return 0;
	}

	protected override void CollectAnalytics() {
	}

	protected override void SubmitAnalytics() {
	}
	
	public void RegisterPopulator(FrontendOneShotConsumablePopulator pop)
	{
		myPopulator = pop;
	}
	
	protected override CustomisationMgr.ConsumableGroup GetGroup()
	{
		int id = 0;
		foreach (CustomisationMgr.ConsumableGroup consumableType in oneShotPerks)
		{
			foreach (CustomisationMgr.ConsumableType consumable in consumableType.consumables)
			{
				id++;
				
				//Get the matching perk
				if (id == itemIndex)
				{
					return consumableType;
				}
			}
		}
		
		return null;
	}
	
    protected override CustomisationMgr.ConsumableType GetItem()
	{
		int id = 0;
		foreach (CustomisationMgr.ConsumableGroup consumableType in oneShotPerks)
		{
			foreach (CustomisationMgr.ConsumableType consumable in consumableType.consumables)
			{
				id++;
				
				//Get the matching perk
				if (id == itemIndex)
				{
					return consumable;
				}
			}
		}

		return null;
	}
	
	void Start () {
		mData = CustomisationMapData.GetPersistentInstance();
		oneShotPerks = mData.GetAllOneShotPerks();
		player = CustomisationPlayer.GetPersistentInstance();
	}
	
	public void SetInfo( bool payWithCoins, int inItemIndex )
	{
		isCoins = payWithCoins;
		itemIndex = inItemIndex;
	}
	
	void Update () {
		if(delay.IsTriggered()) {
			Trigger();
		}
	}

	void OnClick() {
		delay.Set();
	}
	
	void OnDisable()
	{
		if (delay.IsSet()) {
			Trigger();
		}
	}
	
	void Trigger()
	{
		delay.Reset();
		bool purchaseSucceeded = DoPurchase();
		
		if ( purchaseSucceeded ) {
			// myPopulator must have been registered by the populator before a purchase succeeds.
			myPopulator.RegeneratePrices();
		}
	}
}
