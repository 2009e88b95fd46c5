/*
 * Shows the current gear item's display name on this object's UILabel, rewriting the label only
 * when the name changes.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Gear Name Value")]
public class FrontendGearNameValue : MonoBehaviour 
{
	public FrontendGearMediator 	mediator;
	string							displayName = string.Empty;

	void Update()
	{
		string refresh = mediator.GetCurrentDisplayName();
		if(displayName != refresh)
		{
			displayName = refresh;

			UILabel 	label = GetComponent<UILabel>();
			label.text = displayName;
			label.MarkAsChanged();
		}
	}
}
