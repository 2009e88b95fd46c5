/*
 * Button that claims its assigned challenge through the mediator after a delay: a click arms the
 * delay trigger, and Update claims once the trigger fires, resetting it first. SetChallenge stores
 * the challenge, enables or disables the button from its completion state, and labels it Collect
 * or Reward.
 */
using UnityEngine;

public class FrontendChallengeClaimButton : MonoBehaviour
{
	/// <summary>
	/// Write-only setter that looks up the mediator component on the given object; null keeps the
	/// current mediator.
	/// </summary>
	public UnityEngine.GameObject mediatorObj
	{
		set
		{
			if (value != null)
			{
				mediator = value.GetComponent<FrontendChallengeMediator>();
			}
		}
	}

	public FrontendChallengeMediator mediator;

	public FrontendDelayTrigger delay;

	private Challenge myChallenge;

	public UILabel collectLabel;

	private FrontendEffectsButtonTrigger fxTrigger;

	// Use this for initialization
	void Start()
	{
		delay.Reset();
		fxTrigger = GetComponent<FrontendEffectsButtonTrigger>();
	}

	// Update is called once per frame
	void Update()
	{
		if (delay.IsTriggered())
		{
			Trigger();
		}
	}

	void OnClick()
	{
		delay.Set();
	}

	void OnDisable()
	{
	}

	private void Trigger()
	{
		delay.Reset();
		bool claimed = mediator.RequestClaimChallenge(myChallenge);
	}

	public void SetChallenge(Challenge newChallenge)
	{
		myChallenge = newChallenge;

		// A disabled button is re-enabled only through its collider and colour, and the colour
		// update is skipped when the default colour is clear.
		if (!GetComponent<UIButton>().isEnabled && myChallenge.Completed)
		{
			GetComponent<BoxCollider>().enabled = true;

			if (GetComponent<UIButton>().defaultColor != Color.clear)
			{
				GetComponent<UIButton>().UpdateColor(true, true);
			}
		}
		else
		if (GetComponent<UIButton>().isEnabled && !myChallenge.Completed)
		{
			GetComponent<UIButton>().isEnabled = false;
		}

		if (myChallenge.Completed)
		{
			collectLabel.text = Localization.instance.Get("Collect");
			collectLabel.MarkAsChanged();
		}
		else
		{
			collectLabel.text = Localization.instance.Get("Reward");
			collectLabel.MarkAsChanged();
		}
	}

	public bool HasChallenge()
	{
		return myChallenge != null;
	}
}
