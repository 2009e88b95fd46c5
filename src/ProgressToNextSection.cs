using UnityEngine;
using System;

[AddComponentMenu("HUD/Level/Progress To Next Section")]
public class ProgressToNextSection : MonoBehaviour
{
    /// <summary>
    /// Invoked on NGUI's OnClick message. It is null when nobody is listening.
    /// </summary>
    public System.Action Clicked;

    // FSM to be notified when the target has killed any enemies available in the current wave
    // we need to drive the state machine to set a flag on the model so that the HUD can enable the ProgressToNextWave button
    // we can then notify our FSM when the ProgressToNextWave button is clicked
    public PlayMakerFSM fsm;
    public AudioClip ShowButtonAudio;

    void OnClick()
    {
        // Notify our listeners, if any attached
        if (Clicked != null)
            Clicked();
    }

    public void ActivateIcon()
    {
        this.gameObject.SetActive(true);
        NGUITools.PlaySound(ShowButtonAudio);
    }

    /// <summary>
    /// Hiding the button sends AdvancedToNextWave to the FSM, if one is assigned.
    /// </summary>
    public void DeactivateIcon()
    {
        this.gameObject.SetActive(false);
        // Notify our FSM when this button is deactivated
        if (fsm != null)
            fsm.Fsm.Event("AdvancedToNextWave");
    }
}
