/*
 * Counts a cash label up from 0 to TargetValue while a looping sound plays, then stops the sound
 * and fires a PlayMaker finish event. Only the first TargetValue set starts a count, since started
 * is never cleared; later sets just store the value.
 */
using UnityEngine;

public class FrontendMoneyCounterUpper : MonoBehaviour
{
    public IntLerper moneyLerper;
    private bool started;
    public AudioClip moneyAddedLoopingSound;
    private AudioSource loopingSource;
    public PlayMakerFSM fsm;

    private int targetValue = 0;
    public int TargetValue
    {
        get
        {
            return targetValue;
        }
        set
        {
            this.targetValue = value;
            StartCount();
        }
    }

    private void Start()
    {
        
    }

    private void Finalise()
    {
        StopLoopingSound();
        this.fsm.Fsm.Event("TriggerRewardCountUpFinish");
    }

    private void Update()
    {
        int currentEarned;
        if (this.started && this.moneyLerper.IsCounting())
        {
            // On the last step Finalise stops the sound and fires the event before the final value
            // is shown in static form.
            if (this.moneyLerper.DoLerp(Time.deltaTime, out currentEarned))
            {
                this.Finalise();
                this.SetDisplayValue(currentEarned, true);
            }
            else
            {
                this.SetDisplayValue(currentEarned, false);
            }
        }
    }

    private void SetDisplayValue(int newValue, bool staticForm)
    {
        // The label child is looked up and activated on every call, so a hidden label appears with
        // the first value shown.
        Transform moneyText = gameObject.transform.FindChild("Label_STAT_CASHAMOUNT");
        if (NGUITools.GetActive(moneyText.gameObject) == false)
        {
            NGUITools.SetActive(moneyText.gameObject, true);
        }
        UILabel moneyLabel = moneyText.gameObject.GetComponent<UILabel>();
        string currentValue = string.Empty;
        if (staticForm)
        {
            currentValue = "[FFFFFF]{[-]" + string.Format("{0:n0}", newValue);
        }
        else
        {
            currentValue = string.Format("{0:n0}", newValue);
        }
        moneyLabel.text = currentValue;
        moneyLabel.MarkAsChanged();
    }

    private void StartCount()
    {
        if (this.started == false)
        {
            // The label shows 0 before the lerp and sound begin.
            SetDisplayValue(0, false);
            moneyLerper.StartLerp(0, this.targetValue);
            this.started = true;

            PlayLoopingSound();
        }
    }

    private void PlayLoopingSound()
    {
        this.loopingSource = FrontendUtils.PlayLoopingSound(moneyAddedLoopingSound);
    }

    private void StopLoopingSound()
    {
        FrontendUtils.StopLoopingSound(this.loopingSource);
    }
}
