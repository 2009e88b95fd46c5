/*
 * Runs the smart bomb's targeting phase. Trigger starts slow motion, audio and input. EnemyPicked
 * spends a tag budget on enemies the player picks. WeaponModeExpired ends the phase, sends
 * analytics and passes the tag sequence to SmartBombController. Expiry comes from the slow-motion
 * request finishing, or from a short Invoke when tags run out or every on-screen enemy is already
 * a potential kill. Cleanup resets the tag lists and count between activations, and static actions
 * let other code follow triggering, tags and expiry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(WeaponModeInput))]
[RequireComponent(typeof(SmartBombController))]
public class WeaponSelectionMode : MonoBehaviour
{
    /// <summary>
    /// Also scales the delays below: Duration, DelayBeforeCinematic and NoEnemyResumeDelay are
    /// multiplied by it before use, e.g. 5.0 × 0.1 = 0.5 passed as the slow-motion duration.
    /// </summary>
    public float SlomoMultiplier = 0.1f;
    public float Duration = 5.0f;
    public float DelayBeforeCinematic = 0.2f;
    public float NoEnemyResumeDelay = 1.0f;

    public AudioClip startWeaponModeOneShotClip;
    private AudioSource weaponModeLoopSource;
    public AudioClip startWeaponModeLoopingClip;
    public float startWeaponModeLoopDelay = 0.0f;
    /// <summary>
    /// -1 means no start is pending; Update plays the loop once Time.time passes the stored time
    /// plus startWeaponModeLoopDelay. The stop field below works the same way.
    /// </summary>
    private float startWeaponModeLoopStarted = -1.0f;

    public float stopWeaponModeLoopDelay = 0.0f;
    private float stopWeaponModeLoopStarted = -1.0f;
    public AudioClip stopWeaponModeOneShotClip;

    public AudioClip initialTagClip;
    public AudioClip subsequentTagClip;
    public AudioClip lethalTagClip;
    public AudioClip failedTagClip;

    public static Action<TaggedEnemy> NewEnemyTagged;
    public static Action<TaggedEnemy> EnemyTagged;
    public static Action Expired;
    public static Action<SmartBombData> Triggered;

    private WeaponModeInput input;
    private SmartBombController sbController;
    private NTChronomaticComponent chronoComponent;
    private CustomisationMgr.WeaponStats currentWeaponStats;

    private int currentTagCount;

    public bool Active { get; private set; }

    /// <summary>
    /// uniqueTaggedEnemies holds one entry per enemy; sequenceTaggedEnemies gets one entry per tag,
    /// so an enemy tagged twice appears twice there.
    /// </summary>
    private List<TaggedEnemy> uniqueTaggedEnemies = new List<TaggedEnemy>();
    private List<TaggedEnemy> sequenceTaggedEnemies = new List<TaggedEnemy>();

    private NTTimeDilationRequest slomoRequest;
    private AICoordinator aiCoordinator;
    private CustomisationPlayer customisationPlayer;

    private void Awake()
    {
        input = GetComponent<WeaponModeInput>();
        sbController = GetComponent<SmartBombController>();
        // May be null; then no slow-motion request is made, and expiry comes only from the Invoke
        // paths.
        chronoComponent = FindObjectOfType(typeof(NTChronomaticComponent)) as NTChronomaticComponent;

        aiCoordinator = SingletonBehaviour<AICoordinator>.Instance;
        customisationPlayer = CustomisationPlayer.GetPersistentInstance();
    }

    private void OnDestroy()
    {
        if (input != null)
        {
            input.UnregisterEnemyPicked(EnemyPicked);
        }
    }

    public int TagCountLeft
    {
        get
        {
            // E.g. a budget of 5 with 2 tags used leaves 3.
            return currentWeaponStats.tagCount - currentTagCount;
        }
    }

    private float timeWeaponModeStarted;
    public void Trigger(SmartBombData levelData, CustomisationMgr.WeaponStats weaponStats)
    {
        Active = true;
        timeWeaponModeStarted = Time.realtimeSinceStartup;
        invalidTags = 0;
        customisationPlayer.UseEquippedWeapon();

        SingletonBehaviour<LevelManager>.Instance.OnPlayerUsedSmartBomb();

        RequestStartLoopingSound();
        FrontendUtils.PlayAdditionalOneShotSound(startWeaponModeOneShotClip);

        // Cleanup also unregisters EnemyPicked, so the registration below leaves exactly one
        // subscription even when Trigger runs again.
        Cleanup();

        currentWeaponStats = weaponStats;
        // The budget is the weapon's base tagCount plus the player's modifier, e.g. 3 + 2 = 5
        // tags.
        currentWeaponStats.tagCount = weaponStats.tagCount + customisationPlayer.GetWeaponTargetCountModifier();
        currentWeaponStats.firePower = weaponStats.firePower;

        if (input != null)
        {
            input.RegisterEnemyPicked(EnemyPicked);
        }

        // Timeout is the default end reason; it is replaced below when no enemies are on screen,
        // or later in EnemyPicked.
        expireState = WeaponModeExpireState.Timeout;

        if (chronoComponent != null)
        {
            slomoRequest = chronoComponent.ScheduleSloMoDuration(SlomoMultiplier, Duration * SlomoMultiplier, WeaponModeExpired);
        }

        if (Triggered != null)
        {
            Triggered.Invoke(levelData);
        }

        
        int onScreenEnemies = NTExtensions.GetOnScreenEnemyCount();
        if (onScreenEnemies == 0)
        {
            expireState = WeaponModeExpireState.RanOutOfEnemies;
            // With the defaults this ends the mode after 1.0 × 0.1 = 0.1 seconds.
            Invoke("WeaponModeExpired", NoEnemyResumeDelay * SlomoMultiplier);
        }

        SingletonBehaviour<AudioManager>.Instance.SetWeaponMode(true);
    }

    private void Cleanup()
    {
        if (input != null)
        {
            input.UnregisterEnemyPicked(EnemyPicked);
        }

        uniqueTaggedEnemies.Clear();
        sequenceTaggedEnemies.Clear();

        slomoRequest = null;
        currentTagCount = 0;
    }

    private struct TaggedEnemyTypes
    {
        public int numTagged;
        public int numDead;
    }

    public delegate void OnWeaponModeExpireDel(int targetCount, int shotCount, int killCount, int invalidCount, float timeTaken, WeaponModeExpireState endState);
    public static OnWeaponModeExpireDel OnWeaponModeExpire;

    public enum WeaponModeExpireState { Timeout, RanOutOfEnemies, RanOutOfTags };
    private TaggedEnemyTypes[] taggedEnemyTypes;
    private WeaponModeExpireState expireState;
    private int invalidTags;

    private void WeaponModeExpired()
    {
        // Stops a second expiry, e.g. the slow-motion callback arriving after an Invoke already
        // ended the mode.
        if (!Active)
        {
            return;
        }

        if(weaponModeLoopSource != null)
        {
            RequestStopLoopingSound();
            FrontendUtils.PlayAdditionalOneShotSound(stopWeaponModeOneShotClip);
        }

        if (sbController == null)
        {
            return;
        }

        // Drops any pending Invoke of this method so the mode cannot expire twice.
        CancelInvoke("WeaponModeExpired");

        SingletonBehaviour<AudioManager>.Instance.SetWeaponMode(false);

        if(chronoComponent != null && slomoRequest != null)
        {
            chronoComponent.CancelSloMoRequest(slomoRequest);
        }

        // Five buckets, one per analytics enemy type sent below; an AnalyticsEnemyType of 5 or
        // more is not counted. Each uniquely tagged enemy adds one to numTagged, and one to
        // numDead if its tags already reach its health.
        taggedEnemyTypes = new TaggedEnemyTypes[5];
        foreach (TaggedEnemy tag in uniqueTaggedEnemies)
        {
            int enemyType = (int)tag.Enemy.EnemyParameters.AnalyticsEnemyType;
            if (enemyType < 5)
            {
                taggedEnemyTypes[enemyType].numTagged++;

                if (tag.PotentialKill)
                {
                    taggedEnemyTypes[enemyType].numDead++;
                }
            }
        }

        if (AnalyticsSubmitter.StartTutorialActive)
        {
            AnalyticsSubmitter.Instance.Submit(new WeaponUseAnalyticsEvent(new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID),
                new AnalyticsAttributes.InventoryItem(AnalyticsSubmitter.EquippedGunSwrveID),
                new AnalyticsAttributes.EnemyTypeHit(AnalyticsAttributes.EnemyTypeHit.EnemyType.BrokenWheel, taggedEnemyTypes[0].numTagged),
                new AnalyticsAttributes.EnemyTypeKilled(AnalyticsAttributes.EnemyTypeHit.EnemyType.BrokenWheel, taggedEnemyTypes[0].numDead),
                new AnalyticsAttributes.EnemyTypeHit(AnalyticsAttributes.EnemyTypeHit.EnemyType.ToxicYouth, taggedEnemyTypes[1].numTagged),
                new AnalyticsAttributes.EnemyTypeKilled(AnalyticsAttributes.EnemyTypeHit.EnemyType.ToxicYouth, taggedEnemyTypes[1].numDead),
                new AnalyticsAttributes.EnemyTypeHit(AnalyticsAttributes.EnemyTypeHit.EnemyType.Ghoul, taggedEnemyTypes[2].numTagged),
                new AnalyticsAttributes.EnemyTypeKilled(AnalyticsAttributes.EnemyTypeHit.EnemyType.Ghoul, taggedEnemyTypes[2].numDead),
                new AnalyticsAttributes.EnemyTypeHit(AnalyticsAttributes.EnemyTypeHit.EnemyType.KnifeHigh, taggedEnemyTypes[3].numTagged),
                new AnalyticsAttributes.EnemyTypeKilled(AnalyticsAttributes.EnemyTypeHit.EnemyType.KnifeHigh, taggedEnemyTypes[3].numDead),
                new AnalyticsAttributes.EnemyTypeHit(AnalyticsAttributes.EnemyTypeHit.EnemyType.KnifeLow, taggedEnemyTypes[4].numTagged),
                new AnalyticsAttributes.EnemyTypeKilled(AnalyticsAttributes.EnemyTypeHit.EnemyType.KnifeLow, taggedEnemyTypes[4].numDead)));

            AnalyticsSubmitter.Instance.CheckTutorialComplete();
        }

        // An empty sequence means no enemy was tagged, so nothing is fired; otherwise every tag is
        // passed to the smart bomb as hit data.
        if (GetSequenceTaggedEnemies().Length == 0)
        {
            Cleanup();
        }
        else
        {
            sbController.RequestSmartBomb(GetSequenceTaggedEnemies());
        }

        if (OnWeaponModeExpire != null)
        {
            // Sent before the final Cleanup, which would zero these counts: unique enemies, tags
            // spent, potential kills, invalid picks, real seconds since Trigger, and the end
            // reason. With nothing tagged, the earlier Cleanup changes none of these, since the
            // lists and count were already empty.
            OnWeaponModeExpire.Invoke(uniqueTaggedEnemies.Count, currentTagCount, GetPotentialKillEnemyCount(), invalidTags, Time.realtimeSinceStartup - timeWeaponModeStarted, expireState);
        }
                
        // Also unregisters EnemyPicked, so picks after expiry are ignored.
        Cleanup();

        if (Expired != null)
        {
            Expired.Invoke();
        }

        // Cleared last so the listeners invoked above still see Active as true.
        Active = false;
    }

    private void EnemyPicked(List<EnemyController> enemies)
    {
        // At most one enemy is tagged per pick, because the loop stops after the first tag.
        // Enemies already marked as potential kills play a failed sound, count as invalid, and let
        // the next enemy in the list take the tag.
        foreach(EnemyController enemy in enemies)
        {
            // Once the budget is spent, a pick counts once as invalid and tags nothing.
            if(currentTagCount >= currentWeaponStats.tagCount)
            {
                invalidTags++;
                break;
            }

            TaggedEnemy taggedEnemy = GetTaggedEnemy(enemy);
            if (taggedEnemy != null)
            {
                if (taggedEnemy.PotentialKill)
                {
                    FrontendUtils.PlayAdditionalOneShotSound(failedTagClip);
                    invalidTags++;
                    continue;
                }
            }
            else
            {
                // firePower becomes the damage each tag adds toward a potential kill.
                taggedEnemy = new TaggedEnemy(enemy, currentWeaponStats.firePower);
                uniqueTaggedEnemies.Add(taggedEnemy);
                
                if(NewEnemyTagged != null)
                {
                    NewEnemyTagged.Invoke(taggedEnemy);
                }
            }

            sequenceTaggedEnemies.Add(taggedEnemy);
            taggedEnemy.IncreaseTagCount();

            if (EnemyTagged != null)
            {
                EnemyTagged.Invoke(taggedEnemy);
            }

            // The first tag of an activation plays the initial sound; a later tag plays the lethal
            // sound when it made the enemy a potential kill, the subsequent sound otherwise.
            if (currentTagCount == 0)
            {
                FrontendUtils.PlayAdditionalOneShotSound(initialTagClip);
            }
            else if (currentTagCount > 0 && !taggedEnemy.PotentialKill)
            {
                FrontendUtils.PlayAdditionalOneShotSound(subsequentTagClip);
            }
            else
            { 
                FrontendUtils.PlayAdditionalOneShotSound(lethalTagClip);
            }

                currentTagCount++;

            break;
        }

        // Check to see if we are done.
        if (!IsInvoking("WeaponModeExpired") && currentTagCount >= currentWeaponStats.tagCount)
        {
            // The IsInvoking checks keep an already scheduled expiry from being scheduled again;
            // with the defaults the delay is 0.2 × 0.1 = 0.02 seconds.
            expireState = WeaponModeExpireState.RanOutOfTags;
            Invoke("WeaponModeExpired", DelayBeforeCinematic * SlomoMultiplier);
        }
        else if (!IsInvoking("WeaponModeExpired") && NTExtensions.GetOnScreenEnemyCount() <= GetPotentialKillEnemyCount())
        {
            // Ends early when on-screen enemies are no more than the potential kills, e.g. 3 on
            // screen and 3 already tagged lethally.
            expireState = WeaponModeExpireState.RanOutOfEnemies;
            Invoke("WeaponModeExpired", DelayBeforeCinematic * SlomoMultiplier);
        }
    }

    private SmartBombController.TargetHitData[] GetSequenceTaggedEnemies()
    {
        List<SmartBombController.TargetHitData> target_hit_data = new List<SmartBombController.TargetHitData>();
        foreach(TaggedEnemy enemy in sequenceTaggedEnemies)
        {
            SmartBombController.TargetHitData data = new SmartBombController.TargetHitData();
            data.Target = enemy.Enemy;
            data.TargetObj = enemy.Enemy.gameObject;
            // HitCount is the enemy's total tag count, so an enemy tagged twice gives two entries,
            // each with HitCount 2.
            data.HitCount = enemy.TagCount;
            target_hit_data.Add(data);
        }
        return target_hit_data.ToArray();
    }

    private TaggedEnemy GetTaggedEnemy(EnemyController enemyToCheck)
    {
        foreach(TaggedEnemy enemy in uniqueTaggedEnemies)
        {
            if(enemy.Enemy == enemyToCheck)
            {
                return enemy;
            }
        }
        return null;
    }

    private int GetPotentialKillEnemyCount()
    {
        int count = 0;
        foreach(TaggedEnemy enemy in uniqueTaggedEnemies)
        {
            if(enemy.PotentialKill)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Counts one enemy's tags in the current activation and whether their combined damage reaches
    /// its health.
    /// </summary>
    public class TaggedEnemy
    {
        private float damagePerTag = 0.0f;

        public TaggedEnemy(EnemyController enemy, float damagePerTag)
        {
            Enemy = enemy;
            PotentialKill = false;
            this.damagePerTag = damagePerTag;
            TagCount = 0;
        }
        public EnemyController Enemy { get; private set; }

        public bool PotentialKill { get; private set; }

        public int TagCount { get; private set; }
        
        public void IncreaseTagCount()
        {
            TagCount++;

            // Health is read on every tag; with damagePerTag 40 and health 100 the third tag (120)
            // marks a potential kill, and the flag is never cleared.
            if (TagCount * damagePerTag >= Enemy.GetHealth())
            {
                PotentialKill = true;
            }
        }
    }

    /// <summary>
    /// Calls to this method are dropped unless the SHOW_LOG symbol is defined.
    /// </summary>
    [System.Diagnostics.Conditional("SHOW_LOG")]
    private void Log(string message)
    {
    }

    private void Update()
    {
        // Time.time is scaled game time, while the activation's duration is measured with
        // realtimeSinceStartup.
        if(startWeaponModeLoopStarted != -1.0f && Time.time > startWeaponModeLoopStarted + startWeaponModeLoopDelay)
        {
            weaponModeLoopSource = FrontendUtils.PlayLoopingSound(startWeaponModeLoopingClip);
            startWeaponModeLoopStarted = -1.0f;
        }

        if (stopWeaponModeLoopStarted != -1.0f && Time.time > stopWeaponModeLoopStarted + stopWeaponModeLoopDelay)
        {
            // The stop takes effect only if the loop actually started.
            if(weaponModeLoopSource != null)
            {
                FrontendUtils.StopLoopingSound(weaponModeLoopSource);
            }
            stopWeaponModeLoopStarted = -1.0f;
        }
    }

    private void RequestStartLoopingSound()
    {
        startWeaponModeLoopStarted = Time.time;
    }

    private void RequestStopLoopingSound()
    {
        stopWeaponModeLoopStarted = Time.time;
    }
}
