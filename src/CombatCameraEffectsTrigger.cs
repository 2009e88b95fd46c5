/*
 * Turns combat events into camera effects on a shared transform pipe. The constructor subscribes
 * to local player add and remove, level end, enemy attack start and stop, and wave start and
 * completion. Level end removes all of these subscriptions. A player strike adds a roll, a shake
 * (capped by count) and a tracking move (skipped for barricades), each taken from the attack's
 * parameters or else the defaults. An attacking enemy gets a pan with the first matching override,
 * and one background shake runs for the length of each wave.
 */
using UnityEngine;

public class CombatCameraEffectsTrigger
{

    private CameraTransformPipe m_CameraPipe;
    private CameraRollEffectController m_RollController;
    private CameraTrackingEffectController m_TrackingController;
    private CameraPanToEnemyEffect m_PanToEnemy;

    /// <summary>
    /// This is compared against the pipe's count of CameraShakeEffect instances before a strike
    /// shake is added.
    /// </summary>
    private int m_EffectCap;
    
    private CameraRollEffectParameters m_DefaultRollEffectParameters;
    private CameraShakeEffectParameters m_DefaultShakeEffectParameters;
    private CameraTrackingEffectParameters m_DefaultTrackingEffectParameters;

    public CombatCameraEffectsTrigger(
        CameraTransformPipe pipe,
        CameraRollEffectController rollController,
        CameraTrackingEffectController trackingController,
        CameraPanToEnemyEffect panEffect,
        CombatCameraEffectsTriggerParameters parameters)
    {
        this.m_CameraPipe = pipe;
        this.m_RollController = rollController;
        this.m_TrackingController = trackingController;
        this.m_PanToEnemy = panEffect;

        this.m_DefaultRollEffectParameters = parameters.DefaultRollEffect;
        this.m_DefaultShakeEffectParameters = parameters.DefaultShakeEffect;
        this.m_DefaultTrackingEffectParameters = parameters.DefaultTrackingEffect;
        this.m_EffectCap = parameters.StrikeEffectCap;

        // The local player callbacks attach and detach the strike handler, and level end removes
        // every subscription.
        PlayerController.AddLocalPlayerListener(RegisterPlayerCallbacks, UnregisterPlayerCallbacks);
        PlayerController.AddLevelEndedListener(UnregisterLocalPlayerListener);
        EnemyController.EnemyStartedAttacking += OnEnemyStartedAttacking;
        EnemyController.EnemyStoppedAttacking += OnEnemyStoppedAttacking;

        SingletonBehaviour<LevelManager>.Instance.WaveStarted += OnWaveStarted;
        SingletonBehaviour<LevelManager>.Instance.WaveCompleted += OnWaveEnded;

        // A single instance is reused for every wave, so RemoveEffect is given the same object
        // that AddEffect received.
        backgroundShakeEffect = new CameraShakeEffect(parameters.BackgroundShakeEffect);
    }


    public void OnPlayerStrikeImpacted(CombatContact contact)
    {
        CameraRollEffectParameters rollParameters = contact.Attack.AttackParameters.CameraRollEffect
            ?? m_DefaultRollEffectParameters;

        // When both the attack and the default supply no roll parameters, no roll is applied.
        if (rollParameters != null)
        {
            m_RollController.RollOpposite(rollParameters);
        }

        CameraShakeEffectParameters shakeParameters = contact.Attack.AttackParameters.CameraShakeEffect
            ?? m_DefaultShakeEffectParameters;

        // With a cap of 10 and 10 shakes already present, the strike skips its shake but still
        // rolls and tracks.
        if (shakeParameters != null && CanAddMoreShakeEffects())
        {
            m_CameraPipe.AddEffect(new CameraShakeEffect(shakeParameters));
        }

        // Don't add camera movement when we attack barricades
        if(!contact.Victim.IsBarricade())
            AddTrackingEffect(contact.Attack.AttackParameters.CameraTrackingEffect);

    }

