/*
 * Tells the manager when this popup panel is shown or hidden, so queued chain actions wait until
 * no panel is enabled.
 */
using UnityEngine;

public class IGMPanel : MonoBehaviour
{
	public enum ButtonsType
	{
		YesNoChoice,
		OnlyOK
	}
	public ButtonsType panelType = ButtonsType.OnlyOK;
	
	void OnEnable()
	{
		IGMManager theManager = IGMManager.GetFromInGameMessaging();
		if(theManager != null)
		{
			IGMManager.GetFromInGameMessaging().OnIGMPanelEnable();
		}
	}
	
	void OnDisable()
	{
		IGMManager theManager = IGMManager.GetFromInGameMessaging();
		if(theManager != null)
		{
			IGMManager.GetFromInGameMessaging().OnIGMPanelDisable();
		}
	}
}
