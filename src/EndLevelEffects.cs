/*
 * Plays the end-level audio cue through a sibling CombatEffects component each time the level
 * manager raises its level-cleared event. It subscribes in Start and unsubscribes in OnDestroy.
 */
using UnityEngine;

public class EndLevelEffects : MonoBehaviour 
{	
	// audio
	public AudioCue EndLevelAudioCue;
	
	// Use this for initialization
	private void Start() 
	{
		SingletonBehaviour<LevelManager>.Instance.LevelCleared += new System.Action(OnLevelCleared);
	}
		
	private void OnLevelCleared()
	{
		CombatEffects effects = this.GetComponent<CombatEffects>();

		if (effects != null && EndLevelAudioCue != null)
		{
			effects.PlayAudioCue(EndLevelAudioCue);
		}
	}
	
	private void OnDestroy()
	{
		// Returns early when the level manager instance no longer exists, since there is nothing
		// to unsubscribe from.
		if (SingletonBehaviour<LevelManager>.Instance == null)
			return;
		
		// A new delegate built from the same method compares equal, so this removes the handler
		// added in Start.
		SingletonBehaviour<LevelManager>.Instance.LevelCleared -= new System.Action(OnLevelCleared);
	}
}
