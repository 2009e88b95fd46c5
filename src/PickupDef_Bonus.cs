/*
 * Asset holding the prefabs, effects, audio and drop placement for a bonus pickup; Create builds a
 * new Pickup_Bonus reading these settings.
 */
using UnityEngine;

public class PickupDef_Bonus : ScriptableObject, IPickupDef
{
	public GameObject bonusCashPrefab;
	public GameObject bonusItemPrefab;

	[EditInlineNew]
	public CombatEffectData particleEffect_Cash;
	[EditInlineNew]
	public CombatEffectData particleEffect_Item;

	public Vector3 DroppedRotation;
	public Vector3 DroppedRelativePosition;
	public AudioCue pickupAudio;
	public bool forceItemPickup = false;

	public IPickup Create()
	{
		return new Pickup_Bonus(this);
	}
}
