/*
 * At floor completion, reports whether some unowned tattoo is affordable and the highest unowned
 * vanity tier beats the highest owned one. DoMyTest makes one pass over the tattoo catalogue to
 * gather both tier maxima.
 */
using UnityEngine;
public class IGMCanBuyTattoo : IGMCondition
{
	public IGMCanBuyTattoo()
	{
	}

	public bool DoMyTest()
	{
		// Both maxima start at int.MinValue, so owning no tattoos lets any unowned one pass the
		// tier test, while owning every tattoo fails it.
		int maxOwnedVanityTier = int.MinValue;
		int maxUnownedVanityTier = int.MinValue;
		bool foundCouldBuy = false;
		
		CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
		if( player == null ) return false;
		int currentGold = player.GetCurrentGold();
		int currentCoin = player.GetCurrentCoins();
		CustomisationMgr custMgr = CustomisationMgr.GetFromCustomisationCentral();
		foreach( CustomisationMgr.GearItem checkedTattoo in custMgr.allTattooItemTypes )
		{
			if( player.IsGearOwned( checkedTattoo.uniqueTag, CustomisationPlayer.GearType.Tattoos ) == false )
			{
				maxUnownedVanityTier = Mathf.Max( maxUnownedVanityTier, checkedTattoo.vanityTier );
				
				// Check if can buy...
				bool playerCanBuyThisItem = ( (checkedTattoo.coinPrice >= 0 && checkedTattoo.coinPrice <= currentCoin)
				                             || (checkedTattoo.goldPrice >= 0 && checkedTattoo.goldPrice <= currentGold) );
				// Affordable means a price of zero or more within either balance; it need not be
				// the highest-tier tattoo.
				if( playerCanBuyThisItem ) foundCouldBuy = true;
			}
			else
			{
				maxOwnedVanityTier = Mathf.Max( maxOwnedVanityTier, checkedTattoo.vanityTier );
			}
		}

		// We must own one with at least the same tier as this one, and one with less
		return foundCouldBuy && maxUnownedVanityTier > maxOwnedVanityTier;
	}
	
	override public void OnFloorComplete() { BaseDoFloorUpdate(DoMyTest()); }
}
