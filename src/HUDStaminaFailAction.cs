/*
 * On Start, finds the spawned UI root's menu bar and configures this object's stamina condition
 * action. A failure then enables the stamina-fail panel after a half-second delay that ignores
 * timescale. If the root object or its spawner is missing, it returns without touching the action.
 */
using UnityEngine;

public class HUDStaminaFailAction : MonoBehaviour
{
	GameObject staminaFailPanel = null;
	HUDPrefabSpawner prefabSpawner = null;

	void Start()
	{
		// Looks up the root by the name of a cloned instance, which is where HUDPrefabSpawner
		// keeps menuBar.
		GameObject menuRootObject = GameObject.Find("UI Root(Clone)");

		if( menuRootObject != null )
		{
			prefabSpawner = menuRootObject.GetComponent<HUDPrefabSpawner>();
			if( prefabSpawner == null )
			{
				return; 
			}
			staminaFailPanel = prefabSpawner.menuBar.GetComponent<FrontendStaminaFailContainer>().staminaFailPanel;
		}
		else
		{
			return; 
		}

		FrontendStaminaConditionAction action = GetComponent< FrontendStaminaConditionAction >();
		// Any failure actions already set are replaced by this single entry.
		action.onFailure = new NeededAction[ 1 ];
		NeededAction actionType = new NeededAction();
		actionType.action = NeededAction.What.Enable; 
		actionType.delay = new FrontendDelayTriggerIgnoreTimescale();
		actionType.delay.time = 0.5f;
		actionType.target = staminaFailPanel;
		actionType.delay.Reset();
		action.onFailure[ 0 ] = actionType;
	}
}
