/*
 * Forwards chain toggle and skip requests to a UITweener and a FrontendRewardXP on the same
 * object, each only when Start found exactly one component of that type.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Chainable")]
public class FrontendChainableAdapter : MonoBehaviour
{
	private UITweener myTweener;
	private bool isTweener;
	private FrontendRewardXP myXPController;
	private bool isXPControl;
	
	public void ToggleChainer()
	{
		if (isTweener)
		{
			myTweener.Toggle();
		}
		if (isXPControl)
		{
			myXPController.AwardXP();
		}
	}
	
	public void ForceSkip()
	{
		if (isTweener)
		{
			myTweener.SkipToEnd();
		}
		if (isXPControl)
		{
			myXPController.ForceSkipping();
		}
	}
	
	// Use this for initialization
	void Start()
	{
		UITweener[] myTweeners = this.GetComponents<UITweener>();
		// With zero or several tweeners the flag stays false, and this adapter never drives any of
		// them.
		if (myTweeners.Length == 1)
		{
			myTweener = myTweeners[0];
			isTweener = true;
		}
		
		FrontendRewardXP[] myXPControllers = this.GetComponents<FrontendRewardXP>();
		if (myXPControllers.Length == 1)
		{
			myXPController = myXPControllers[0];
			isXPControl = true;
		}
		
	}
	
	// Update is called once per frame
	void Update()
	{
	}
}
