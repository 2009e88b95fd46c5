/*
 * Represents one perk entry in the tattoo UI. SetPerkIndex picks a consumable type by its flat
 * position across all tattoo consumable groups, and the properties derive name, icon, price, star
 * lock, lifetime and mode availability from that type. A linked purchase button is registered and
 * told the currency, and SetTattooAndIndex passes it the tattoo and slot being edited. Nearly
 * every property returns a neutral value (empty string, 0, -1 or false) while no type is selected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class TattooPerk : MonoBehaviour
{
	private CustomisationMgr.ConsumableType internalType;
	private int perkIndex;

	private string currentTattoo = string.Empty;
	private int selectedSlot = 0;

	public TattooPerkPurchaseButton purchaseButton;

	/// <summary>
	/// The index counts consumables across groups in order. With groups of 3 and 2 consumables,
	/// index 4 picks the second consumable of the second group.
	/// </summary>
	public void SetPerkIndex( int newPerkIndex )
	{
		perkIndex = newPerkIndex;

		CustomisationMgr					customisationCentral	= CustomisationMgr.GetFromCustomisationCentral();
		List<CustomisationMgr.ConsumableGroup>	tattooConsumables		= customisationCentral.FindAllTattooConsumables();
		int										consumableCount			= 0;

		foreach ( CustomisationMgr.ConsumableGroup consumableGroup in tattooConsumables )
		{
			foreach ( CustomisationMgr.ConsumableType tempType in consumableGroup.consumables )
			{
				if ( consumableCount == perkIndex )
				{
					internalType = tempType;
				}

				++consumableCount;
			}

			// Stops scanning further groups once internalType holds a value.
			if ( internalType != null )
			{
				break;
			}
		}

		// The button is wired after the type is chosen, so SetInfo sees the matching currency.
		if ( purchaseButton != null )
		{
			purchaseButton.RegisterParentPerk( this );
			purchaseButton.SetInfo( IsCoins );
		}
	}

	public void SetTattooAndIndex( string tattooID, int slotIndex )
	{
		this.currentTattoo = tattooID;
		this.selectedSlot = slotIndex;

		if ( purchaseButton != null )
		{
			purchaseButton.SelectTattooAndSlot( this.currentTattoo, this.selectedSlot );
		}
	}

	public CustomisationMgr.ConsumableType InternalType
	{
		get
		{
			return ( internalType );
		}
	}

	/// <summary>
	/// Looked up again on every read by the type's uniqueTag. The out consumable type is discarded.
	/// </summary>
	public CustomisationMgr.ConsumableGroup ConsumableGroup
	{
		get
		{
			CustomisationMgr					customisationCentral	= CustomisationMgr.GetFromCustomisationCentral();
			CustomisationMgr.ConsumableGroup		consumableGroup;
			CustomisationMgr.ConsumableType	consumableType;

			customisationCentral.FindConsumableTypeAndGroup( internalType.uniqueTag, out consumableType, out consumableGroup );

			return ( consumableGroup );
		}
	}

	public int PerkIndex
	{
		set
		{
			SetPerkIndex( value );
		}
	}

	public string LocalizationKey
	{
		get
		{
			if ( internalType == null )
			{
				return ( string.Empty );
			}

			return ( internalType.localisationKey );
		}
	}

	public string Name
	{
		get
		{
			if ( internalType == null )
			{
				return ( string.Empty );
			}

			return ( Localization.instance.Get( LocalizationKey ) );
		}
	}

	public string Sprite
	{
		get
		{
			if ( internalType == null )
			{
				return ( string.Empty );
			}

			return ( internalType.hudIconName );
		}
	}

	/// <summary>
	/// A coinPrice of -1 means there is no coin price, so the perk is sold for gold. With no type
	/// selected, the property reports coins.
	/// </summary>
	public bool IsCoins
	{
		get
		{
			if ( internalType == null )
			{
				return ( true );
			}

			return ( internalType.coinPrice != -1 );
		}
	}

	public int Price
	{
		get
		{
			if ( internalType == null )
			{
				return ( -1 );
			}

			if ( IsCoins == true )
			{
				return ( internalType.coinPrice );
			}
			else
			{
				return ( internalType.goldPrice );
			}
		}
	}

	/// <summary>
	/// Wraps a symbol and the price in NGUI colour tags, with the number formatted using group
	/// separators; for example, 12500 becomes 12,500 in a culture that uses commas. The symbol and
	/// colour differ between coins and gold.
	/// </summary>
	public string PriceString
	{
		get
		{
			if ( internalType == null )
			{
				return ( string.Empty );
			}

			if ( IsCoins == true )
			{
				return ( "[FFFFFF]{[-][D8D4D5]" + string.Format( "{0:n0}", Price ) + "[-]" );
			}
			else
			{
				return ( "[FFFFFF]^[-][FBC321]" + string.Format( "{0:n0}", Price ) + "[-]" );
			}
		}
	}

	public int StarPrice
	{
		get
		{
			if (internalType == null)
			{
				return (-1);
			}

			return (internalType.starPrice);
		}
	}

	/// <summary>
	/// Locked while the player's total star count is below the perk's star price. With no type
	/// selected, the perk is not locked.
	/// </summary>
	public bool IsStarLocked
	{
		get
		{
			if (internalType == null)
			{
				return (false);
			}

			LevelProgressionData progressionData = SingletonBehaviour<LevelProgressionData>.Instance;

			int totalStarCount = progressionData.GetTotalStarCount();

			return (totalStarCount < internalType.starPrice);
		}
	}

	public int TotalTimeDays
	{
		get
		{
			if ( internalType == null )
			{
				return ( 0 );
			}

			return ( TimeSpan.FromMinutes( internalType.lifetimeMinutes ).Days );
		}
	}

	/// <summary>
	/// TotalHours is cast to int, so days are folded in: 1500 minutes gives 25 here, while
	/// TotalTimeDays gives 1.
	/// </summary>
	public int TotalTimeHours
	{
		get
		{
			if ( internalType == null )
			{
				return ( 0 );
			}

			return  ( (int)TimeSpan.FromMinutes( internalType.lifetimeMinutes ).TotalHours );
		}
	}

	/// <summary>
	/// Minutes and Seconds are components within the hour and the minute, not totals.
	/// </summary>
	public int TotalTimeMinutes
	{
		get
		{
			if ( internalType == null )
			{
				return ( 0 );
			}

			return ( TimeSpan.FromMinutes( internalType.lifetimeMinutes ).Minutes );
		}
	}

	public int TotalTimeSeconds
	{
		get
		{
			if ( internalType == null )
			{
				return ( 0 );
			}

			return ( TimeSpan.FromMinutes( internalType.lifetimeMinutes ).Seconds );
		}
	}

	/// <summary>
	/// Uses the Hours component, so 1500 minutes shows 01:00:00. Pair it with TotalTimeDays for
	/// longer lifetimes.
	/// </summary>
	public string TotalTime
	{
		get
		{
			if ( internalType == null )
			{
				return ( string.Empty );
			}

			TimeSpan	timeDisplay	= TimeSpan.FromMinutes( internalType.lifetimeMinutes );
			string		totalTime	= string.Format( "{0:00}:{1:00}:{2:00}", timeDisplay.Hours, timeDisplay.Minutes, timeDisplay.Seconds );

			return ( totalTime );
		}
	}

	/// <summary>
	/// Asks the gear mediator about the tattoo it holds as current; the tattoo passed to
	/// SetTattooAndIndex is not used here.
	/// </summary>
	public bool IsEquippedOnCurrentTattoo
	{
		get
		{
			if ( internalType == null )
			{
				return ( false );
			}

			FrontendGearMediator customisationMediator = FrontendGearMediator.GetFromCustomisationCentral();

			return ( customisationMediator.IsPerkEquippedOnCurrentTattoo( internalType.uniqueTag ) );
		}
	}

	/// <summary>
	/// Mode availability is read from the consumable type, here and in IsTower below.
	/// </summary>
	public bool IsEndless
	{
		get
		{
			if ( internalType == null )
			{
				return ( false );
			}

			return ( internalType.IsAvailableForMode( CustomisationMgr.ConsumableType.Mode.Endless ) );
		}
	}

	public bool IsTower
	{
		get
		{
			if ( internalType == null )
			{
				return ( false );
			}

			return ( internalType.IsAvailableForMode( CustomisationMgr.ConsumableType.Mode.Tower ) );
		}
	}
}
