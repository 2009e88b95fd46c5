using UnityEngine;

public class FrontendGearStarPanel : MonoBehaviour
{
	private int starPrice;

	/// <summary>
	/// Price is read each time the panel is enabled, so it follows the currently selected gear.
	/// </summary>
	private void OnEnable()
	{
		FrontendGearMediator fromCustomisationCentral = FrontendGearMediator.GetFromCustomisationCentral();
		this.starPrice = fromCustomisationCentral.GetStarPrice();
		Transform transform = base.transform.FindChild("Label_Stars");
		// The Label_Stars child is optional; without it nothing is written.
		if (transform != null)
		{
			UILabel component = transform.gameObject.GetComponent<UILabel>();
			component.text = this.starPrice.ToString();
			component.MarkAsChanged();
		}
	}
}
