/*
 * Button click handler that marks the persistent player's first twenty minutes as complete.
 */
using UnityEngine;

public class FrontendDebugCompleteUX : MonoBehaviour {
	
	void OnClick()
	{
		CustomisationPlayer.GetPersistentInstance().CompleteFirstTwentyMinutes();
	}
}
