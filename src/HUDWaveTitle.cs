/*
 * Shows the wave title when the HUD reappears. Changes to waveNumber set a request flag only when
 * the wave is above the player's endless start modifier. When HUDUpdates raises OnHUDShow, a
 * coroutine waits for that flag, then sets waveMax from the level and fires the FSM's update
 * event.
 */
using UnityEngine;
using System.Collections;

public class HUDWaveTitle : MonoBehaviour
{
    
    public GameObject   waveObject;
    public HUDNumber 	waveNumber;
	public HUDNumber	waveMax;
	public PlayMakerFSM fsm;
	
	public bool reference_IsNewRecord
	{
		get
		{
			if( myPlayer == null)
			{
				return false;
			}
			
			// True when the current wave is beyond the player's stored highest endless level;
			// false before Start has found the player.
			return waveNumber.IntValue > myPlayer.EndlessHighestLevel;
		}
	}
	
	private int lastWaveNumber;
	private HUDUpdates myManager;
	private bool requestShowWaveLabel = false;

	private CustomisationPlayer myPlayer = null;
	
	void Start()
	{
		// find the HUD Updates
		GameObject hudGameObject = GameObject.Find ("UI Root(Clone)");
		// If the HUD root or its HUDUpdates is missing, Start returns before subscribing and
		// myPlayer stays null.
		if( hudGameObject != null)
		{
			myManager = hudGameObject.GetComponent<HUDUpdates>();
			
			if( myManager == null)
			{
				return;
			}
		}
		else
		{
			return;	
		}

		myPlayer = CustomisationPlayer.GetPersistentInstance();
		
		waveNumber.Changed += TryShowWaveLabel;
		myManager.OnHUDShow += DoShowWaveLabel;


		// Set provider to return value of zero to avoid wave info being shown
    	// without it at the game start
		ResetWaveNumber();
	}
	
	void Update ()
	{
		// Reading IntValue each frame pulls from the provider, and this pull is what raises
		// waveNumber.Changed.
		lastWaveNumber = waveNumber.IntValue;
	}

	void ResetWaveNumber()
	{
		waveNumber.IntProvider =
			() => 0;
	}

	void OnDestroy()
	{
		waveNumber.Changed -= TryShowWaveLabel;
		
		if( myManager != null)
		{
			myManager.OnHUDShow -= DoShowWaveLabel;
		}
	}
	
	void TryShowWaveLabel(float newValue)
	{
		// With a start modifier of 3, wave 3 clears the request and wave 4 sets it.
		if( newValue <= myPlayer.GetEndlessStartModifier())
		{
			requestShowWaveLabel = false;
			return;
			
		}
		
		requestShowWaveLabel = true;
	}
	
	void DoShowWaveLabel()
	{
		StartCoroutine(ShowWaveLabel());
	}
	
	IEnumerator ShowWaveLabel()
	{
		// Waits one frame at a time until a wave change has set the request.
		while( requestShowWaveLabel == false)
		{
			yield return new WaitForEndOfFrame();
		}

		waveMax.IntValue = SingletonBehaviour<LevelManager>.Instance.CalculateNumberOfWavesInLevel();
		
		if( fsm != null)
		{
			fsm.Fsm.Event ("FSM_Event_Update_Wave");
		}

		// Clearing the request makes the next showing wait for a new wave change.
		requestShowWaveLabel = false;
	}
	
}
