/*
 * Starts a popup flow by sending a configurable event name to every PlayMaker FSM on a target
 * object after a clicked delay. The click arms the delay, and Update polls it each frame. When it
 * triggers, the event is sent once and the delay is reset.
 */
using UnityEngine;

public class IGMEntryPoint : MonoBehaviour
{
    //
    // PUBLIC FIELDS
    //
    
    public string entryPointEventName;
    public GameObject igmFsmObject;
    public FrontendDelayTriggerIgnoreTimescale delay;

    //
    // PRIVATE FIELDS
    //

    private PlayMakerFSM[] fsms;

    //
    // ACCESSORS
    //
    
    public GameObject IgmFsmObject
    {
        get
        {
            return igmFsmObject;
        }
        set
        {
            // Lets other code point this entry at a different FSM object at runtime. The next
            // trigger then uses the new target.
            igmFsmObject = value;
        }
    }
    
    //
    // MONOBEHAVIOUR OVERRIDES
    //

    private void Start()
    {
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
            fsms = igmFsmObject.GetComponents<PlayMakerFSM>();            
            foreach(PlayMakerFSM fsm in fsms)
            {
                // Every FSM on the target receives the same event name.
                fsm.Fsm.Event(entryPointEventName);
            }            
        }
    }
}
