/*
 * A timed upgrade whose expiry is compared against DateTime.UtcNow, plus a consumable type that
 * Init looks up by the upgrade's id. Remaining-time properties subtract the current UTC time from
 * expireTime. Total-time and fill properties read the type's lifetime. Until Init finds a type,
 * the type-based properties return empty strings, zero or false.
 */
using UnityEngine;
using System;

public class TimeBasedUpgrade : CustomisationPlayer.Upgrade
{
	public DateTime expireTime;
	public float originalMinutes;

	private CustomisationMgr.ConsumableType actualType;
	
	public void Init()
	{
		CustomisationMgr customisationCentral = CustomisationMgr.GetFromCustomisationCentral ();
		if (customisationCentral != null)
		{
			customisationCentral.FindConsumableType(upgrade.uniqueID, out actualType);
		}
	}

	public string Sprite
	{
		get
		{
			if (actualType == null)
			{
				return string.Empty;
			}

			return actualType.hudIconName;
		}
	}

	public string LocalizationKey
	{
		get
		{
			if (actualType == null)
			{
				return string.Empty;
			}

			return actualType.localisationKey;
		}		
	}

	public int RemainingTimeDays
	{
		get 
		{ 
			// Each remaining-time property returns one component of the TimeSpan, not a total: 1
			// day 3 hours left gives Days 1 and Hours 3, and after expiry the components turn
			// negative.
			return (expireTime - DateTime.UtcNow).Days; 
		}
	}	

	public int RemainingTimeHours
	{
		get 
		{ 
			return (expireTime - DateTime.UtcNow).Hours; 
		}
	}	
	
	public int RemainingTimeMinutes
	{
		get 
		{ 
			return (expireTime - DateTime.UtcNow).Minutes; 
		}
	}	
	
	public int RemainingTimeSeconds
	{
		get 
		{ 
			return (expireTime - DateTime.UtcNow).Seconds; 
		}
	}	


	
	public int TotalTimeDays 
	{
		get 
		{ 
			if (actualType == null)
			{
				return 0;
			}
			
			return actualType.lifetimeTimespan.Days; 
		}
	}	
	
	public int TotalTimeHours
	{
		get 
		{ 
			if (actualType == null)
			{
				return 0;
			}
			
			return actualType.lifetimeTimespan.Hours; 
		}
	}	
	
	public int TotalTimeMinutes
	{
		get 
		{ 
			if (actualType == null)
			{
				return 0;
			}
			
			return actualType.lifetimeTimespan.Minutes; 
		}
	}	
	
	public int TotalTimeSeconds
	{
		get 
		{ 
			if (actualType == null)
			{
				return 0;
			}
			
			return actualType.lifetimeTimespan.Seconds; 
		}
	}	
	
	public float TimeRemainingFill
	{
		get 
		{ 
			if (actualType == null)
			{
				return 0.0f;
			}
			
			// Fraction of the lifetime still left: 30 of 60 minutes remaining gives 0.5, and it
			// drops below zero once expired.
			return (float)((expireTime - DateTime.UtcNow).TotalMilliseconds / actualType.lifetimeTimespan.TotalMilliseconds); 
		}
	}	

	public bool IsEndless
	{
		get
		{
			if (actualType == null)
			{
				return false;
			}

			bool endless = false;
			// Only multiplier and modifier upgrades carry the endless-only flag; any other upgrade
			// type counts as not endless.
			if (upgrade is CustomisationPlayer.MultiplierUpgrade)
			{
				endless = (((CustomisationPlayer.MultiplierUpgrade)upgrade).IsEndlessOnly);
			}
			else if (upgrade is CustomisationPlayer.ModifierUpgrade)
			{
				endless = (((CustomisationPlayer.ModifierUpgrade)upgrade).IsEndlessOnly);
			}

			return endless;

		}
	}

	public bool IsTower
	{
		get
		{
			if (actualType == null)
			{
				return false;
			}
			
			bool tower = false;
			if (upgrade is CustomisationPlayer.MultiplierUpgrade)
			{
				tower = (((CustomisationPlayer.MultiplierUpgrade)upgrade).IsEndlessOnly);
			}
			else if (upgrade is CustomisationPlayer.ModifierUpgrade)
			{
				tower = (((CustomisationPlayer.ModifierUpgrade)upgrade).IsEndlessOnly);
			}
			
			// Negation of the same endless-only flag, so other upgrade types count as tower, while
			// a missing consumable type still returns false.
			return !tower;
		}
		
	}

}
