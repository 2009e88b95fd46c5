/*
 * Button that starts the player's invincibility and shows a particle effect on the player while it
 * lasts. TriggerInvincibility starts it on the persistent CustomisationPlayer. It then reapplies
 * the damage-taken multiplier to the tagged player's controller from refreshed initialisation
 * data, and attaches the effect at the chosen socket. Update blinks the effect as time runs low
 * and destroys it once time is up and the player is no longer invincible.
 */
using UnityEngine;

public class HUDInvincibilityButtonContainer : MonoBehaviour {

    public GameObject invincibilityEffectPrefab;
    [ObjectAsType("Parameters/Names/SocketTypes")]
    public SocketType attachToSocket;

    GameObject player;
    GameObject spawnedEffect;

    ParticleSystem[] pSystems;
    CustomisationPlayer cPlayer;

    /// <summary>
    /// Flash period in milliseconds: the effect is hidden for the first half of each period and
    /// shown for the second.
    /// </summary>
    public float millisFlashInterval = 10;
    public float flashStartTime = 2;

    /// <summary>
    /// Each of these properties fetches the persistent CustomisationPlayer on every read.
    /// </summary>
    public bool CanTriggerInvincibility
    {
        get 
        {
            CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
            return player.HasTriggerableInvincibility();
        }
    }
    
    public bool IsPlayerInvincible
    {
        get
        {
            CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
            return player.IsPlayerInvincible();
        }
    }
    
    public int InvincibilityTimeLeft
    {
        get
        {
            CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
            return player.GetInvincibilityTimeRemaining();
        }
    }
    
	public void TriggerInvincibility () 
    {
        cPlayer = CustomisationPlayer.GetPersistentInstance();
        cPlayer.TriggerInvincibility();
        PlayerInitializationData data = new PlayerInitializationData();
        cPlayer.FillPlayerInitializationData(data);

        GameObject go = GameObject.FindGameObjectWithTag("Player");
        if (go != null)
        {
            PlayerController playerController = go.GetComponent<PlayerController>();
            playerController.SetPlayerDamageTakenMultiplier(data);
        }
        PlayInvincibilityEffect();
	}

    private void PlayInvincibilityEffect()
    {
       
        // The player object is looked up once and cached for later triggers.
        if(player == null)
            player = GameObject.FindWithTag("Player");

        CombatEffects effects = player.GetComponent<CombatEffects>();
        if (effects != null)
        {
            spawnedEffect = effects.PlayAndAttachEffect(invincibilityEffectPrefab, attachToSocket);
            pSystems = spawnedEffect.GetComponentsInChildren<ParticleSystem>();
        }
    }

    void Update()
    {
        if(spawnedEffect != null)
        {
            // Blinking starts once the remaining time is at most flashStartTime. With an interval
            // of 10, a time of 1003 ms gives remainder 3, below 5, so renderers are hidden; at
            // 1007 ms they are shown.
            if (InvincibilityTimeLeft <= flashStartTime && InvincibilityTimeLeft > 0)
            {
                if ((Time.time * 1000) % millisFlashInterval < millisFlashInterval / 2)
                {
                    foreach (ParticleSystem pSystem in pSystems)
                    {
                        if (pSystem.renderer.enabled)
                            pSystem.renderer.enabled = false;
                    }
                }
                else
                {
                    foreach (ParticleSystem pSystem in pSystems)
                    {
                        if (!pSystem.renderer.enabled)
                            pSystem.renderer.enabled = true;
                    }
                }
            }
            else if (InvincibilityTimeLeft <= 0 && !cPlayer.IsPlayerInvincible())
            {
                pSystems = null;
                
                Destroy(spawnedEffect);
            }
        }
    }

    void OnClick()
    {
        TriggerInvincibility();
    }
}
