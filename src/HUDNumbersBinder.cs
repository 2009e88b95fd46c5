using UnityEngine;

/// <summary>
/// Points the shared HUDNumber assets at live sources. Every Bind overload has a matching UnBind
/// that must be called with the same object.
/// </summary>
public class HUDNumbersBinder
{
	public HUDNumbersBinder(HUDNumbersBinderParameters parameters)
	{
		NumberOfEnemiesLeftToKill = parameters.NumberOfEnemiesLeftToKill;
		StaminaLeft = parameters.StaminaLeft;
		WaveIndex = parameters.WaveIndex;
	}
	
	public void Bind(LevelFlowFactory flowFactory)
	{
		flowFactory.FlowConstructed += OnFlowConstructed;
	}

	public void UnBind(LevelFlowFactory flowFactory)
	{
		flowFactory.FlowConstructed -= OnFlowConstructed;
	}
	
	public void Bind(StaminaBridge staminaBridge)
	{
		// The lambda holds on to staminaBridge, so it must be unbound before that bridge goes
		// away.
		StaminaLeft.IntProvider = () => staminaBridge.CurrentStamina;
	}
	
	public void UnBind(StaminaBridge staminaBridge)
	{
		StaminaLeft.IntProvider = null;
	}
	
	public void Bind(TutorialManager tutorialManager)
	{
		OnWaveNumberUpdated += tutorialManager.UpdateWaveNumber;
	}
	
	public void UnBind(TutorialManager tutorialManager)
	{
		OnWaveNumberUpdated -= tutorialManager.UpdateWaveNumber;
	}
	
	/// <summary>
	/// Only linear wave flows move the wave counter. Any other flow type leaves the HUD numbers
	/// untouched.
	/// </summary>
	private void OnFlowConstructed(LevelFlow newFlow)
	{
		//ignore flowless for hud
		if(newFlow is LevelFlowLinearWave)
		{
			BindWaveNumbers(newFlow as LevelFlowLinearWave);
		}
	}
	
	private void BindWaveNumbers(LevelFlowLinearWave flow)
	{
		// The next wave number is captured once here, so the provider keeps returning it until
		// another flow is built. A WaveIndex of 0 displays wave 1.
		var nextWave = WaveIndex.IntValue + 1;
		
		WaveIndex.IntProvider = () => nextWave;
		WaveIndex.update ();
		
		// This is null until a tutorial manager has been bound.
		if(OnWaveNumberUpdated != null)
		{
			OnWaveNumberUpdated(nextWave);
		}
	}

	private HUDNumber NumberOfEnemiesLeftToKill;
	private HUDNumber StaminaLeft;
	private HUDNumber WaveIndex;

	//intent: Used to communicate new waves to the outside world. Right now, only used to communicate
	//wave updates to the tutorial, but if we ever wanted to expand this to WAR, we could use this "callback's"
	//support for multiple bindings
	private System.Action<int> OnWaveNumberUpdated;


	public int GetWaveNumber()
	{
		return WaveIndex.IntValue;
	}
}
