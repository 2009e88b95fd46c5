/*
 * Runs the player's smart bomb. SetEquipedWeapon loads the weapon's SmartBombData and stats, and
 * IsSmartBombReady gates use. RequestSmartBomb raises SmartBombRequested and starts a coroutine
 * that fires at each target in turn, in cinematic mode and ignoring incoming strikes. Each shot is
 * a CombatAttack from CreateCombatAttack passed to CombatController, and the next shot waits out
 * that animation's length. Animation events only set a desired looping-fire flag, and Update
 * starts or stops the sound when that differs from what is playing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class SmartBombController : MonoBehaviour
{
    /// <summary>
    /// Static, so subscribers are shared by every instance; OnDestroy sets all three to null,
    /// dropping every subscriber.
    /// </summary>
    public static Action<Transform> SmartBombRequested;
    public static Action SmartBombEnded;
    public static Action<Transform> SmartbombChangeTargetSide;

    public SmartBombParameters SmartBombParameters = null;
    public EffectsTableComponent ETComponent = null;
    public bool CinematicAlwaysFaceRight = true;

    private CombatController m_CombatController = null;
    private GameObject          m_cinematicSeqObj = null;
    private SmartBombData       m_smartbombData = null;
    private CustomisationPlayer m_CustomisationPlayer = null;
    private SmartbombPlayerAnimSet m_currentAnimSet = null;
    private CustomisationMgr.WeaponStats m_CurrentWeaponStats;
    public SmartBombData CurrentSmartbombData { get { return m_smartbombData; } }
    public CustomisationMgr.WeaponStats CurrentWeaponStats { get { return m_CurrentWeaponStats; } }

    /// <summary>
    /// A null or empty tag leaves everything unchanged. Otherwise the wrapper with the matching tag
    /// gives the resource path, each effects table that loads is passed to ETComponent as an
    /// override, and weapon uses are reset. This reads the customisation player cached in Awake.
    /// </summary>
    public void SetEquipedWeapon(string weaponTag, int weaponLevel)
    {
        if (!string.IsNullOrEmpty(weaponTag))
        {
            var weaponDataWrapper = this.SmartBombParameters.SmartBombTypes.FirstOrDefault(data => data.WeaponTag == weaponTag);
            var weaponResPath = weaponDataWrapper.SmartBombResourceName;

            m_smartbombData = Resources.Load(weaponResPath) as SmartBombData;
            m_CurrentWeaponStats = m_CustomisationPlayer.GetEquippedWeaponStats();

            var equippedWeaponEffectsTableNames = m_CustomisationPlayer.GetEquippedWeaponEffectsTableNames();
            foreach (var effectsTableName in equippedWeaponEffectsTableNames)
            {
                var et = Resources.Load(effectsTableName) as EffectsTable;
                if (et != null)
                {
                    ETComponent.RequestOverride(et);
                }
            }

            m_CustomisationPlayer.ResetWeaponUses();
        }    
    }

    bool DesiredLoopingFire = false;
    bool PlayingLoopingFire = false;
    AudioSource fireAudioSource;

    /// <summary>
    /// Acts only when the desired and playing states differ, so each start or stop happens once, on
    /// the frame after the animation event, and only while weapon data is loaded.
    /// </summary>
    void Update()
    {
        if (DesiredLoopingFire != PlayingLoopingFire && m_smartbombData != null)
        {
            var combatEffects = gameObject.GetOrCreateComponent<CombatEffects>();
            if (DesiredLoopingFire)
            {
                fireAudioSource = combatEffects.PlayLoopingAudioClip(m_smartbombData.loopingFireSound);
            }
            else
            {
                combatEffects.StopLoopingAudioClip(fireAudioSource);
                combatEffects.PlayUnparentedAudioCue(m_smartbombData.stopFiringSound);
            }
            PlayingLoopingFire = DesiredLoopingFire;
        }
    }
    
    public void AnimEvent_StartSmartBombLoopingFire()
    {
        DesiredLoopingFire = true;
    }

    public void AnimEvent_StopSmartBombLoopingFire()
    {
        DesiredLoopingFire = false;
    }

    /// <summary>
    /// Checks in order: parameters and data loaded, ammo left, weapon off cooldown and usable, then
    /// at least one enemy on screen.
    /// </summary>
    public bool IsSmartBombReady()
    {
        if (SmartBombParameters == null || m_smartbombData == null)
        {
            return false;
        }
        if (!m_CustomisationPlayer.HasEquippedWeaponAmmo())
        {
            return false;
        }
        if (m_CustomisationPlayer.IsEquippedWeaponOnCooldown ||
            !m_CustomisationPlayer.CanEquippedWeaponBeUsed())
        {
            return false;
        }

        var enemyCount = NTExtensions.GetOnScreenEnemyCount();
        if (enemyCount == 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// A null or empty array is ignored; SmartBombRequested listeners receive the first target's
    /// transform.
    /// </summary>
    public void RequestSmartBomb(TargetHitData[] targets)
    {
        if (targets == null || targets.Length == 0)
        {
            return;
        }
        if(SmartBombRequested != null)
        {
            SmartBombRequested(targets[0].TargetObj.transform);
        }

        StartCoroutine(PerformSmartBombAttack(targets));
    }

    bool levelCompleted = false;
    private void LevelCompleted()
    {
        levelCompleted = true;
    }

    bool smartBombing = false;
    /// <summary>
    /// Level time is paused and LevelCleared is watched for the whole sequence; once the level
    /// clears, remaining targets are skipped and no holster is played.
    /// </summary>
    IEnumerator PerformSmartBombAttack(TargetHitData[] targets)
    {
        SingletonBehaviour<LevelManager>.Instance.PauseTimeinLevel = true;
        levelCompleted = false;
        SingletonBehaviour<LevelManager>.Instance.LevelCleared += LevelCompleted;
        smartBombing = true;
        if (targets.Length > 0)
        {
            var strikeReceiver = GetComponent<PlayerStrikeReceiver>();
            strikeReceiver.IgnoreAllStrike = true;

            Singleton<CinematicMode>.Instance.SetCinematicMode(true, this);

            m_currentAnimSet = null;
            var firstShot = true;
            var counter = 0;
            foreach (var target in targets)
            {
                counter++;
                if (levelCompleted)
                    continue;
                // Missing targets and targets already at zero health are skipped without a shot.
                if (target.Target == null || target.TargetObj == null)
                    continue;
                if (target.Target.GetHealth() <= 0)
                    continue;
                var direction = target.Target.GetPosition() - this.transform.position;
                direction.Normalize();

                // A target counts as in front when its direction has a positive dot product with
                // the player's forward vector.
                var front = Vector3.Dot(this.transform.forward, direction) > 0;
                // The first shot takes FrontAnimSet or ReverseAnimSet from the data, and later
                // shots step from the current set. Targets in front, behind and behind play
                // FrontAnimSet, then its ReverseDirectionAnimSet, then that set's
                // ReverseDirectionAnimSet.
                if (m_currentAnimSet == null)
                {
                    m_currentAnimSet = front ? m_smartbombData.FrontAnimSet : m_smartbombData.ReverseAnimSet; 
                }
                else
                {
                    m_currentAnimSet = front ? m_currentAnimSet.SameDirectionAnimSet : m_currentAnimSet.ReverseDirectionAnimSet;
                }

                // The side-change event fires for the opening shot and for every target not in
                // front.
                if (firstShot || front == false)
                {
                    if(SmartbombChangeTargetSide != null)
                    {
                        SmartbombChangeTargetSide(target.TargetObj.transform);
                    }
                }

                firstShot = false;
                m_CombatController.PerformAttack(CreateCombatAttack(m_currentAnimSet.AttackParam, target.TargetObj, 
                    m_smartbombData.AffectedRadius, m_CurrentWeaponStats.firePower));
                yield return new WaitForSeconds(m_currentAnimSet.AttackParam.AnimationToPlay.length);
            }

            // The holster follows only when at least one shot was fired, because m_currentAnimSet
            // stays null otherwise.
            if (!levelCompleted && m_currentAnimSet != null)
            {
                m_CombatController.PerformAttack(CreateCombatAttack(m_currentAnimSet.HolsterAnimSet.AttackParam, null, 0, 0));
                yield return new WaitForSeconds(m_currentAnimSet.HolsterAnimSet.AttackParam.AnimationToPlay.length);
            }

            strikeReceiver.IgnoreAllStrike = false;
            Singleton<CinematicMode>.Instance.SetCinematicMode(false, this);
        }

        // Clearing the flag lets Update stop the looping fire sound and play the stop cue.
        DesiredLoopingFire = false;
        SingletonBehaviour<LevelManager>.Instance.LevelCleared -= LevelCompleted;

        if (SmartBombEnded != null)
        {
            SmartBombEnded();
        }

        smartBombing = false;
    }

    /// <summary>
    /// With a target, a TargetWithinRadius selector is built from the player, the target, the
    /// radius and the target's tag. Without one, as for the holster, a SingleTarget with no object
    /// is used. AllowMultiTarget is written into the passed strikes array, so it persists on those
    /// parameters.
    /// </summary>
    private CombatAttack CreateCombatAttack(AttackParameters atkParams, GameObject target, float radius, float damage)
    {
        var targetSelector = (target != null) 
            ? (TargetSelector)new TargetWithinRadius(this.transform, target.transform, radius, target.tag)
            : (TargetSelector)new SingleTarget(null);

        for (int i = 0; i < atkParams.Strikes.Length; i++)
        {
            atkParams.Strikes[i].AllowMultiTarget = true;
        }

        var attack = new CombatAttack(atkParams, this.gameObject, target, targetSelector, damage);

        attack.NoDamageScale = true;
        attack.OverrideUninterruptable = true;
        attack.WasGun = true;

        if (target != null)
        {
            // Left when the target's x is smaller than the player's, otherwise Right, equal x
            // included.
            attack.AttackDirection = target.transform.position.x < this.transform.position.x
                ? Facing.Left
                : Facing.Right;
        }

        return attack;
    }

    /// <summary>
    /// Calls are dropped unless the SHOW_LOG symbol is defined; the body is empty.
    /// </summary>
    [Conditional("SHOW_LOG")]
    void Log(string message)
    {
    }

    private void Awake()
    {
        m_CombatController = this.GetOrCreateComponent<CombatController>();
        m_CustomisationPlayer = CustomisationPlayer.GetPersistentInstance();
    }

    void OnDestroy()
    {
        m_smartbombData = null;
        SmartbombChangeTargetSide = null;
        SmartBombEnded = null;
        SmartBombRequested = null;

        // A destroyed MonoBehaviour stops its coroutines, so invulnerability and cinematic mode
        // are restored here when destruction comes mid-sequence.
        if (smartBombing)
        {
            var strikeReceiver = GetComponent<PlayerStrikeReceiver>();
            strikeReceiver.IgnoreAllStrike = false;
            Singleton<CinematicMode>.Instance.SetCinematicMode(false, this);
            if (SmartBombEnded != null)
            {
                SmartBombEnded();
            }
        }
    }

    public class TargetHitData
    {
        public GameObject TargetObj;
        public SmartBombTarget Target;
        public int HitCount;
    }
}
