using UnityEngine;

[AddComponentMenu("Frontend/Checkbox Toggle Sound")]

public class FrontendUICheckboxToggleSound : UIPlaySound 
{
	public AudioClip toggleOnSound;
	public AudioClip toggleOffSound;
		
	// Overridden the OnClick message, so we can play toggle sound correctly
	void OnClick () 
	{
		UICheckbox checkBox = gameObject.GetComponent<UICheckbox>();
		if(checkBox == null)
		{
			return;
		}
		
		// The sound follows the state read at this point, so it depends on the checkbox having
		// already toggled by then.
		if( checkBox.isChecked == true )
		{
			NGUITools.PlaySound (toggleOnSound);			
		}
		else
		{
			NGUITools.PlaySound (toggleOffSound);	
		}
	}
}