    private void AddTrackingEffect(CameraTrackingEffectParameters trackingParameters) 
    {
        // Same fallback as the roll and shake: the default is used only when the attack has none.
        trackingParameters = trackingParameters ?? m_DefaultTrackingEffectParameters;
        if (trackingParameters != null)
        {
            m_TrackingController.AddEffect(trackingParameters);
        }
    }


    public void OnEnemyStartedAttacking(EnemyController ec)
    {
        // This stays null when no override matches and is passed to the pan as is.
        CameraPanToEnemyEffectParameters parameters = null;

        // Check all of the overrides
        foreach (CameraOverrideParameters cop in ec.EnemyParameters.PanOverrides )
        {
            // We have either a unconditional override, or we pass the condition
            if (cop.Condition == null || cop.Condition is ConditionInterface<GameObject>
                && (cop.Condition as ConditionInterface<GameObject>).IsValid(ec.gameObject))
            {
                // This is reached for a null condition, or for a ConditionInterface<GameObject>
                // that accepts the enemy's object. Other condition types never match, and the
                // first match in list order wins.
                parameters = cop.PanOverrideParameters;
                break;
            }

        }
        this.m_PanToEnemy.Start(ec.transform, parameters);
    }

    public void OnEnemyStoppedAttacking(EnemyController ec)
    {
        this.m_PanToEnemy.Stop();
    }

    private bool CanAddMoreShakeEffects()
    {
        return this.m_CameraPipe.GetEffectCountByType(typeof(CameraShakeEffect)) < this.m_EffectCap;
    }

    private void RegisterPlayerCallbacks(PlayerController player)
    {
        CombatStrikeController csc = player.GetOrCreateComponent<CombatStrikeController>();
        // Removing before adding keeps a repeated registration from subscribing the handler twice.
        csc.StrikeImpacted -= OnPlayerStrikeImpacted;
        csc.StrikeImpacted += OnPlayerStrikeImpacted;

    }

    private void UnregisterPlayerCallbacks(PlayerController player)
    {
        CombatStrikeController csc = player.GetOrCreateComponent<CombatStrikeController>();
        csc.StrikeImpacted -= OnPlayerStrikeImpacted;
    }

    private void UnregisterCallbacks()
    {

        EnemyController.EnemyStartedAttacking -= OnEnemyStartedAttacking;
        EnemyController.EnemyStoppedAttacking -= OnEnemyStoppedAttacking;

        // LevelManager may already be gone when the level ends, so the wave handlers are only
        // detached if it still exists.
        if (SingletonBehaviour<LevelManager>.Instance != null)
        {
            SingletonBehaviour<LevelManager>.Instance.WaveStarted -= OnWaveStarted;
            SingletonBehaviour<LevelManager>.Instance.WaveCompleted -= OnWaveEnded;
        }
    }

    private void UnregisterLocalPlayerListener(PlayerController player)
    {
        PlayerController.RemoveLocalPlayerListener(RegisterPlayerCallbacks, UnregisterPlayerCallbacks);
        // The handler removes itself, so the teardown runs once per trigger.
        PlayerController.RemoveLevelEndedListener(UnregisterLocalPlayerListener);
        UnregisterCallbacks();
    }

    // Disruption
    private CameraShakeEffect backgroundShakeEffect;
    /// <summary>
    /// Guards against adding the background shake twice if WaveStarted fires again before
    /// WaveCompleted.
    /// </summary>
    private bool hasAddedEffect = false;
    private void OnWaveStarted()
    {
        if (hasAddedEffect)
            return;

        hasAddedEffect = true;
        this.m_CameraPipe.AddEffect(backgroundShakeEffect);
    }

    private void OnWaveEnded()
    {
        // Clearing the flag lets the next wave add the shake again.
        hasAddedEffect = false;
        this.m_CameraPipe.RemoveEffect(backgroundShakeEffect);
    }


    /// <summary>
    /// A finalizer runs at an unspecified time on the garbage collector's thread, and it only
    /// removes the local player listeners.
    /// </summary>
    ~CombatCameraEffectsTrigger()
    {
        PlayerController.RemoveLocalPlayerListener(RegisterPlayerCallbacks, UnregisterPlayerCallbacks);
    }
}
