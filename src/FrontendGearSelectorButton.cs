/*
 * Marks one gear item in a selection list by its unique tag and, when clicked, hands that tag to
 * its assigned mediator.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Gear Selector Button")]
public class FrontendGearSelectorButton : MonoBehaviour, IFrontendSelectorButton
{
	public FrontendGearMediator mediator;

	public string uniqueTag;

	public bool isComingSoon;

	public string GetUniqueTag()
	{
		return this.uniqueTag;
	}

	private void OnClick()
	{
		this.mediator.OnSelectorButtonClick(this.uniqueTag);
	}
}
