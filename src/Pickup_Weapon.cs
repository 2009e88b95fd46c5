/*
 * Weapon pickup that moves one weapon instance between holders and the ground. PickupBy creates
 * the instance once, attaches it to the holder's socket, and applies player state, audio and
 * effects-table overrides. Discard drops the weapon at an offset from the holder, undoes those
 * overrides and plays a discard effect on it. Destroy undoes the overrides for a current holder
 * and removes the instance and effect. IsRetainable is always true.
 */
using UnityEngine;

public class Pickup_Weapon : IPickup
{
	private PickupDef_Weapon def;
	private GameObject user;
	private GameObject weaponInstance;
	public GameObject pfx_Discarded = null;

	public Pickup_Weapon(PickupDef_Weapon def)
	{
		this.def = def;
	}

	#region IPickup Members

	public bool PickupBy(GameObject go)
	{
		// The instance survives Discard, so a later PickupBy reuses the dropped weapon instead of
		// spawning another.
		if (weaponInstance == null)
		{
			weaponInstance = GameObject.Instantiate(def.weaponPrefab) as GameObject;
		}

		user = go;
		CharacterSockets cs = user.GetComponent<CharacterSockets>();
		if (cs != null)
		{
			cs.AttachToSocket(def.attachSocket, weaponInstance.transform);
		}

		PlayerController p = user.GetComponent<PlayerController>();
		if (p != null)
		{
			p.OverrideStates(def.playerStatesToOverride);
			CombatEffects ce = user.GetOrCreateComponent<CombatEffects>();
			ce.PlayAudioCue(def.pickupAudio);
		}

		EffectsTableComponent et = user.GetComponent<EffectsTableComponent>();
		if (et != null && def.effectsToOverride != null)
		{
			et.RequestOverride(def.effectsToOverride);
		}

		// Removes the effect left from the last drop, now that the weapon is held again.
		if (pfx_Discarded != null)
			GameObject.Destroy(pfx_Discarded);

		return true;
	}

	public bool Discard()
	{
		// Needs a prior PickupBy, since user and weaponInstance are both set there.
		weaponInstance.transform.parent = null;
		weaponInstance.transform.position = user.transform.position + def.DroppedRelativePosition;
		weaponInstance.transform.rotation = Quaternion.Euler(def.DroppedRotation);

		PlayerController p = user.GetComponent<PlayerController>();
		if (p != null)
		{
			p.ClearOverridenStates();
		}
		EffectsTableComponent et = user.GetComponent<EffectsTableComponent>();
		if (et != null && def.effectsToOverride != null)
		{
			et.RemoveOverride(def.effectsToOverride);
		}

		if (def.particleEffect_Discarded != null)
		{
			GameObject pfx_Discarded_Prefab = def.particleEffect_Discarded.GetEffectPrefab();
			if (pfx_Discarded_Prefab != null)
			{
				pfx_Discarded =
					weaponInstance.GetOrCreateComponent<CombatEffects>().PlayAndAttachEffect(
						pfx_Discarded_Prefab, def.particleEffect_Discarded.Socket);
			}
		}

		user = null;
		return true;
	}

	public void Destroy()
	{
		if (weaponInstance != null)
		{
			weaponInstance.transform.parent = null;
		}

		// Overrides are undone only while the weapon is held; after Discard, user is null and they
		// were already removed.
		if (user != null)
		{
			PlayerController p = user.GetComponent<PlayerController>();
			if (p != null)
			{
				p.ClearOverridenStates();
			}
			EffectsTableComponent et = user.GetComponent<EffectsTableComponent>();
			if (et != null && def.effectsToOverride != null)
			{
				et.RemoveOverride(def.effectsToOverride);
			}
		}

		GameObject.Destroy(weaponInstance);

		if (pfx_Discarded != null)
			GameObject.Destroy(pfx_Discarded);

		user = null;
	}

	public Bounds GetBounds()
	{
		if (weaponInstance != null && weaponInstance.collider != null)
		{
			return weaponInstance.collider.bounds;
		}

		return new Bounds(Vector3.zero, Vector3.zero);
	}

	public bool IsRetainable()
	{
		return true;
	}

	#endregion
}
