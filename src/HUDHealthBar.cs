/*
 * Drives the health bar sprite and a low-health warning loop from the local player's CombatHealth
 * events, and falls back to saved health data when there is no local player. Awake hands
 * PlayerController a register/unregister pair, and registration hooks the health, damage, death
 * and level-end events. Each health change sets the fill amount and the stage colours. Crossing
 * below the audio threshold starts a looping sound, and Update fades its volume along a curve
 * until the fade time runs out. Death, level end, destroy and fade end all stop the loop and null
 * the field, so it is stopped only once.
 */
using UnityEngine;

[AddComponentMenu("HUD/Health Bar")]
public class HUDHealthBar : MonoBehaviour
{
    [SerializeField]
    private HUDHealthBarParameters m_Parameters;
    [SerializeField]
    private UISprite m_HealthForeground;
    [SerializeField]
    private UISprite m_HealthBackground;

    [SerializeField]
    private GameObject m_TakeDamageFlashPrefab;
    [SerializeField]
    private Transform m_TakeDamageFlashAttachmentPoint;

	/// <summary>
	/// Non-null only while the low-health loop is playing; the start condition in
	/// OnPlayerHealthChanged needs it null, so every stop path clears it.
	/// </summary>
	private AudioSource lowHealthLoopSource;
	/// <summary>
	/// Taken from real time, so the fade in Update ignores the game's time scale.
	/// </summary>
	private float LowHealthStartedTime;
    

    private void OnPlayerSavedHealthChanged()
    {
        // If the local player exists then they'll update the health bar
        if (PlayerController.LocalPlayer == null)
        {
            SetPlayerHealth(SaveData.PlayerSaveData.HealthFactor);
        }
    }

    private void OnPlayerHealthChanged( CombatHealth playerHealth, float oldhealth )
    {
        SetPlayerHealth(playerHealth.CurrentHealthFactor);

		// Starts the loop only on a downward crossing of the threshold: with threshold 25 and max
		// 200, a hit from 60 (30%) to 40 (20%) starts it, but a later hit from 40 to 30 does not
		// because the old value was already at 20%; zero health is excluded.
		if (playerHealth.CurrentHealthPercent <= m_Parameters.HealthValueToPlayAudio && playerHealth.CurrentHealthPercent > 0 && lowHealthLoopSource == null && (oldhealth/playerHealth.MaxHealth)*100 > m_Parameters.HealthValueToPlayAudio)
		{
			LowHealthStartedTime = Time.realtimeSinceStartup;
			lowHealthLoopSource = FrontendUtils.PlayLoopingSound(m_Parameters.LowHealthAudio);
		}
		else if (lowHealthLoopSource != null && playerHealth.CurrentHealthPercent >= m_Parameters.HealthValueToPlayAudio)
		{
			FrontendUtils.StopLoopingSound(lowHealthLoopSource);
			lowHealthLoopSource = null;
		}
    }

    private void OnPlayerTakeDamage( CombatHealth playerHealth, float damage )
    {
        // A new flash is spawned for every damage event; its pose is copied from the attachment
        // point before parenting so it starts aligned.
        var damageFlashGo = Instantiate( m_TakeDamageFlashPrefab ) as GameObject;
        damageFlashGo.transform.position = m_TakeDamageFlashAttachmentPoint.position;
        damageFlashGo.transform.rotation = m_TakeDamageFlashAttachmentPoint.rotation;
        damageFlashGo.transform.parent = m_TakeDamageFlashAttachmentPoint;
    }
    
    private void OnPlayerDied( CombatHealth playerHealth )
    {
		if (lowHealthLoopSource != null)
		{
			FrontendUtils.StopLoopingSound(lowHealthLoopSource);
			lowHealthLoopSource = null;
		}
    }
	
	private void OnLevelEnded()
	{
		if (lowHealthLoopSource != null)
		{
			FrontendUtils.StopLoopingSound(lowHealthLoopSource);
			lowHealthLoopSource = null;
		}
	}
    
