/*
 * Forwards a click to the assigned gear mediator with this button's gear class.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Gear Class Select")]
public class FrontendGearClassSelectButton : MonoBehaviour
{
	public FrontendGearMediator	mediator;
	public CustomisationPlayer.GearType		gearClass;
		
	void OnClick()
	{
		mediator.OnClassButtonClick(gearClass);
	}	
}
