using UnityEngine;
using System.Timers;

/// <summary>
/// I trigger when the district complete reward panel is dismissed
/// </summary>
public class FrontendRewardDistrictCompleteButton : MonoBehaviour
{
	private FrontendRewardMediator myMediator;
	public FrontendDelayTrigger delay ;
	
	private void Start()
	{
		// Clears any pending trigger left over from before the panel was shown.
		delay.Reset();
		// Looked up once at Start; Trigger calls it with no null check, so the mediator must be
		// found.
		myMediator = FrontendRewardMediator.GetFromCustomisationCentral();
	}

	private void Update()
	{
		if( delay.IsTriggered() )
			Trigger();
	}
	
	private void OnClick()
	{
		delay.Set();
	}
	
	private void Trigger()
	{	
		myMediator.OnDistrictCompletePanelDone();
		delay.Reset();
	}

}
