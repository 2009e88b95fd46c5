using UnityEngine;

/// <summary>
/// Component used to modify the way the time remaining label is displayed
/// </summary>
[AddComponentMenu("HUD/Time Display Modifier")]
public class HUDTimeDisplayModifier : MonoBehaviour 
{
    #region Time Settings
    /// <summary>
    /// The time at which the display should start panicing (playing tweens etc...)
    /// </summary>
    public int secondsForTimeRunningOut = 5;

    /// <summary>
    /// The time at which the display should start panicing
    /// </summary>
    public int secondsForUrgentTimeRunningOut = 2;
    #endregion



    #region Default Display Settings
    /// <summary>
    /// The default colour of the time left label
    /// </summary>
    public Color defaultColour = Color.white;

    /// <summary>
    /// The default scale of the label
    /// </summary>
    public Vector3 defaultScale= new Vector3(100, 100, 1);
    #endregion

    #region Private Variables
    /// <summary>
    /// The label used to display the time left in the level
    /// </summary>
    private UILabel label;

    /// <summary>
    /// Whether or not the time has ran out yet
    /// </summary>
    private bool timeRanOut = false;

    /// <summary>
    /// The last time resolution at which a sound was played
    /// </summary>
    private int lastSecondsLeft = -1;
    #endregion

    public AudioClip timeRunningOutSound;
    public AudioClip urgentTimeRunningOutSound;

    public UITweener[] tweeners;

	#region Mono Behaviour
	// Use this for initialization
	void Awake() 
    {
        label = GetComponent<UILabel>();
	}
	
    void Start()
    {
        Reset();
    }
    #endregion

    #region Public Functions
    public void Reset()
    {
        foreach (UITweener tween in tweeners)
        {
            if (tween.enabled == true)
            {
                tween.enabled = false;
            }
        }

        if (label != null)
        {
            label.color = defaultColour;
        }

        transform.localScale = defaultScale;
    }
    
    /// <summary>
    /// Warning tweens start once when the seconds left drop below the threshold, and everything is
    /// reset if time rises back above it.
    /// </summary>
    public void SetTimeLeft(int secondsLeft)
    {
        if (secondsLeft < secondsForTimeRunningOut && timeRanOut == false)
        {
            foreach (UITweener tween in tweeners)
            {
                if (tween.enabled == false)
                {
                    tween.enabled = true;
                }
            } 

            timeRanOut = true;
        }
        else if (secondsLeft >= secondsForTimeRunningOut && timeRanOut == true)
        {
            Reset();
            timeRanOut = false;
        }

        //seconds left should be > 0, seconds left should be less than running out, and the time should not be paused

        if (secondsLeft > 0 && SingletonBehaviour<LevelManager>.Instance.LevelTime.PauseTimeinLevel == false)
        {
            if (lastSecondsLeft != secondsLeft)
            {
                lastSecondsLeft = secondsLeft;
                if (secondsLeft < secondsForTimeRunningOut && secondsLeft >= secondsForUrgentTimeRunningOut)
                {                    
                    // Below the warning threshold, at or above the urgent one.
                    NGUITools.PlaySound(timeRunningOutSound);
                }
                else if (secondsLeft < secondsForUrgentTimeRunningOut)
                {
                    //if we didnt specify an alt time out sound, just play the original
                    if (urgentTimeRunningOutSound != null)
                    {
                        NGUITools.PlaySound(urgentTimeRunningOutSound);
                    }
                    else
                    {
                        NGUITools.PlaySound(timeRunningOutSound);
                    }
                }                
            }
        }   
    }
    #endregion
}
