/*
 * Polls the mediator's current description every frame and rewrites the UILabel only when the
 * string changes, so the label is not rebuilt each frame.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Gear Description Value")]
public class FrontendGearDescriptionValue : MonoBehaviour
{
	public FrontendGearMediator			mediator;

	private string				description		= string.Empty;
	
	void Update()
	{
		string newValue = mediator.GetCurrentDescription();
		if( description != newValue )
		{
			description	= newValue;

			UILabel label		= GetComponent<UILabel>();
			label.text			= description;
			label.MarkAsChanged();
		}
	}
}
