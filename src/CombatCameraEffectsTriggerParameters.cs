/*
 * A ScriptableObject asset that holds the default roll, shake and tracking parameters, the
 * background wave shake and the strike shake cap. The combat camera trigger reads it once in its
 * constructor.
 */
using UnityEngine;


public class CombatCameraEffectsTriggerParameters : ScriptableObject 
{
    [ObjectAsType("Parameters/Camera/RollEffects")]
    public CameraRollEffectParameters DefaultRollEffect;
    [ObjectAsType("Parameters/Camera/ShakeEffects")]
    public CameraShakeEffectParameters DefaultShakeEffect;
    [ObjectAsType("Parameters/Camera/TrackingEffects")]
    public CameraTrackingEffectParameters DefaultTrackingEffect;

    [ObjectAsType("Parameters/Camera/ShakeEffects")]
    public CameraShakeEffectParameters BackgroundShakeEffect;

    public int StrikeEffectCap = 10;
}
