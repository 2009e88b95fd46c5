using UnityEngine;

public class IGM_HasAnyDiscount : IGMConditionEvent
{
	public override bool Evaluate( UnityEngine.GameObject owner )
	{
		//check if the player has any discount in the discount container
		CustomisationPlayer persistentInstance = CustomisationPlayer.GetPersistentInstance();
		// The perk discount check runs before the scene lookup, so it works even without the
		// customisation object.
		FrontendPerkDiscountContainer discountContainer = persistentInstance.GetPerkDiscountContainer();
		if (discountContainer != null && discountContainer.HasDiscounts()) {
			return true;
		}
		
		//check if weapon mediator has discounts
		UnityEngine.GameObject goCustomisation = UnityEngine.GameObject.Find("CustomisationCentral");
		if (!goCustomisation) {
			return false;
		}
		
		FrontendWeaponsMediator weaponsMediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
		// Weapon, attachment, gear, dojo and consumable discounts are checked in turn, and the
		// first one found answers true.
		if (weaponsMediator.HasDiscounts()) {
			return true;
		}
		
		//check if attachment mediator has discounts
		if (weaponsMediator.HasAttachmentDiscounts()) {
			return true;
		}
		
		FrontendGearMediator gearMediator = FrontendGearMediator.GetFromCustomisationCentral();
		if (gearMediator.HasDiscounts()) {
			return true;
		}
		
		FrontendDojoMediator dojoMediator = FrontendDojoMediator.GetFromCustomisationCentral();
		if (dojoMediator.HasDiscounts()) {
			return true;
		}
		
		//check if consumables mediator has discounts
		FrontendConsumablesMediator consumablesMediator = FrontendConsumablesMediator.GetFromCustomisationCentral();
		if (consumablesMediator.HasDiscounts()) {
			return true;
		}
		
		//fail
		return false;
	}
}
