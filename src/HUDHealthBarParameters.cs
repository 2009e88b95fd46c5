/*
 * Asset holding the health bar's colour stages and the low-health audio settings that HUDHealthBar
 * reads.
 */
using System.Linq;
using UnityEngine;

public class HUDHealthBarParameters : ScriptableObject
{
    [System.Serializable]
    public class ColourStage
    {
        public float MinimumHealthPercentage;
        public Color ForegroundColour = Color.white;
        public Color BackgroundColour = Color.gray;
        public float MaximumHealthPercentage = 100.0f;
    }

    public ColourStage[] Stages;
    
    public float HealthValueToPlayAudio;
    public AudioClip LowHealthAudio;
    public AnimationCurve LowHealthVolumeFade;
    public float LowHealthFadeTime;

    public ColourStage FindStageForHealthPercentage(float percentage)
    {
        // Ranges are inclusive at both ends and the first match in array order wins: with stages
        // 0–50 and 50–100, a value of 50 gets the first; no match returns null.
        return Stages.FirstOrDefault(cs => percentage >= cs.MinimumHealthPercentage && percentage <= cs.MaximumHealthPercentage);
    }
}
