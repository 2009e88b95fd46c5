using UnityEngine;

//This thing always triggers for F2P (default accessory leads to >1)
public class IGM_HasAnyVest : IGMConditionEvent
{
	public override bool Evaluate( UnityEngine.GameObject owner )
	{
		CustomisationPlayer persistentInstance = CustomisationPlayer.GetPersistentInstance();
		// The threshold is above one because the default clothing item is always owned.
		return persistentInstance.GetNumOwnedClothes() > 1;
	}
}
