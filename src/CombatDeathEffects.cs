/*
 * Plays a configured death audio cue through an assigned CombatEffects component.
 */
using UnityEngine;

public class CombatDeathEffects : MonoBehaviour 
{
    public CombatEffects EffectsPlayer;
    public AudioCue DeathCue;

    public void PlayDeathVO(CombatAttack Attack)
    {
        EffectsPlayer.PlayAudioCue(DeathCue);
    }
}
