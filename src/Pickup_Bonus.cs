/*
 * Bonus pickup that exists in the world as a dropped object. Discard spawns a cash or item prefab
 * at the user's position with an attached effect. A player's PickupBy plays audio and hands the
 * bonus to ScoreManager. The bonus kind is fixed at construction when the definition forces an
 * item; otherwise ScoreManager chooses it on the first discard. GetBounds exposes the spawned
 * collider for ray tests, and IsRetainable is always false.
 */
using UnityEngine;

public class Pickup_Bonus : IPickup
{
	private PickupDef_Bonus def;
	private GameObject user;
	private GameObject bonusInstance;
	public GameObject pfx_Discarded = null;
	private PickupBonus toAwardBonus = null;

	public Pickup_Bonus(PickupDef_Bonus def)
	{
		this.def = def;
		if (def.forceItemPickup)
		{
			toAwardBonus = new PickupBonus(PickupBonus.BonusType.Custom, null);
		}
	}

	#region IPickup Members

	public bool PickupBy(GameObject go)
	{
		user = go;

		if (pfx_Discarded != null)
			GameObject.Destroy(pfx_Discarded);

		PlayerController p = user.GetComponent<PlayerController>();
		if (p != null)
		{
			CombatEffects ce = user.GetOrCreateComponent<CombatEffects>();
			ce.PlayAudioCue(def.pickupAudio);
			SingletonBehaviour<ScoreManager>.Instance.GivePickupBonus(toAwardBonus, bonusInstance);
			// Returning false after the award makes PickupComponent destroy the set at once, so a
			// collected bonus is never held.
			return false;
		}

		return true;
	}

	public bool Discard()
	{
		if (bonusInstance == null)
		{
			// Strips the last seven characters of the user's name before asking for a drop type. A
			// name shorter than seven characters makes Remove throw.
			string userName = user.name.Remove(user.name.Length - 7, 7);
			if (toAwardBonus == null)
			{
				toAwardBonus = SingletonBehaviour<ScoreManager>.Instance.DetermineDropType(userName);
			}

			if (toAwardBonus != null)
			{
				bool effectFound = false;
				// An XP bonus spawns nothing, and a Money or Custom bonus without a usable effect
				// prefab never sets effectFound. Both cases fall through to Destroy and return
				// false.
				if (toAwardBonus.awardType == PickupBonus.BonusType.Money)
				{
					bonusInstance = GameObject.Instantiate(def.bonusCashPrefab) as GameObject;
					if (def.particleEffect_Cash != null)
					{
						GameObject pfx_Discarded_Prefab = def.particleEffect_Cash.GetEffectPrefab();
						if (pfx_Discarded_Prefab != null)
						{
							pfx_Discarded =
								bonusInstance.GetOrCreateComponent<CombatEffects>().PlayAndAttachEffect(
									pfx_Discarded_Prefab, def.particleEffect_Cash.Socket);
							effectFound = true;
						}
					}
				}
				else if (toAwardBonus.awardType == PickupBonus.BonusType.Custom)
				{
					bonusInstance = GameObject.Instantiate(def.bonusItemPrefab) as GameObject;
					if (def.particleEffect_Item != null)
					{
						GameObject pfx_Discarded_Prefab = def.particleEffect_Item.GetEffectPrefab();
						if (pfx_Discarded_Prefab != null)
						{
							pfx_Discarded =
								bonusInstance.GetOrCreateComponent<CombatEffects>().PlayAndAttachEffect(
									pfx_Discarded_Prefab, def.particleEffect_Item.Socket);
							effectFound = true;
						}
					}
				}

				// Position is the user's position plus the offset, and rotation is the absolute
				// Euler angles; clearing user marks the drop as unowned.
				if (effectFound)
				{

					bonusInstance.transform.position = user.transform.position + def.DroppedRelativePosition;
					bonusInstance.transform.rotation = Quaternion.Euler(def.DroppedRotation);
					user = null;
					return true;
				}
			}
		}

		Destroy();
		return false;
	}

	public void Destroy()
	{
		if (bonusInstance != null)
		{
			bonusInstance.transform.parent = null;
			GameObject.Destroy(bonusInstance);
		}

		if (pfx_Discarded != null)
			GameObject.Destroy(pfx_Discarded);

		user = null;
	}

	public Bounds GetBounds()
	{
		if (bonusInstance != null && bonusInstance.collider != null)
		{
			return bonusInstance.collider.bounds;
		}

		// Zero-size bounds let PickupDetector skip this pickup when hit-testing.
		return new Bounds(Vector3.zero, Vector3.zero);
	}

	public bool IsRetainable()
	{
		return false;
	}

	#endregion
}
