/*
 * Button component that, when clicked, passes its stored ButtonResponse to the callback set by
 * SetOnClickCallback. The response defaults to BR_Acknowledge, and a click does nothing if no
 * callback has been set.
 */
using UnityEngine;

public class IGMButton : MonoBehaviour 
{
	public delegate void CallbackOnClick(IGMManager.ButtonResponse buttonResponse);
	CallbackOnClick callback = null;
	IGMManager.ButtonResponse response = IGMManager.ButtonResponse.BR_Acknowledge;
	
	public void SetOnClickCallback(CallbackOnClick newCallback, IGMManager.ButtonResponse newResponse)
	{
		callback = newCallback;
		response = newResponse;
	}
	
	void OnClick()
	{
		if(callback != null)
		{
			callback.Invoke(response);
		}
	}
}
