/*
 * Makes a click close an objective panel after a delay that ignores timescale, and fires any
 * onSuccess actions once their own delays elapse. Update polls each delay. For a
 * HUDObjectiveDisplay, a trigger skips its tweens if they are still running, and a later one
 * closes it. An intro display closes at once.
 */
using UnityEngine;

public class HUDCancelObjectiveDisplay : MonoBehaviour {

    private HUDObjectiveDisplay display;
    private HUDIntroObjectiveDisplay introDisplay;
    public GameObject parentDisplay;
    
    public NeededAction[] onSuccess = new NeededAction[0];
    
    public FrontendDelayTriggerIgnoreTimescale delay = new FrontendDelayTriggerIgnoreTimescale();
    
	// Use this for initialization
	void Start () {
        display = parentDisplay.GetComponent<HUDObjectiveDisplay>();
        // The intro display is looked up only when no objective display is on the parent.
        if(display == null)
        {
            introDisplay = parentDisplay.GetComponent<HUDIntroObjectiveDisplay>();
        }
        
        delay.Reset();
	}
	
	// Update is called once per frame
	void Update () {
        if(delay.IsTriggered())
        {
            Trigger();
        }
        foreach(NeededAction action in onSuccess)
        {
            if(action.delay.IsTriggered())
            {
                action.Trigger();
            }
        }
	}

    private void OnClick()
    {
        delay.Set();
        foreach(NeededAction a in onSuccess)
        {
            a.delay.Set();
        }
    }

    private void Trigger()
    {
        if(display != null)
        {
            if(display.IsSkipping || display.AreTweenersFinished())
            {
                display.DeactivatePanel();
            }
            else
            {
                display.Skip();
            }
        }
        if(introDisplay != null)
        {
            introDisplay.DeactivatePanel();
        }
        delay.Reset();
    }
}
