/*
 * Click handler that calls Skip on the objective display, but only while the display is not
 * already skipping and its tween chain is still running.
 */
using UnityEngine;

public class HUDSkipObjectiveDisplay : MonoBehaviour
{
	HUDObjectiveDisplay display;

	public GameObject parentDisplay;

	// Use this for initialization
	void Start() 
	{
		display = parentDisplay.GetComponent< HUDObjectiveDisplay >();
	}

	void OnClick()
	{
		if( display != null && display.IsSkipping == false && display.AreTweenersFinished() == false)
		{
			display.Skip();
		}
	}
}
