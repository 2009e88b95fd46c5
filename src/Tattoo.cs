/*
 * Backs one tattoo panel. SetTattooItem resolves the tattoo's catalogue entry and, if the player
 * owns the tattoo, the owned instance; the properties then answer slot counts, equipped perks and
 * default-perk display data from those two. Awake registers the panel with the gear mediator.
 * Owned-state queries return false, 0 or null when the tattoo is not owned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class Tattoo : MonoBehaviour
{
	private CustomisationMgr.GearItem tattooItem;
	private OwnedTattooItem owningTattoo;
	/// <summary>
	/// Index into the catalogue item's default perks, set through DefaultPerkIndex. Out-of-range
	/// values make the DefaultPerk properties return empty strings.
	/// </summary>
	private int defaultPerkIndex;

	public void SetTattooItem( string tattooID )
	{
		CustomisationMgr		customisationCentral	= CustomisationMgr.GetFromCustomisationCentral();
		CustomisationPlayer	customisationPlayer	= CustomisationPlayer.GetPersistentInstance();

		bool	currentlyOwned = false;

		// tattooItem is filled through the lookup's out parameter.
		customisationCentral.FindGearItem( CustomisationPlayer.GearType.Tattoos, tattooID, out tattooItem );

		List<OwnedTattooItem>	customisationTattoos = customisationPlayer.GetAllOwnedTattoos();

		// Matches owned tattoos by uniqueTag. If several match, the last one wins.
		foreach ( OwnedTattooItem customisation in customisationTattoos )
		{
			if ( tattooID == customisation.uniqueTag )
			{
				owningTattoo = customisation;
				currentlyOwned = true;
			}
		}

		// Clears any tattoo left from an earlier call, so IsOwned reflects only this ID.
		if ( currentlyOwned == false )
		{
			owningTattoo = null;
		}
	}

	public bool HasPerkEquipped( string perkId )
	{
		if ( owningTattoo == null )
		{
			return false;
		}

		return owningTattoo.HasUpgradeEquipped( perkId );
	}

	private void Awake()
	{
		FrontendGearMediator customisationMediator = FrontendGearMediator.GetFromCustomisationCentral();

		customisationMediator.RegisterTatooPanel( this );
	}

	public bool IsOwned
	{
		get
		{
			return ( owningTattoo != null );
		}
	}

	/// <summary>
	/// Slot capacity comes from the catalogue item, so it is known even for unowned tattoos.
	/// PerkCount instead counts filled slots on the owned instance.
	/// </summary>
	public int Slots
	{
		get
		{
			if ( tattooItem == null )
			{
				return 0;
			}

			return ( tattooItem.maxSlots );
		}
	}

	public int DefaultPerkIndex
	{
		set
		{
			defaultPerkIndex = value;
		}
	}

	/// <summary>
	/// Bounds-checks the index, resolves the default perk's consumable type and returns its
	/// localised name. An unknown perk ID gives an empty string.
	/// </summary>
	public string DefaultPerkName
	{
		get
		{
			if ( ( defaultPerkIndex < 0 ) ||
				 ( defaultPerkIndex >= tattooItem.defaultPerks.Length ) )
			{
				return ( string.Empty );
			}

			CustomisationMgr		customisationCentral	= CustomisationMgr.GetFromCustomisationCentral();
			CustomisationMgr.ConsumableType	consumableType;

			if ( true == customisationCentral.FindConsumableType( tattooItem.defaultPerks[ defaultPerkIndex ],
																	out consumableType ) )
			{
				return ( Localization.instance.Get( consumableType.localisationKey ) );
			}

			return ( string.Empty );
		}
	}

	public string DefaultPerkSprite
	{
		get
		{
			if (( defaultPerkIndex < 0 ) ||
				(defaultPerkIndex >= tattooItem.defaultPerks.Length))
			{
				return (string.Empty);
			}

			CustomisationMgr customisationCentral = CustomisationMgr.GetFromCustomisationCentral();
			CustomisationMgr.ConsumableType consumableType;

			if (true == customisationCentral.FindConsumableType(tattooItem.defaultPerks[defaultPerkIndex],
																 out consumableType))
			{
				return (consumableType.hudIconName);
			}

			return (string.Empty);
		}
	}

	/// <summary>
	/// Formats the perk's lifetime as hh:mm:ss from the Hours, Minutes and Seconds components; for
	/// example, 90 minutes gives 01:30:00. Whole days are not shown.
	/// </summary>
	public string DefaultPerkTime
	{
		get
		{
			if ((defaultPerkIndex < 0) ||
				(defaultPerkIndex >= tattooItem.defaultPerks.Length))
			{
				return (string.Empty);
			}

			CustomisationMgr customisationCentral = CustomisationMgr.GetFromCustomisationCentral();
			CustomisationMgr.ConsumableType consumableType;

			if (true == customisationCentral.FindConsumableType(tattooItem.defaultPerks[defaultPerkIndex],
																 out consumableType))
			{
				TimeSpan display = TimeSpan.FromMinutes(consumableType.lifetimeMinutes);

				return string.Format("{0:00}:{1:00}:{2:00}", display.Hours, display.Minutes, display.Seconds);
			}

			return (string.Empty);
		}
	}

	public int PerkCount
	{
		get
		{
			if ( owningTattoo == null )
			{
				return ( 0 );
			}

			return ( owningTattoo.GetSlotsFilled() );
		}
	}

	public TimeBasedUpgrade GetUpgradeForSlot( int index )
	{
		if ( owningTattoo == null )
		{
			return ( null );
		}

		return ( owningTattoo.GetUpgradeAtIndex( index ) );
	}
}
