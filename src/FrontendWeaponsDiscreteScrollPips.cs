using UnityEngine;

public class FrontendWeaponsDiscreteScrollPips : FrontendDiscreteScrollPips
{
	// essentially it's just an override to inform the customisation central of our existence
	
	protected override void OnStart()
	{
		// Registering hooks these pips to the mediator; everything else comes from the base class.
		FrontendWeaponsMediator.GetFromCustomisationCentral().Register(this);
	}
}
