using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// True when every clothing item is owned; an empty list also yields true.
/// </summary>
public class IGM_HasAllVests : IGMConditionEvent
{
	public override bool Evaluate( UnityEngine.GameObject owner )
	{
		UnityEngine.GameObject goCustomisation = UnityEngine.GameObject.Find("CustomisationCentral");
		if (!goCustomisation) {
			return false;
		}
		
		CustomisationPlayer persistentInstance = CustomisationPlayer.GetPersistentInstance();
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		
		//Clothes
		List<CustomisationMgr.GearItem> gear = customisationMgr.GetAllGearOfType( CustomisationPlayer.GearType.Clothing );
		foreach (var currGear in gear) {
			if (!persistentInstance.IsGearOwned(currGear.uniqueTag, CustomisationPlayer.GearType.Clothing)) {
				return false;
			}
		}
		
		return true;
	}
}
