using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One performance of an attack: who attacks whom with which parameters, the damage it deals and
/// the contacts its strikes made. As a combat context it stands for the whole attack.
/// </summary>
public class CombatAttack : CombatContextInterface
{
	private List<CombatContact> m_Contacts = new List<CombatContact>();
	private int m_StrikesScheduled;
	private int m_StrikesFinished;

	/// <summary>
	/// The strikes reach the victim alone.
	/// </summary>
	public CombatAttack(AttackParameters attackParameters, GameObject attacker, GameObject victim)
		: this(attackParameters, attacker, victim, new SingleTarget(victim))
	{
	}

	public CombatAttack(AttackParameters attackParameters, GameObject attacker, GameObject victim, TargetSelector targetSelector)
		: this(attackParameters, attacker, victim, targetSelector, attackParameters.Damage)
	{
	}

	public CombatAttack(AttackParameters attackParameters, GameObject attacker, GameObject victim, TargetSelector targetSelector, float damage)
	{
		AttackParameters = attackParameters;
		Attacker = attacker;
		Victim = victim;
		TargetSelector = targetSelector;
		Damage = damage;
		AttackDirection = Facing.Undecided;
	}

	public AttackParameters AttackParameters { get; private set; }
	public GameObject Attacker { get; private set; }
	public GameObject Victim { get; private set; }
	public TargetSelector TargetSelector { get; private set; }

	public Facing AttackDirection { get; set; }
	public float Damage { get; set; }

	/// <summary>
	/// Set when the damage is final, so the attacker's damage tokens do not scale it.
	/// </summary>
	public bool NoDamageScale { get; set; }

	/// <summary>
	/// Interrupts victims that are otherwise uninterruptable, and the attacker's current attack.
	/// </summary>
	public bool OverrideUninterruptable { get; set; }

	public bool WasGun { get; set; }

	public CombatAttack Attack
	{
		get { return this; }
	}

	public List<CombatContact> Contacts
	{
		get { return m_Contacts; }
	}

	public CombatContact AddContact(GameObject victim, StrikeData strike)
	{
		CombatContact contact = new CombatContact(this, victim, strike, Attacker);
		m_Contacts.Add(contact);
		return contact;
	}

	public void OnStrikeScheduled()
	{
		m_StrikesScheduled++;
	}

	public void OnStrikeFinished()
	{
		m_StrikesFinished++;
	}

	/// <summary>
	/// An attack gives way once all its strikes are done, or to an attack that overrides
	/// uninterruptable; an attack with no strikes holds until its breakout time.
	/// </summary>
	public bool CanBeInterruptedBy(CombatAttack attack)
	{
		if (attack != null && attack.OverrideUninterruptable)
		{
			return true;
		}
		return m_StrikesScheduled > 0 && m_StrikesFinished >= m_StrikesScheduled;
	}

	public bool AnyImpacted
	{
		get { return m_Contacts.Exists(contact => contact.Impacted); }
	}

	/// <summary>
	/// True when a strike hit a victim and the victim's action was broken off.
	/// </summary>
	public bool AnyInterrupted
	{
		get { return m_Contacts.Exists(contact => contact.Impacted && !contact.VictimWasNotInterrupted); }
	}

	public bool AnyEvaded
	{
		get { return m_Contacts.Exists(contact => contact.Evaded); }
	}

	public bool AnyCausedDeath
	{
		get { return m_Contacts.Exists(contact => contact.CausedDeath); }
	}

	public bool AnyAbsorbedByVest
	{
		get { return m_Contacts.Exists(contact => contact.AbsorbedByVest); }
	}
}
