/*
 * Asset holding vending machine settings: brightness curves and light levels, effect prefabs,
 * audio cues, and the pulse colours and size for each wave type.
 */
using UnityEngine;

public class VendingMachineParameters : ScriptableObject
{
	public AnimationCurve turnOnCurve;
	public AnimationCurve turnOffCurve;
	public float lowLightValue;
	public float highLightValue;
	public GameObject activateEffect;
	public AudioCue turnOnCue;
	public AudioCue onClickCue;
	public GameObject tapHighlightEffect;
	public Color pulseColorTypeA;
	public Color pulseColorTypeB;
	public float pulseSize = 2.72f;
}
