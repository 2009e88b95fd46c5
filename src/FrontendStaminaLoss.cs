/*
 * Shows stamina as a sprite fill and plays one particle per point spent. It keeps a local stamina
 * count, seeded from the bridge in Start and after each level load, and updated by the bridge's
 * StaminaChanged event for its own mode. Update sets the fill from local over max. OnCommitToFight
 * lowers the local count by the level's cost and plays particles for the slots being emptied. The
 * handler is removed in OnDestroy.
 */
using UnityEngine;

public class FrontendStaminaLoss : MonoBehaviour 
{
	public HUDNumber currentNumber;
	public HUDNumber maxNumber;
	/// <summary>
	/// Stored as a float so the fill division in Update is not integer division.
	/// </summary>
	private float moddedCurrentNumber = 0;

	public ParticleSystem[] staminaLossParticles;
	
	private UISprite filledSprite = null;
	
	public Mode forGameMode;
	
	private void Start()
	{
		filledSprite = gameObject.GetComponent<UISprite>();
		
		if (SingletonBehaviour<StaminaBridge>.Instance != null)
		{
			SingletonBehaviour<StaminaBridge>.Instance.StaminaChanged += SetModdedNumber;	
			moddedCurrentNumber = SingletonBehaviour<StaminaBridge>.Instance.GetCurrentStamina(forGameMode);
		}
	}

	private void SetModdedNumber (int newValue, Mode mode)
	{
		// Changes for other game modes are ignored.
		if(forGameMode != mode)
		{
			return;
		}
		moddedCurrentNumber = newValue;
	}

	private void Update()
	{		
		if (SingletonBehaviour<StaminaBridge>.Instance == null)
		{
			return;
		}
		// Example: 3 of a maximum 5 gives a fill of 0.6.
		filledSprite.fillAmount = Mathf.Clamp01(moddedCurrentNumber / SingletonBehaviour<StaminaBridge>.Instance.GetMaxStamina(forGameMode));
	}

    public void OnCommitToFight()
    {
        if(!SingletonBehaviour<StaminaBridge>.Instance.ShouldTakeStaminaFromMap())
        {
            return;
        }

        bool isEndless = SingletonBehaviour<LevelManager>.Instance.LastTowerVisitedLevel.IsEndless;
        int levelStaminaReductionValue = SingletonBehaviour<StaminaBridge>.Instance.NormalStaminaReduction;

        if (isEndless)
        {
            levelStaminaReductionValue = SingletonBehaviour<StaminaBridge>.Instance.EndlessStaminaReduction;
        }


        // If stamina is below the cost, no particles play and nothing is subtracted.
        if (moddedCurrentNumber < levelStaminaReductionValue)
        {
            return;
        }
        
        // Needs the count to be at most the number of particles, so the highest index used, count
        // minus 1, stays in range.
        if (moddedCurrentNumber - 1 >= staminaLossParticles.Length)
        {
            return;
        }
        
        // Example: count 5 and cost 2 play indices 4 and 3, leaving the count at 3.
        for (int i = 0; i < levelStaminaReductionValue; i++)
        {
            ParticleSystem loosingStamina = staminaLossParticles[(int)moddedCurrentNumber - (i + 1)];
            loosingStamina.Play();
        }

        // Only the local count is lowered here.
        moddedCurrentNumber -= levelStaminaReductionValue;
    }

    private void OnLevelWasLoaded()
    {
		if (SingletonBehaviour<StaminaBridge>.Instance != null)
		{
			moddedCurrentNumber = SingletonBehaviour<StaminaBridge>.Instance.GetCurrentStamina(forGameMode);
		}
	}
	
	private void OnDestroy()
	{
		if (SingletonBehaviour<StaminaBridge>.Instance != null)
		{
			SingletonBehaviour<StaminaBridge>.Instance.StaminaChanged -= SetModdedNumber;	
		}
	}
}
