/*
 * For the equipped weapon at its current config level, picks the priciest unowned attachment the
 * player can afford and opens its prompt, with an optional discount. Level 1 draws from the
 * weapon's base attachments, and higher levels draw from the upgrade whose level matches. Returns
 * true once the customisation scene object exists, even when nothing is prompted.
 */
using UnityEngine;

public class IGM_PromptMostExpensiveAttachment : IGMActionEvent
{
	public float coinsDiscount = 0;
	public float goldDiscount = 0;

	public IGM_PromptMostExpensiveAttachment()
	{}

	public override bool Execute()
	{
		GameObject cObject = GameObject.Find( "CustomisationCentral" );
        if ( cObject == null ) return false;

		FrontendWeaponsMediator frontendAPI = FrontendWeaponsMediator.GetFromCustomisationCentral( );
		CustomisationPlayer customisationPlayer = CustomisationPlayer.GetPersistentInstance( );
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral( );
		
		string weaponTag = customisationPlayer.GetEquippedWeaponTag( );
		int configLevel = customisationPlayer.GetEquippedWeaponConfigLevel( );
		
		CustomisationMgr.WeaponType weaponType;
		
		int currentCoins = customisationPlayer.GetCurrentCoins( );
		int currentGold = customisationPlayer.GetCurrentGold( );
		
		customisationMgr.FindWeaponType( weaponTag, out weaponType );
		
		int currentAttachmentCoinPrice = -1;
		int currentAttachmentGoldPrice = -1;
		string currentAttachmentTag = string.Empty;		
		
		// Ownership checks and the prompt use configLevel - 1, so config level 1 maps to index 0.
		if(configLevel == 1)
		{
			foreach(var attachment in weaponType.attachments)
			{
				if(!customisationPlayer.IsWeaponAttachmentOwned(weaponTag, configLevel - 1, attachment.uniqueTag))
				{
					// Coins are tried first, and the gold branch runs only when the coin test
					// fails. Both prices are stored from the same winner, so a later gold-only
					// item competes against the winner's gold price. Example: A (100 coins, 5
					// gold) is kept, then B (-1 coins, 10 gold) replaces it when 10 gold is
					// affordable.
					if(attachment.coinPrice != -1 && attachment.coinPrice > currentAttachmentCoinPrice
						&& currentCoins >= attachment.coinPrice)
					{
						currentAttachmentTag = attachment.uniqueTag;
						currentAttachmentCoinPrice = attachment.coinPrice;
						currentAttachmentGoldPrice = attachment.goldPrice;
					}
					else if(attachment.goldPrice != -1 && attachment.goldPrice > currentAttachmentGoldPrice
							&& currentGold >= attachment.goldPrice)
					{
						currentAttachmentTag = attachment.uniqueTag;
						currentAttachmentCoinPrice = attachment.coinPrice;
						currentAttachmentGoldPrice = attachment.goldPrice;
					}
				}
			}
		}
		else
		{
			foreach(var upgrade in weaponType.upgrades)
			{
				// Only the upgrade matching the equipped level supplies candidates.
				if(upgrade.level != configLevel)
					continue;
			
				foreach(var attachment in upgrade.attachments)
				{
					if(customisationPlayer.IsWeaponAttachmentOwned(weaponTag, configLevel - 1, attachment.uniqueTag))
						continue;
					if(attachment.coinPrice != -1 && attachment.coinPrice > currentAttachmentCoinPrice
						&& currentCoins >= attachment.coinPrice)
					{
						currentAttachmentTag = attachment.uniqueTag;
						currentAttachmentCoinPrice = attachment.coinPrice;
						currentAttachmentGoldPrice = attachment.goldPrice;
					}
					else if(attachment.goldPrice != -1 && attachment.goldPrice > currentAttachmentGoldPrice
							&& currentGold >= attachment.goldPrice)
					{
						currentAttachmentTag = attachment.uniqueTag;
						currentAttachmentCoinPrice = attachment.coinPrice;
						currentAttachmentGoldPrice = attachment.goldPrice;
					}
				}
			}
		}
		
		if(currentAttachmentTag != string.Empty)
		{
			// Both amounts must be nonzero, and the arguments go gold first, then coins.
			if(coinsDiscount != 0 && goldDiscount != 0)
				frontendAPI.ApplyAttachmentDiscount(currentAttachmentTag, goldDiscount, coinsDiscount);
			
			// Reads the equipped weapon and level again rather than reusing weaponTag and
			// configLevel.
			frontendAPI.PromptAttachment(
				customisationPlayer.GetEquippedWeaponTag(),
				customisationPlayer.GetEquippedWeaponConfigLevel() - 1,
				currentAttachmentTag, false);
		}

        return true;
	}
}
