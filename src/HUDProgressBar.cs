using UnityEngine;

public class HUDProgressBar : MonoBehaviour 
{
	/// <summary>
	/// With no challenge set, the label is empty and the bar is at zero.
	/// </summary>
	protected Challenge myChallenge;

	public UILabel progressLabel;
	public UISprite progressBar;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start() 
	{

	}

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	void OnDestroy() 
	{

	}

	/// <summary>
	/// Refreshs the display.
	/// </summary>
	protected void RefreshDisplay()
	{
		SetBarFillWidth();
		SetLabelText();
	}

	/// <summary>
	/// Sets the label text.
	/// </summary>
	protected void SetLabelText()
	{
		string progressP1 = string.Empty;

		if( myChallenge != null )
		{
			if ( myChallenge.type == Challenge.ChallengeType.Survive )
			{
				progressP1 += (int)myChallenge.TimeTaken + "/" + myChallenge.TimeLimit;
			}
			else
			{
				// Despite its name, this holds kills done: required minus left, capped at
				// required; e.g. 10 required and 3 left show "7/10".
				int killsToGo = myChallenge.SuccessesRequired - myChallenge.SuccessesLeft;
				if( killsToGo > myChallenge.SuccessesRequired )
					killsToGo = myChallenge.SuccessesRequired;
				progressP1 += killsToGo + "/" + myChallenge.SuccessesRequired;
			}
		}

		progressLabel.text = progressP1;
		progressLabel.MarkAsChanged();
	}
	/// <summary>
	/// Sets the width of the bar fill.
	/// </summary>
	protected void SetBarFillWidth()
	{
		float fillPercent = 0.0f;

		if( myChallenge != null )
		{
			if ( myChallenge.type == Challenge.ChallengeType.Survive )
			{
				// Survive challenges fill by elapsed over limit, capped at 1; e.g. 12 of 30 seconds
				// gives 0.4.
				fillPercent = myChallenge.TimeTaken / myChallenge.TimeLimit;
				if( fillPercent > 1.0f )
					fillPercent = 1.0f;
			}
			else
			{
				// A challenge with zero successes required divides by zero here.
				fillPercent = (float)( myChallenge.SuccessesRequired - myChallenge.SuccessesLeft ) / (float)( myChallenge.SuccessesRequired );
				if( fillPercent > 1.0f )
					fillPercent = 1.0f;
			}
		}

		progressBar.fillAmount = fillPercent;
	}

	public virtual void SetChallenge( Challenge challenge )
	{
		myChallenge = challenge;
		RefreshDisplay();
	}
}
