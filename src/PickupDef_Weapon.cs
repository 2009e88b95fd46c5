/*
 * Asset describing a weapon pickup: prefab, attach socket, drop placement, discard effect, state
 * and effects overrides, and audio. Create wraps it in a new Pickup_Weapon.
 */
using UnityEngine;

public class PickupDef_Weapon : ScriptableObject, IPickupDef
{
	public GameObject weaponPrefab;
	[ObjectAsType("Parameters/Names/SocketTypes")]
	public SocketType attachSocket;

	[EditInlineNew]
	public CombatEffectData particleEffect_Discarded;

	public Vector3 DroppedRotation;
	public Vector3 DroppedRelativePosition;

	public OverridenPlayerStates playerStatesToOverride;
	public EffectsTable effectsToOverride;

	public AudioCue pickupAudio;

	public IPickup Create()
	{
		return new Pickup_Weapon(this);
	}
}
