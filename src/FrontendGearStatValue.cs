/*
 * Sets its sprite's fill amount every frame to the mediator's ratio for the chosen stat, so the
 * bar follows whichever gear is current.
 */
using UnityEngine;

public class FrontendGearStatValue : MonoBehaviour
{
	private FrontendGearMediator myMediator;

	private UISprite myFilledSprite;

	public FrontendGearMediator.GearStatEnum whichStat;

	private void Start()
	{
		this.myMediator = FrontendGearMediator.GetFromCustomisationCentral();
		this.myFilledSprite = base.GetComponent<UISprite>();
	}

	private void Update()
	{
		this.myFilledSprite.fillAmount = this.myMediator.GetCurrentGearStatRatio(this.whichStat);
	}
}
