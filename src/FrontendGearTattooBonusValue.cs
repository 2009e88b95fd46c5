/*
 * Shows the current tattoo bonus in its label, rewriting the text only when the mediator's value
 * changes.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Gear Tattoo Bonus Value")]
public class FrontendGearTattooBonusValue : MonoBehaviour
{
	private FrontendGearMediator myMediator;

	private UILabel myLabel;

	private int writtenValue;

	private void Start()
	{
		this.myMediator = FrontendGearMediator.GetFromCustomisationCentral();
		this.myLabel = base.GetComponent<UILabel>();
	}

	private void Update()
	{
		int currentTattooBonus = this.myMediator.GetCurrentTattooBonus();
		if (currentTattooBonus != this.writtenValue)
		{
			// Digit grouping applies, e.g. 12345 shows as 12,345. A bonus of 0 equals the starting
			// writtenValue, so it is never written.
			this.myLabel.text = "[FFFFFF]{[-]" + string.Format("{0:n0}", currentTattooBonus);
			this.myLabel.MarkAsChanged();
			this.writtenValue = currentTattooBonus;
		}
	}
}
