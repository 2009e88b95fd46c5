using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// True when every tattoo is owned; an empty tattoo list also yields true.
/// </summary>
public class IGM_HasAllTattoos : IGMConditionEvent
{
	public override bool Evaluate( UnityEngine.GameObject owner )
	{
		UnityEngine.GameObject goCustomisation = UnityEngine.GameObject.Find("CustomisationCentral");
		if (!goCustomisation) {
			return false;
		}
		
		CustomisationPlayer persistentInstance = CustomisationPlayer.GetPersistentInstance();
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		
		List<CustomisationMgr.GearItem> gear = customisationMgr.GetAllGearOfType( CustomisationPlayer.GearType.Tattoos );
		foreach (var currGear in gear) {
			if (!persistentInstance.IsGearOwned(currGear.uniqueTag, CustomisationPlayer.GearType.Tattoos)) {
				return false;
			}
		}
		
		return true;
	}
}
