using UnityEngine;

/// <summary>
/// A button that will enable a UI panel and/or camera on the Customisation Hangar.
/// </summary>
[AddComponentMenu("Frontend/Dojo Enable Button")]
public class FrontendDojoEnableButton : MonoBehaviour
{
	FrontendDojoMediator myMediator;

	public FrontendDelayTrigger delay;
	
	void Start()
	{
		myMediator = FrontendDojoMediator.GetFromCustomisationCentral();
		delay.Reset();
	}
		
	void Update()
	{
		if(delay.IsTriggered())
		{
			Trigger();
		}
	}

	void OnClick()
	{
		// A click only arms the delay. The panel is enabled from Update once the delay fires.
		delay.Set();
	}

	void Trigger()
	{
		myMediator.EnableUI();
		// Reset so each click enables the UI only once.
		delay.Reset();
	}

}
