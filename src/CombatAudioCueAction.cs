/*
 * Plays an audio cue through the object's CombatEffects, adding that component first if it is
 * missing, then finishes after one frame.
 */
using UnityEngine;
using System.Collections;

public class CombatAudioCueAction : ScriptableObject, ActionInterface<GameObject>
{
    public AudioCue Cue;

    public IEnumerator Run(GameObject gameObject)
    {
        CombatEffects effectsController = gameObject.GetOrCreateComponent<CombatEffects>();
        effectsController.PlayAudioCue(Cue);
        yield return null;
    }

    public void Finish(GameObject gameObject, bool interrupted)
    {

    }
}
