using System.Collections.Generic;

public class IGMCanBuyAttachmentForCurrentWeapon : IGMCondition
{
	public IGMCanBuyAttachmentForCurrentWeapon()
	{
	}
	
	/// <summary>
	/// False when there is no player or no weapon equipped.
	/// </summary>
	bool IsCanBuyAttachmentForCurrentWeapon()
	{
		CustomisationPlayer playerScript = CustomisationPlayer.GetPersistentInstance();
		if( playerScript != null )
		{
			string currentWeapon = playerScript.GetEquippedWeaponTag();
			if( currentWeapon != string.Empty )
			{
				// Where is the greatest level of upgrade for the current weapon
				int levelOfUpgrade = playerScript.GetEquippedWeaponLevel();
				
				CustomisationMgr.WeaponType weaponData = playerScript.GetEquippedWeaponResource();
				
				// Work out what our level currently is
				int playerCurrentLvl = ( levelOfUpgrade == 0 ? 0 : weaponData.upgrades[levelOfUpgrade-1].level );
				
				// Get our list of attachments to check on
				List<CustomisationMgr.WeaponAttachment> atts = (levelOfUpgrade == 0 ? weaponData.attachments : weaponData.upgrades[levelOfUpgrade-1].attachments);
				
				// Ready for financial isolation...
				int currentGold = playerScript.GetCurrentGold();
				int currentCoin = playerScript.GetCurrentCoins();
				foreach( CustomisationMgr.WeaponAttachment attachment in atts )
				{
					// Do we have this?...
					if( playerScript.IsWeaponAttachmentOwned( currentWeapon, playerCurrentLvl, attachment.uniqueTag ) == false )
					{
						// Unlike the other checks, a price of zero disables that currency here and
						// only positive prices count.
						bool canBuyAtG = ( ((attachment.goldPrice > 0) && !(attachment.goldPrice > currentGold)) );
						bool canBuyAtC = ( ((attachment.coinPrice > 0) && !(attachment.coinPrice > currentCoin)) );
						if( canBuyAtC || canBuyAtG )
						{
							// Attachment available!
							return true;
						}
					}
				}
			}
		}
		
		// Couldn't find anything to gain...
		return false;
	}
	
	// We'll check this for anything that needs the real time or live player changes to occur first eg using teh weapon in practitioners final thing
	//! Replacing the Wireless Signal Booster for the Auto 3000 on the last IGM forces this, because the check was done before that purchase was committed
	override public void OnFloorComplete() { BaseDoWeaponsMenuEntryUpdate( IsCanBuyAttachmentForCurrentWeapon() ); }
	
	// We'll check this for anything that doesn't require anything to occur but the playre being unlocked in the meantime
	//! Standard
	override public void OnWeaponsMenuEntry() { BaseDoWeaponsMenuEntryUpdate( IsCanBuyAttachmentForCurrentWeapon() ); }
}
