/*
 * Shows a stack of recent combos using a fixed pool of notifier objects, each with a name label
 * and a points label. PushDisplayCombo fills the next pool object in round-robin order and queues
 * a DisplayCombo with a timeout. Update counts the timeouts down. When the oldest expires, it
 * starts a fly-out tween on that notifier and shifts every slot index down by one, so the
 * remaining notifiers slide along scoreFlyingCurve. Label visibility is kept in per-notifier flags
 * that EnsureInvisible applies each frame. Only one notifier flies out at a time, tracked in
 * shared fields that ResetTweeners clears.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HUDComboNotifier : MonoBehaviour
{
    private float finalDelay;
    /// <summary>
    /// Real-time moment the latest fly-out began; Update slides the notifiers for fadeDelay seconds
    /// after it.
    /// </summary>
    private float showStarted;
    /// <summary>
    /// True while a fly-out tween runs; CleanupNotifier waits for it to clear before starting
    /// another.
    /// </summary>
    private bool  animating;

    /// <summary>
    /// Pool index of the notifier currently flying out, used by ResetTweeners to clear its flags.
    /// </summary>
    private int   whichFlyingNotifier;

    /// Curve used for positioning of the idle combo notifiers
    public AnimationCurve scoreFlyingCurve;

    private int pointValue;

    public List<UnityEngine.GameObject> comboNotifiers = new List<UnityEngine.GameObject>();
    private List<Notifier> notifiers = new List<Notifier>();
    /// <summary>
    /// For each pool notifier, the stack slot it currently occupies; ShiftNotifiers decrements
    /// these.
    /// </summary>
    private List<int> comboNotifierIndices = new List<int>();
    /// <summary>
    /// Starting local positions of the pool objects, which define where each slot sits.
    /// </summary>
    private List<UnityEngine.Vector3> originalComboNotifierTransforms = new List<UnityEngine.Vector3>();
    /// <summary>
    /// Pool index that the next pushed combo will use; wraps to 0 after the last.
    /// </summary>
    private int nextNotifier = 0;

    /// <summary>
    /// Tweens of the notifier flying out; these are shared, so only one fly-out can run at once.
    /// </summary>
    private TweenPosition topPosition;
    private TweenAlpha topAlpha;

    public float fadeDelay = 1f;

    private CustomisationPlayer player; 

    private List<DisplayCombo> displayCombos = new List<DisplayCombo>();

    public float DisplayComboTimeout = 10f;

    private bool isEndless;

    public List<UnityEngine.AudioClip> comboAudio = new List<UnityEngine.AudioClip>();

    /// <summary>
    /// A combo on screen with its remaining time, counted down by scaled Time.deltaTime, so
    /// timeouts pause while timeScale is 0.
    /// </summary>
    public class DisplayCombo
    {
        public Combo combo;
        private float timeout;
        public UnityEngine.GameObject notifier;

        public DisplayCombo(Combo _combo, float _timeout, UnityEngine.GameObject _notifier)
        {
            combo = _combo;
            timeout = _timeout;
            notifier = _notifier;
        }

        public void Reset(float time)
        {
            timeout = time;
        }

        public void Update()
        {
            timeout -= UnityEngine.Time.deltaTime;
        }

        public bool Finished()
        {
            return timeout <= 0f;
        }
    }

    /// <summary>
    /// Label transforms of one pool object, plus flags saying whether each label should be visible;
    /// EnsureInvisible turns the flags into active states.
    /// </summary>
    public class Notifier
    {
        public UnityEngine.GameObject notifier;
        public UnityEngine.Transform nameTransform;
        public UnityEngine.Transform pointsTransform;
        public bool wantsRewardActive;
        public bool wantsNameActive;
    }

    // Use this for initialization
    void Start () 
    {
        player = CustomisationPlayer.GetPersistentInstance();

        // Slot i starts out holding notifier i, and each notifier's starting position becomes its
        // slot's position.
        for(int i = 0; i < comboNotifiers.Count; i++)
        {
            comboNotifierIndices.Add(i);

            originalComboNotifierTransforms.Add(comboNotifiers[i].transform.localPosition);

            notifiers.Add(new Notifier());
            notifiers[i].notifier = comboNotifiers[i];

            UnityEngine.Transform reward = notifiers[i].notifier.transform.FindChild("Label_REWARD_AMOUNT");
            UnityEngine.Transform title = notifiers[i].notifier.transform.FindChild("Label_COMBO_NAME");

            notifiers[i].nameTransform = title;
            notifiers[i].pointsTransform = reward;
        }

        SingletonBehaviour<InputRecognitionManager>.Instance.RegisterComboNotifier(this);

        isEndless = SingletonBehaviour<LevelManager>.Instance.CurrentLevelType == LevelType.Endless;
    }
	
	// Update is called once per frame
	void Update ()
    {
        // For whatever reason this is controlled in Update instead
        // of in a coroutine.
        float elapsed = UnityEngine.Time.realtimeSinceStartup;

        if (elapsed - showStarted <= fadeDelay)
        {
            for (int i = 0; i < comboNotifiers.Count; i++)
            {
                // Each notifier slides from the slot below its current one up into it. With three
                // notifiers, one just shifted to slot 0 starts at slot 1's position (curve value
                // 0) and reaches slot 0's height when the curve reaches 1. For slot 2, the lower
                // slot wraps to 0.
                int lowerIndex = comboNotifierIndices[i] + 1;
                if(lowerIndex >= comboNotifiers.Count)
                    lowerIndex = 0;

                UnityEngine.Vector3 myOriginalPos = originalComboNotifierTransforms[comboNotifierIndices[i]];
                UnityEngine.Vector3 lowerOriginalPos = originalComboNotifierTransforms[lowerIndex];
                float curveVal = (myOriginalPos.y - lowerOriginalPos.y) * scoreFlyingCurve.Evaluate(elapsed - showStarted);

                // Only the height follows the curve; x and z come from the lower slot.
                comboNotifiers[i].transform.localPosition = new UnityEngine.Vector3(lowerOriginalPos.x, lowerOriginalPos.y + curveVal, lowerOriginalPos.z);
            }
        }

        if(displayCombos.Count != 0)
        {
            foreach(DisplayCombo displayCombo in displayCombos)
            {
                displayCombo.Update();
            }

            // Only the oldest combo is checked, so at most one expires per frame and newer ones
            // wait behind it.
            if(displayCombos[0].Finished())
            {
                StartCoroutine(CleanupNotifier(displayCombos[0]));
                displayCombos.Remove(displayCombos[0]);
                ShiftNotifiers();
            }
        }
        EnsureInvisible();
    }

    public System.Collections.IEnumerator PushDisplayCombo(Combo combo)
    {
        // Because the index wraps, this only happens when the pool is empty.
        if(nextNotifier >= comboNotifiers.Count)
        {
            yield break;
        }

        DisplayCombo newCombo = new DisplayCombo(combo, DisplayComboTimeout, comboNotifiers[nextNotifier]);

        if(!Singleton<CinematicMode>.Instance.IsActive &&
            comboAudio.Count > 0)
        {
            // The clip is chosen by how many combos are already shown, capped at the last clip:
            // with three clips and five combos shown, index 5 becomes 2.
            int audioIndex = displayCombos.Count;
            if(audioIndex >= comboAudio.Count)
            {
                audioIndex = comboAudio.Count-1;
            }
        
            if(audioIndex >=0 && audioIndex < comboAudio.Count)
            {
                NGUITools.PlaySound(comboAudio[audioIndex]);
            }
        }
        
        displayCombos.Add(newCombo);

        // SetupNotifier reads nextNotifier itself, so it must run before the index advances.
        SetupNotifier(comboNotifiers[nextNotifier], newCombo);

        // Wrap the next comboNotifier around to 0
        nextNotifier++;
        if(nextNotifier >= comboNotifiers.Count)
        {
            nextNotifier = 0;
        }
	}

    private void SetupNotifier(UnityEngine.GameObject notifier, DisplayCombo combo)
    {
        UILabel nameLabel = notifiers[nextNotifier].nameTransform.gameObject.GetComponent<UILabel>();
        if(nameLabel != null)
        {
            nameLabel.text = Localization.instance.Get(combo.combo.Definition.fancyNameLocalisationKey).ToUpper();
            nameLabel.MarkAsChanged();
            notifiers[nextNotifier].wantsNameActive = true;
        }


        UILabel pointsLabel = notifiers[nextNotifier].pointsTransform.gameObject.GetComponent<UILabel>();
        // Points are left unset in endless levels; the text is rewardAmount times the player's
        // combo score multiplier, so 100 times 2 shows 200.
        if(pointsLabel != null && !isEndless)
        {
            pointsLabel.text = ((combo.combo.Definition.rewardAmount * player.GetComboScoreMultiplier())).ToString();
            pointsLabel.MarkAsChanged();
            notifiers[nextNotifier].wantsRewardActive = true;
        }
    }

    private System.Collections.IEnumerator CleanupNotifier(DisplayCombo combo)
    {
        // Waits for any earlier fly-out to finish, because the tween fields and
        // whichFlyingNotifier hold only one notifier.
        while(animating)
        {
            yield return new UnityEngine.WaitForEndOfFrame();
        }
        whichFlyingNotifier = comboNotifiers.IndexOf(combo.notifier);

        topPosition = combo.notifier.GetComponent<TweenPosition>();
        // Added as a one-shot callback, so ResetTweeners runs once when this position tween
        // finishes and is then removed.
        EventDelegate.Add(topPosition.onFinished, ResetTweeners, true);
        topPosition.enabled = true;

        topAlpha    = combo.notifier.GetComponent<TweenAlpha>();
        topAlpha.enabled = true;

        notifiers[whichFlyingNotifier].wantsNameActive = true;

        if(!isEndless)
            notifiers[whichFlyingNotifier].wantsRewardActive = true;

        // Resetting showStarted starts Update's slide of the remaining notifiers alongside the
        // fly-out.
        showStarted = UnityEngine.Time.realtimeSinceStartup;
        animating = true;
    }

    private void ShiftNotifiers()
    {
        for(int i = 0; i < comboNotifiers.Count; i++)
        {
            // Every notifier moves up one slot, and the one at slot 0 wraps to the bottom slot.
            comboNotifierIndices[i]--;
            if(comboNotifierIndices[i] < 0)
                comboNotifierIndices[i] = comboNotifiers.Count-1;
        }
    }

    private void EnsureInvisible()
    {
        // Holds true when cinematic mode is not active. A label shows only when this holds and its
        // flag is set, and is hidden otherwise, so every label is set each frame.
        bool cinematic = !Singleton<CinematicMode>.Instance.IsActive;
        foreach(Notifier n in notifiers)
        {
            // Reward label
            if(cinematic && n.wantsRewardActive)
            {
                n.pointsTransform.gameObject.SetActive(true);
            }
            else if(!n.wantsRewardActive || !cinematic)
            {
                n.pointsTransform.gameObject.SetActive(false);
            }

            // Name
            if(cinematic && n.wantsNameActive)
            {
                n.nameTransform.gameObject.SetActive(true);
            }
            else if(!n.wantsNameActive || !cinematic)
            {
                n.nameTransform.gameObject.SetActive(false);
            }

            // If cinematic mode becomes active mid fly-out, both tweens jump to their end and are
            // reset at once.
            if(topPosition != null && topAlpha != null &&
               !cinematic && animating)
            {
                topPosition.SkipToEnd();
                topAlpha.SkipToEnd();
                ResetTweeners();
            }
        }
    }

    private void ResetTweeners(UITweener tween)
    {
        ResetTweeners();
    }

    private void ResetTweeners()
    {
        // Disabling the tweens, clearing the flying notifier's flags so its labels hide, and
        // clearing animating together let the next waiting CleanupNotifier proceed.
        topPosition.Reset();
        topPosition.enabled = false;
        topAlpha.Reset();
        topAlpha.enabled = false;
        notifiers[whichFlyingNotifier].wantsNameActive = false;
        notifiers[whichFlyingNotifier].wantsRewardActive = false;
        animating = false;
    }
        
    private void OnDestroy()
    {
        // Unregisters only while the input manager still exists.
        if(SingletonBehaviour<InputRecognitionManager>.Instance != null)
        {
            SingletonBehaviour<InputRecognitionManager>.Instance.UnregisterComboNotifier(this);
        }
    }
}
