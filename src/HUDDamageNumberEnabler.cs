/*
 * Re-enables and resets each listed tween so that a pooled damage number replays its animation
 * from the start.
 */
using UnityEngine;

public class HUDDamageNumberEnabler : MonoBehaviour
{
    public UITweener[] TweenerToReset;

    public void Trigger()
    {
        if( TweenerToReset != null )
        {
            foreach( UITweener t in TweenerToReset )
            {
                t.enabled = true;
                t.Reset();
            }
        }
    }
}
