/*
 * Execute reports success and does nothing else. Finish records a nonzero discount under swrveId
 * in the player's discount container.
 */
using UnityEngine;

public class IGM_PromptValuePackScreen : IGMActionEvent
{
	public string 	swrveId;
	public float 	discount;

	public IGM_PromptValuePackScreen()
	{}

	public override bool Execute()
	{
		return true;
	}

	private void Finish()
	{
		CustomisationPlayer p = CustomisationPlayer.GetPersistentInstance();
		FrontendDiscountContainer discountContainer = p.GetDiscountContainer();

		if(discount != 0f)
			discountContainer.AddDiscount(swrveId, discount);
	}
}
