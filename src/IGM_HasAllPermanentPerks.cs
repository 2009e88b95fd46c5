using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// True when no non-stamina permanent perk can still be bought. An empty catalogue also gives true.
/// </summary>
public class IGM_HasAllPermanentPerks : IGMConditionEvent
{
	public override bool Evaluate( UnityEngine.GameObject owner )
	{
		UnityEngine.GameObject goCustomisation = UnityEngine.GameObject.Find("CustomisationCentral");
		if (!goCustomisation) {
			return false;
		}
		
		CustomisationPlayer persistentInstance = CustomisationPlayer.GetPersistentInstance();
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		List<CustomisationMgr.ConsumableGroup> permanentConsumables = customisationMgr.FindAllPermanentConsumables();
		foreach (var currPerkGroup in permanentConsumables) {
			foreach (var currPerk in currPerkGroup.consumables) {
				// A perk that can still be bought means the set is incomplete, unless it is the
				// stamina perk.
				if (persistentInstance.CanItemBeBought(currPerkGroup.effect, currPerk)) {
					//stamina perk does not count
					if (currPerkGroup.effect == CustomisationMgr.ConsumedEffect.Stamina) {
						continue;
					}
					return false;
				}
			}
		}
		
		return true;
	}
}
