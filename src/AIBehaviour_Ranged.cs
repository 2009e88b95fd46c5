using System;
using UnityEngine;

/// <summary>
/// Each time the enemy is given a combat token, it plays its throw and launches a projectile at the
/// player from where it stands. When the last projectile is gone it reports itself finished.
/// </summary>
public class AIBehaviour_Ranged : AIBehaviour
{
	private AIBehaviour_RangedParameters m_Parameters;
	private GameObject m_Owner;
	private CombatController m_CombatController;
	private CombatAttackComponent m_AttackComponent;
	private ProjectileLauncher m_Launcher;
	private Action m_OnFinished;
	private int m_Ammo;
	private bool m_ShouldBeAttacking;

	public AIBehaviour_Ranged(AIBehaviour_RangedParameters parameters, GameObject owner)
	{
		m_Parameters = parameters;
		m_Owner = owner;
		m_Ammo = parameters.Ammo;
	}

	public override void Start()
	{
		m_CombatController = m_Owner.GetComponent<CombatController>();
		m_AttackComponent = m_Owner.GetComponent<CombatAttackComponent>();
		m_Launcher = new ProjectileLauncher(m_Owner.transform, m_Owner.GetComponent<EnemyController>().EnemyParameters.AnalyticsEnemyType);
	}

	public override void OnStart() {}
	public override void OnExit() {}
	public override void LateUpdate(float deltaTime, EnemyState state) {}
	public override void OnEnemyDestroyed() {}

	public override void StartAttacking()
	{
		m_ShouldBeAttacking = true;
	}

	public override void StopTryingToAttack()
	{
		m_ShouldBeAttacking = false;
	}

	public override void Impacted()
	{
		StopTryingToAttack();
	}

	public override bool CanAttack()
	{
		return m_Ammo > 0;
	}

	public override void SetFinishedBehaviour(Action OnFinishedBehaviour)
	{
		m_OnFinished = OnFinishedBehaviour;
	}

	/// <summary>
	/// A throw the enemy is not allowed to start (while it reacts to a hit) waits for the next frame.
	/// </summary>
	public override void Update(float deltaTime, EnemyState state)
	{
		if (!m_ShouldBeAttacking || m_Ammo <= 0)
		{
			return;
		}
		GameObject target = GameObject.FindGameObjectWithTag("Player");
		if (target == null)
		{
			return;
		}

		CombatAttack attack = new CombatAttack(m_Parameters.ThrowAttack, m_Owner, target);
		m_CombatController.RequestAttack(attack);
		if (m_AttackComponent.CurrentAttack != attack)
		{
			return;
		}

		m_ShouldBeAttacking = false;
		m_Launcher.Launch(m_Parameters.Projectile, new TransformProjectileTarget(target.transform));
		m_Ammo--;
		if (m_Ammo == 0 && m_OnFinished != null)
		{
			m_OnFinished();
		}
	}
}
