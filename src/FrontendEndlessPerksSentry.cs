/*
 * Menu hooks for endless perks. DoMenuExit drops every pending perk discount on the persistent
 * player. DoPerksLoadout applies the perk loadout for the current level type and, when a local
 * player exists, rebuilds its initialization data to set up damage tokens. Both do nothing without
 * a persistent player.
 */
using UnityEngine;

public class FrontendEndlessPerksSentry : MonoBehaviour
{
	public void DoMenuExit()
	{
		CustomisationPlayer persistentInstance = CustomisationPlayer.GetPersistentInstance();
		if (persistentInstance != null)
		{
			FrontendPerkDiscountContainer perkDiscountContainer = persistentInstance.GetPerkDiscountContainer();
			perkDiscountContainer.ClearDiscounts();
		}
	}

	private void DoPerksLoadout()
	{
		CustomisationPlayer persistentInstance = CustomisationPlayer.GetPersistentInstance();
		if (persistentInstance != null)
		{
			persistentInstance.DoPerksLoadout(SingletonBehaviour<LevelManager>.Instance.CurrentLevelType);
			if (PlayerController.LocalPlayer != null)
			{
				PlayerInitializationData playerInitializationData = new PlayerInitializationData();
				persistentInstance.FillPlayerInitializationData(playerInitializationData);
				PlayerController.LocalPlayer.SetupPlayerDamageTokens(playerInitializationData);
			}
		}
	}
}
