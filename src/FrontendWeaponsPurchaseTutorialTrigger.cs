/*
 * On click, records the default weapon type name as the mediator's prompted item and arms a delay.
 * When the delay fires, or the object is disabled while it is pending, the mediator gets this
 * object's tutorial-complete target.
 */
using UnityEngine;

public class FrontendWeaponsPurchaseTutorialTrigger : MonoBehaviour 
{
	public GameObject onWeaponPurchaseTrigger;
	public FrontendDelayTrigger delay = new FrontendDelayTrigger();

	void Update()
	{
		if (delay.IsTriggered())
		{
			Trigger();
		}
	}
	
	void OnClick()
	{
		// The prompted item is set at once, and only the tutorial-complete object waits for the
		// delay.
		FrontendWeaponsMediator.GetFromCustomisationCentral().promptedItem = CustomisationMgr.GetFromCustomisationCentral().GetDefaultWeaponTypeName();
		delay.Set();
	}

	void OnDisable()
	{
		// A pending trigger fires when disabled, so it is not dropped.
		if (delay.IsSet())
		{
			Trigger();
		}
	}

	void Trigger()
	{
		delay.Reset();
		FrontendWeaponsMediator.GetFromCustomisationCentral().tutorialCompleteObject = onWeaponPurchaseTrigger;
	}
}
