/*
 * Keeps each scroll button's UIButton enabled only while its step would stay inside the tower.
 * Start registers itself with every listed button and sets each button's first state. The buttons
 * call SetVisibility again after each press, and OnEnable refreshes all of them.
 */
using UnityEngine;

public class FrontendWireframeTowerScrollVisibility : MonoBehaviour
{
	public FrontendWireframeTowerScroll[] scrollButtons;

	private void Start()
	{
		foreach (FrontendWireframeTowerScroll frontendWireframeTowerScroll in scrollButtons)
		{
			if (!(frontendWireframeTowerScroll == null))
			{
				frontendWireframeTowerScroll.RegisterVisibilityController(this);
				SetVisibility(frontendWireframeTowerScroll);
			}
		}
	}

	private void OnEnable()
	{
		// Null entries are safe here because SetVisibility returns early on null.
		foreach (FrontendWireframeTowerScroll thisScrollButton in scrollButtons)
		{
			SetVisibility(thisScrollButton);
		}
	}

	/// <summary>
	/// Acts only on buttons in this controller's own list. isEnabled is written only when it
	/// differs from the button's desired visibility.
	/// </summary>
	public void SetVisibility(FrontendWireframeTowerScroll myScroll)
	{
		if (myScroll == null)
		{
			return;
		}
		foreach (FrontendWireframeTowerScroll frontendWireframeTowerScroll in scrollButtons)
		{
			if (!(frontendWireframeTowerScroll == null) && myScroll == frontendWireframeTowerScroll)
			{
				UIButton button = frontendWireframeTowerScroll.gameObject.GetComponent<UIButton>();
				if (button != null && button.isEnabled != frontendWireframeTowerScroll.GetDesiredVisibility())
				{
					button.isEnabled = frontendWireframeTowerScroll.GetDesiredVisibility();
				}
			}
		}
	}

	private void OnDestroy()
	{
	}
}
