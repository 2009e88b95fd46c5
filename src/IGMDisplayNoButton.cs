/*
 * Sends the "DoNoAction" event to every PlayMaker FSM on the target object once a clicked delay
 * has elapsed. A click sets the delay and Update polls it. After the event is sent, the delay is
 * reset so the next click is needed to fire again.
 */
using UnityEngine;

public class IGMDisplayNoButton : MonoBehaviour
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
        // Checked every frame, so the event goes out on the first frame after the delay elapses.
        if(delay.IsTriggered())
        {
            Trigger();
            // Without this reset the event would be sent again on every later frame.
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
                fsm.Fsm.Event("DoNoAction");
            }
            
        }
    }
}
