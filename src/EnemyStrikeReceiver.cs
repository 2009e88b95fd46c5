using UnityEngine;

/// <summary>
/// Takes the strikes that land on an enemy: it picks the enemy's reaction, applies the damage to
/// its CombatHealth and tells its EnemyController.
/// </summary>
public class EnemyStrikeReceiver : MonoBehaviour, StrikeReceiver
{
	private EnemyController m_EnemyController;
	private CombatHealth m_Health;
	private CombatAttackComponent m_AttackComponent;
	private StrikeReceiverParameters m_Parameters;
	private ReactionSelectorInterface m_ReactionSelector;

	public void Initialize(EnemyController enemyController, CombatHealth health, StrikeReceiverParameters parameters)
	{
		m_EnemyController = enemyController;
		m_Health = health;
		m_AttackComponent = GetComponent<CombatAttackComponent>();
		m_Parameters = parameters ?? new StrikeReceiverParameters();
	}

	public void SetReactionSelector(ReactionSelectorInterface reactionSelector)
	{
		m_ReactionSelector = reactionSelector;
	}

	/// <summary>
	/// A dead enemy takes no more strikes.
	/// </summary>
	public bool WillImpact(CombatContact contact)
	{
		return !m_Health.IsDead;
	}

	/// <summary>
	/// A reaction that does not impact, such as an attack played back, answers the strike and no
	/// damage is taken. An uninterruptable enemy takes DamageWhileUnInterruptable in place of the
	/// attack's damage and plays no reaction, unless the strike kills it.
	/// </summary>
	public void ReceiveStrike(CombatContact contact)
	{
		if (!WillImpact(contact))
		{
			return;
		}

		ReactionInterface reaction = m_ReactionSelector != null ? m_ReactionSelector.SelectReaction(contact) : null;
		contact.Impacted = reaction == null || reaction.Impacted;
		if (!contact.Impacted)
		{
			reaction.Play(contact);
			return;
		}

		bool uninterruptable = IsUninterruptable(contact);
		m_Health.TakeDamage(uninterruptable ? m_Parameters.DamageWhileUnInterruptable : contact.Attack.Damage);
		contact.CausedDeath = m_Health.IsDead;
		contact.VictimWasNotInterrupted = uninterruptable && !contact.CausedDeath;

		if (!contact.VictimWasNotInterrupted && reaction != null)
		{
			reaction.Play(contact);
		}

		m_EnemyController.OnStruck(contact);
	}

	/// <summary>
	/// UnInterruptable holds only while the enemy is attacking. The attacker can override it, and
	/// with InterruptableAfterSkillEvade an attack the player has evaded no longer protects the
	/// enemy.
	/// </summary>
	private bool IsUninterruptable(CombatContact contact)
	{
		if (!m_Parameters.UnInterruptable || contact.Attack.OverrideUninterruptable)
		{
			return false;
		}
		if (m_AttackComponent == null || !m_AttackComponent.IsAttacking())
		{
			return false;
		}
		return !(m_Parameters.InterruptableAfterSkillEvade && m_AttackComponent.CurrentAttack.AnyEvaded);
	}
}
