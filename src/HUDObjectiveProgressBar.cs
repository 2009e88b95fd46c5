/*
 * Progress bar that keeps the last non-null challenge given to it and redraws through
 * RefreshDisplay. A null challenge is ignored and the old one stays shown.
 */
using UnityEngine;

public class HUDObjectiveProgressBar : HUDProgressBar
{
	void Start()
	{
	}
	
	public override void SetChallenge(Challenge challenge)
	{
		if(challenge == null)
		{
			return;
		}
		
		myChallenge = challenge;
		
		RefreshDisplay();
	}
	
	void OnChallengeUpdate(Challenge challenge)
	{
		if(challenge == myChallenge && myChallenge != null)
		{
			RefreshDisplay();
		}
	}
	
	void OnDestroy()
	{
		Destroy();
	}
	
	void Destroy()
	{
	}
}
