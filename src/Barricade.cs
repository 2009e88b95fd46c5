using UnityEngine;

/// <summary>
/// A barricade the player breaks by striking it. Strikes reach it through its BarricadeBridge; each
/// one costs health, plays the barricade's reaction and is reported through TakeDamage.
/// </summary>
public class Barricade
{
	/// <summary>
	/// The barricade's transform and the damage of the strike.
	/// </summary>
	public static System.Action<Transform, float> TakeDamage;

	private BarricadeBridge m_Bridge;
	private CombatHealth m_Health;
	private IBarricadeReaction m_Reaction;

	public Barricade(BarricadeBridge bridge, CombatHealth health, IBarricadeReaction reaction)
	{
		m_Bridge = bridge;
		m_Health = health;
		m_Reaction = reaction;
	}

	public bool IsBroken
	{
		get { return m_Health.IsDead; }
	}

	public void ReceiveStrike(CombatContact contact)
	{
		if (IsBroken)
		{
			return;
		}

		float damage = contact.Attack.Damage;
		contact.Impacted = true;
		m_Health.TakeDamage(damage);
		contact.CausedDeath = m_Health.IsDead;
		m_Reaction.PlayReaction();

		if (TakeDamage != null)
		{
			TakeDamage(m_Bridge.transform, damage);
		}
	}
}
