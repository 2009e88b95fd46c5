/*
 * Runs one projectile in plain C#, with its ProjectileBridge supplying the scene object and
 * calling Update each frame. LaunchTowards aims the mover and turns on moving and impacting. Each
 * Update then moves the projectile and, once it is within strike distance of the target along x,
 * attacks that target. Two flags gate these steps, and they are cleared by StopMoving,
 * StopImpacting, Destroy or a landed hit.
 */
using UnityEngine;

public class Projectile
{
	private ProjectileStrikeReceiver strikeReceiver;
	public Projectile(ProjectileFactory factory,
	                  ProjectileMoverParameters moverParameters,
	                  ProjectileStrikeReceiverParameters strikeReceiverParameters,
	                  ProjectileBridge bridge,
	                  float strikeDistance,
	                  AttackParameters attackParameters,
	                  bool StopsOnImpact,
	                  CombatEffectData[] trailEffects,
	                  AnalyticsAttributes.EnemyTypeHit.EnemyType throwerType,
	                  float damageMultiplier) {
		// Bridge must be set first, because the StrikeReceiver setter writes to it and the mover
		// is built on its transform.
		Bridge = bridge;
		Mover = factory.ConstructProjectileMover (moverParameters, Bridge.transform);
		StrikeReceiver = factory.ConstructProjectileStrikeReceiver (strikeReceiverParameters, this, Bridge);
		Bridge.InitializeProjectile (this, StrikeReceiver);
		m_StrikeDistance = strikeDistance;
		m_AttackParameters = attackParameters;
		m_StopsOnImpact = StopsOnImpact;
		this.trailEffects = trailEffects;
		m_ThrowerType = throwerType;
		this.damageMultiplier = damageMultiplier;
	}
	private ProjectileBridge Bridge { get; set; }
	private ProjectileMover Mover { get; set; }
	/// <summary>
	/// Keeps the bridge's receiver in step with this one, so strikes arriving through the bridge
	/// reach the same receiver.
	/// </summary>
	private ProjectileStrikeReceiver StrikeReceiver {
		get {
			return strikeReceiver;
		}
		set {
			strikeReceiver = value;
			Bridge.StrikeReceiver = value;
		}
	}
	
	public Transform Transform { 
		get { 
			if (Bridge == null) {
				return null;
			}
			return Bridge.transform; 
		} 
	}
	public Animation Animation {
		get {
			if (Bridge == null) {
				return null;
			}
			return Bridge.animation;
		}
	}

	private bool m_CanMove;
	private ProjectileTarget m_Target;
	private bool m_CanImpact;
	private float m_StrikeDistance;
	private AttackParameters m_AttackParameters;
	private bool m_StopsOnImpact;
	private CombatEffectData[] trailEffects;
	private AnalyticsAttributes.EnemyTypeHit.EnemyType m_ThrowerType;
	private float damageMultiplier;

	public AnalyticsAttributes.EnemyTypeHit.EnemyType ThrowerType {
		get {
			return m_ThrowerType;
		}
	}
	
	public void LaunchTowards(ProjectileTarget target) {
		if (Bridge == null || Bridge.gameObject == null) {
			return;
		}
		Bridge.gameObject.layer = 15;
		m_CanMove = true;
		Mover.SetTarget(target);
		m_Target = target;
		m_CanImpact = true;
		if (Animation != null) {
			Animation.Play();
		}
		Bridge.CreateEffects (trailEffects);

		ActivateDestroyAfterTime();
	}

	public void ActivateDestroyAfterTime()
	{
		if (Bridge == null || Bridge.gameObject == null) {
			return;
		}
		DestroyAfterTime destroyAfterTimeScript = Bridge.gameObject.GetComponent<DestroyAfterTime>();
		if (destroyAfterTimeScript != null) {
			destroyAfterTimeScript.enabled = true;
		}
	}
	
	public void Destroy() {
		m_CanMove = false;
		m_CanImpact = false;
		if (Bridge != null) {
			Bridge.Destroy ();
		}
	}

	public void StopMoving() {
		m_CanMove = false;
	}

	public void StopImpacting() {
		m_CanImpact = false;
	}

	public void ReplaceMover(ProjectileMover newMover) {
		Mover = newMover;
	}

	public void Update(float deltaTime) {
		if (m_CanMove) {
			Mover.Update(deltaTime);
		}
		
		// Only the x distance counts. With a strike distance of 0.5 and a target at x 3.0, an
		// attack starts once the projectile is strictly between 2.5 and 3.5. A position-only
		// target has no GameObject and is never attacked.
		if (m_CanImpact && m_Target != null) {
			if (Mathf.Abs(m_Target.Position.x - Transform.position.x) < m_StrikeDistance) {
				GameObject target = m_Target.AsGameObject;
				if (target != null) {
					AttackTarget (target);
				}
			}
		}
	}

	private void AttackTarget(GameObject targetGameObject) {
		StrikeReceiver strikeReceiver = targetGameObject.GetInterfaceComponent<StrikeReceiver> ();
		if (strikeReceiver != null) {
			// The swap happens for any target that has a strike receiver, even when the hit then
			// does not land, so from this point strikes on the projectile are ignored.
			StrikeReceiver = new ProjectileStrikeReceiver_NoResponse();
			CombatAttack attack = new CombatAttack (m_AttackParameters, Bridge.gameObject, targetGameObject);
			// For example, 10 base damage with a multiplier of 1.5 becomes 15.
			attack.Damage *= damageMultiplier;
			CombatContact contact = attack.AddContact (targetGameObject, null);
			// A refused hit leaves impacting on, so the attack is tried again next frame while the
			// projectile is still in range.
			bool willImpact = strikeReceiver.WillImpact (contact);
			if (willImpact) {
				m_CanImpact = false;
				strikeReceiver.ReceiveStrike (contact);
				if (m_AttackParameters.Actions2.Count > 0) {
					Bridge.ScheduleCombatActions (m_AttackParameters.Actions2, contact);
				}
				if (m_StopsOnImpact) {
					this.StopMoving();
				}
			}
		}
	}
}
