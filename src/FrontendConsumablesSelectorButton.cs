/*
 * Stores the mediator and consumable effect given by SetGlue and forwards each click to the
 * mediator with that effect. SetGlue must run before a click.
 */
using UnityEngine;

public class FrontendConsumablesSelectorButton : MonoBehaviour, IFrontendSelectorButton
{
	FrontendConsumablesMediator mediator;
	CustomisationMgr.ConsumedEffect effect;

	public void SetGlue(FrontendConsumablesMediator inMediator,
		CustomisationMgr.ConsumedEffect inEffect)
	{
		mediator = inMediator;
		effect = inEffect;
	}

	public CustomisationMgr.ConsumedEffect GetEffect()
	{
		return effect;
	}

	void OnClick()
	{
		mediator.OnSelectorButtonClick(effect);
	}
}
