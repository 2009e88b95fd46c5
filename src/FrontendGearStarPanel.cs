/*
 * Each time it is enabled, reads the star price from the shared gear mediator and writes it into
 * the child Label_Stars, if that child exists.
 */
using UnityEngine;

public class FrontendGearStarPanel : MonoBehaviour
{
	private int starPrice;

	private void OnEnable()
	{
		FrontendGearMediator gearMediator = FrontendGearMediator.GetFromCustomisationCentral();
		this.starPrice = gearMediator.GetStarPrice();
		Transform starsTransform = base.transform.FindChild("Label_Stars");
		if (starsTransform != null)
		{
			UILabel starsLabel = starsTransform.gameObject.GetComponent<UILabel>();
			starsLabel.text = this.starPrice.ToString();
			starsLabel.MarkAsChanged();
		}
	}
}
