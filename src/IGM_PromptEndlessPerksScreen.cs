/*
 * Opens the endless-mode perk prompt and, once the map scene has loaded, records an optional perk
 * discount and clicks the promotion object. Execute starts the flow, and Finish runs only as the
 * LoadMapScreen callback.
 */
using UnityEngine;

public class IGM_PromptEndlessPerksScreen : IGMActionEvent
{
	public string perkUniqueID;
	public float discount = 0;

	public IGM_PromptEndlessPerksScreen()
	{}

	public override bool Execute()
	{
		SingletonBehaviour<LevelManager>.Instance.SetLatestLevelData(0, 0, 0, true );
		SingletonBehaviour<LevelManager>.Instance.PromptEndlessModePerks();

        // If the map scene is already loaded, no load happens, so Finish and its discount are not
        // run.
        if(Application.loadedLevelName != "MapScreen"){
            SingletonBehaviour<LevelManager>.Instance.LoadMapScreen(Finish);
        }
		return true;
	}

	private void Finish()
	{
		CustomisationPlayer p = CustomisationPlayer.GetPersistentInstance();
		FrontendPerkDiscountContainer discountContainer = p.GetPerkDiscountContainer();

		GameObject perk = GameObject.Find("To_Pick_Perks_Endless_Promotion");
		if(perk != null)
		{
			if(discount != 0f)
				discountContainer.AddDiscount(perkUniqueID, discount);

			//spawn the to_pick_endless_promotion
			perk.SendMessage("OnClick");
		}
	}
}
