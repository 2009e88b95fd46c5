using System;
using UnityEngine;

/// <summary>
/// Takes the strikes that land on the player. A strike during an evade misses. Otherwise the
/// current state's reaction selector answers it: a hit is absorbed by the vest while the vest has
/// health left, or else deals the attack's damage scaled by the damage taken multiplier. The
/// reaction plays unless the player's own attack holds through the hit.
/// </summary>
public class PlayerStrikeReceiver : MonoBehaviour, StrikeReceiver
{
	public Action<CombatContact> StrikeRecieved;
	public Action<int, int> VestDamaged;

	private CombatAttackComponent m_AttackComponent;
	private CombatHealth m_Health;
	private EvadeController m_EvadeController;
	private ReactionSelectorInterface m_ReactionSelector;

	private float m_DamageTakenMultiplier = 1.0f;
	private float m_InitialDamageTakenMultiplier = 1.0f;

	private int m_VestHealth;
	private int m_VestHealthCap;
	private int m_VestDurability;

	/// <summary>
	/// Set while the player must not be hit at all, as during the smart bomb.
	/// </summary>
	public bool IgnoreAllStrike { get; set; }

	public bool IsVestFullOrNotPresent
	{
		get { return m_VestHealthCap <= 0 || m_VestHealth >= m_VestHealthCap; }
	}

	public void SetAll(CombatAttackComponent attackComponent, CombatHealth health, float damageTakenMultiplier)
	{
		m_AttackComponent = attackComponent;
		m_Health = health;
		m_DamageTakenMultiplier = damageTakenMultiplier;
		m_InitialDamageTakenMultiplier = damageTakenMultiplier;
	}

	public void Initialize(PlayerInitializationData data)
	{
		m_DamageTakenMultiplier = data.DamageTakenMultiplier;
		m_InitialDamageTakenMultiplier = data.DamageTakenMultiplier;
		m_VestHealthCap = data.VestShieldHealth;
		m_VestHealth = data.VestShieldHealth;
		m_VestDurability = data.VestShieldDurability;
	}

	public void SetDamageTakenMultiplier(PlayerInitializationData data)
	{
		m_DamageTakenMultiplier = data.DamageTakenMultiplier;
	}

	/// <summary>
	/// Back to the multiplier the level started with.
	/// </summary>
	public void ResetDamageTakenMultiplier()
	{
		m_DamageTakenMultiplier = m_InitialDamageTakenMultiplier;
	}

	public void SetReactionSelector(ReactionSelectorInterface reactionSelector)
	{
		m_ReactionSelector = reactionSelector;
	}

	public void GetLiveVestCondition(out int vestHealth, out int vestDurability)
	{
		vestHealth = m_VestHealth;
		vestDurability = m_VestDurability;
	}

	/// <summary>
	/// Refills the vest; listeners of VestDamaged are told the new condition.
	/// </summary>
	public void ResetVestCondition()
	{
		m_VestHealth = m_VestHealthCap;
		if (VestDamaged != null)
		{
			VestDamaged(m_VestHealth, m_VestDurability);
		}
	}

	public bool WillImpact(CombatContact contact)
	{
		return !IgnoreAllStrike && !IsEvading();
	}

	public void ReceiveStrike(CombatContact contact)
	{
		if (IgnoreAllStrike)
		{
			return;
		}
		if (IsEvading())
		{
			contact.Evaded = true;
			m_EvadeController.OnStrikeEvaded(contact);
			return;
		}

		ReactionInterface reaction = m_ReactionSelector != null ? m_ReactionSelector.SelectReaction(contact) : null;
		contact.Impacted = reaction == null || reaction.Impacted;
		if (!contact.Impacted)
		{
			reaction.Play(contact);
			return;
		}

		contact.VictimWasNotInterrupted = !m_AttackComponent.CanBeInterruptedBy(contact.Attack);
		if (m_VestHealth > 0)
		{
			m_VestHealth--;
			contact.AbsorbedByVest = true;
			if (VestDamaged != null)
			{
				VestDamaged(m_VestHealth, m_VestDurability);
			}
		}
		else
		{
			m_Health.TakeDamage(contact.Attack.Damage * m_DamageTakenMultiplier);
			contact.CausedDeath = m_Health.IsDead;
		}

		SingletonBehaviour<LevelManager>.Instance.OnPlayerHitByEnemy(contact, contact.AbsorbedByVest);

		if (reaction != null && (!contact.VictimWasNotInterrupted || contact.CausedDeath))
		{
			reaction.Play(contact);
		}

		if (StrikeRecieved != null)
		{
			StrikeRecieved(contact);
		}
	}

	private bool IsEvading()
	{
		return m_EvadeController != null && m_EvadeController.IsEvading;
	}

	private void Awake()
	{
		m_EvadeController = gameObject.GetOrCreateComponent<EvadeController>();
	}
}