    private void SetPlayerHealth( float healthFactor )
    {
        if (m_HealthForeground == null)
        {
            return;
        }
        
        m_HealthForeground.fillAmount = healthFactor;

        // The factor is scaled to a percentage for the stage lookup, so 0.4 looks up 40; if no
        // stage matches, the colours stay as they were.
        var stage = m_Parameters.FindStageForHealthPercentage( healthFactor * 100.0f );
        if( stage != null ) {
            m_HealthBackground.color = stage.BackgroundColour;
            m_HealthForeground.color = stage.ForegroundColour;
        }
        
    }

	void Update()
	{
		if (lowHealthLoopSource != null)
		{
			float NowTime = Time.realtimeSinceStartup;
			float difference = NowTime - LowHealthStartedTime;
			// Past the fade time the loop stops; before that the curve is sampled at elapsed/fade
			// time, so 1 second into a 4 second fade reads the curve at 0.25.
			if (difference >= m_Parameters.LowHealthFadeTime)
			{
				FrontendUtils.StopLoopingSound(lowHealthLoopSource);
				lowHealthLoopSource = null;
			}
			else
			{
				lowHealthLoopSource.volume = m_Parameters.LowHealthVolumeFade.Evaluate(difference/m_Parameters.LowHealthFadeTime);
			}
		}
	}

    void Awake()
    {
        // Saved-health changes are subscribed separately; their handler only updates the bar while
        // no local player exists.
        PlayerController.AddLocalPlayerListener(RegisterPlayerCallbacks, UnregisterPlayerCallbacks);
        SaveData.PlayerSaveData.HealthChanged += OnPlayerSavedHealthChanged;
    }

    void OnDestroy()
    {
        PlayerController.RemoveLocalPlayerListener(RegisterPlayerCallbacks, UnregisterPlayerCallbacks);
        // Detaches this component's handlers from the current local player's health events, if
        // there is one.
        if (PlayerController.LocalPlayer != null)
        {
            UnregisterPlayerCallbacks(PlayerController.LocalPlayer);
        }

		if (lowHealthLoopSource != null)
		{
			FrontendUtils.StopLoopingSound(lowHealthLoopSource);
			lowHealthLoopSource = null;
		}
    }
	
	void OnEnable()
	{
		if (lowHealthLoopSource != null)
		{
			FrontendUtils.MuteLoopingSound(lowHealthLoopSource, false);
		}
	}
	
	void OnDisable()
	{
		// While disabled the loop is muted rather than stopped, so the source and its start time
		// are kept; OnEnable unmutes it.
		if (lowHealthLoopSource != null)
		{
			FrontendUtils.MuteLoopingSound(lowHealthLoopSource, true);
		}
	}
    
    #region Callback registration
    
    void RegisterPlayerCallbacks(PlayerController player)
    {
        var health = player.GetOrCreateComponent<CombatHealth>();
        health.HealthChanged += OnPlayerHealthChanged;
        health.DamageTaken += OnPlayerTakeDamage;
        health.Died += OnPlayerDied;
        
        // Syncs the bar at once with the new player's current health, so it does not wait for the
        // first HealthChanged event.
        SetPlayerHealth( health.CurrentHealthFactor );
		
		// Clearing or quitting the level both stop the warning loop through OnLevelEnded.
		SingletonBehaviour<LevelManager>.Instance.LevelCleared += OnLevelEnded;
		SingletonBehaviour<LevelManager>.Instance.LevelQuit += OnLevelEnded;
    }

    void UnregisterPlayerCallbacks(PlayerController player)
    {
        var health = player.GetOrCreateComponent<CombatHealth>();
        health.HealthChanged -= OnPlayerHealthChanged;
        health.DamageTaken -= OnPlayerTakeDamage;
        health.Died -= OnPlayerDied;

        // LevelManager may already be gone during teardown, so only its unsubscription is guarded.
        if (SingletonBehaviour<LevelManager>.Instance != null)
        {
            SingletonBehaviour<LevelManager>.Instance.LevelCleared -= OnLevelEnded;
            SingletonBehaviour<LevelManager>.Instance.LevelQuit -= OnLevelEnded;
        }
    }
    
    #endregion
}
