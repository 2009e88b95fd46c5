/*
 * Action that simulates a click on a named scene object by sending it an OnClick message on OK or
 * Yes; No does nothing.
 */
using UnityEngine;

public class IGMCustomUIAction : IGMAction
{
	string mButtonUIName;
	
	public IGMCustomUIAction(string buttonUIName)
	{
		mButtonUIName = buttonUIName;
	}

    void DoAction()
    {
		// look for loaded object:
        GameObject uiButton = GameObject.Find(mButtonUIName);
		// If no active object has that name, the action does nothing.
		if(uiButton != null)
		{
			// this gets funky: we support onClick or an IIGMCustomUIActionConditioner
			IIGMCustomUIActionConditioner provider = uiButton.GetInterfaceComponent<IIGMCustomUIActionConditioner>();
			// With a conditioner component, the click is sent only when IsActionValid returns
			// true, and OnFailureFallback runs otherwise. Without one, the click is always sent.
			if (provider != null)
			{
				if(provider.IsActionValid() == true)
				{
					uiButton.SendMessage("OnClick");
				}
				else
				{
					// call onFailure:
					provider.OnFailureFallback();
				}
			}
			else
			{
				// otherwise execute:
            	uiButton.SendMessage("OnClick");
			}
		}
    }

	public override void CompleteActionOKResponse()
	{
        DoAction();
	}
	
	public override void CompleteActionYesResponse()
	{
        DoAction();
	}
	
	public override void CompleteActionNoResponse()
	{
	}
}
