/*
 * Sends the "DoAction" event to the PlayMaker state machines on a target object after a click.
 * OnClick arms the delay, and Update polls it each frame. Once it triggers, every FSM gets the
 * event and the delay is reset, so one click fires one event.
 */
using UnityEngine;

public class IGMDisplayButton : MonoBehaviour
{
    //
    // PUBLIC FIELDS
    //
    
    public GameObject igmFsmObject;
    public FrontendDelayTriggerIgnoreTimescale delay;

    //
    // PRIVATE FIELDS
    //

    private PlayMakerFSM[] fsms;

    //
    // MONOBEHAVIOUR OVERRIDES
    //

    private void Start()
    {
        // Starts disarmed so nothing fires before the first click.
        delay.Reset();
    }

    private void OnClick()
    {
        delay.Set();
    }

    private void Update()
    {
        if(delay.IsTriggered())
        {
            Trigger();
            delay.Reset();
        }
    }

    //
    // PRIVATE METHODS
    //

    private void Trigger()
    {
        if(igmFsmObject != null)
        {
            // The components are fetched again on every trigger, so FSMs added to the target later
            // are included.
            fsms = igmFsmObject.GetComponents<PlayMakerFSM>();            
            foreach(PlayMakerFSM fsm in fsms)
            {
                fsm.Fsm.Event("DoAction");
            }            
        }
    }
}
