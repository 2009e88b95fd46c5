using System;
using UnityEngine;

/// <summary>
/// One skill evade window on an enemy attack, opened by OpenSkillEvadeWindow. If the player evades
/// while it is open and the attack then misses or ends without hitting, the skill evade succeeds;
/// a miss without an evade is reported as such. A hit, a miss or the end of the attack closes the
/// window.
/// </summary>
public class SkillEvade
{
	private Action<GameObject> m_OnSuccess;
	private Action<GameObject> m_OnMissNoEvade;
	private CombatStrikeController m_StrikeController;
	private CombatAttackComponent m_AttackComponent;
	private EvadeController m_EvadeController;

	private bool m_Open;
	private bool m_PlayerEvaded;

	public SkillEvade(Action<GameObject> onSuccess, Action<GameObject> onMissNoEvade, CombatStrikeController strikeController, CombatAttackComponent attackComponent, EvadeController evadeController)
	{
		m_OnSuccess = onSuccess;
		m_OnMissNoEvade = onMissNoEvade;
		m_StrikeController = strikeController;
		m_AttackComponent = attackComponent;
		m_EvadeController = evadeController;
	}

	public void OpenWindow()
	{
		m_Open = true;
	}

	public void OnPlayerEvaded()
	{
		if (!m_Open || m_PlayerEvaded)
		{
			return;
		}
		m_PlayerEvaded = true;
		NotifyEventDistributor(new GameplayEvent(GameplayEvent.Type.SkillEvadeStarted, m_AttackComponent.CurrentAttack));
	}

	public void OnStrikeImpacted(CombatContact contact)
	{
		if (m_PlayerEvaded)
		{
			NotifyEventDistributor(new GameplayEvent(GameplayEvent.Type.EvadeCancelled, contact.Attack));
		}
		Close();
	}

	public void OnStrikeMissed(CombatContact contact)
	{
		if (m_PlayerEvaded)
		{
			m_OnSuccess(m_AttackComponent.gameObject);
		}
		else
		{
			m_OnMissNoEvade(m_AttackComponent.gameObject);
		}
		Close();
	}

	/// <summary>
	/// The attack ended or was interrupted without any strike resolving the window.
	/// </summary>
	public void OnAttackCancelled(CombatAttack attack)
	{
		if (m_Open && m_PlayerEvaded)
		{
			m_OnSuccess(m_AttackComponent.gameObject);
		}
		Close();
	}

	private void Close()
	{
		m_Open = false;
		m_EvadeController.UnregisterDelegate(OnPlayerEvaded);
		m_StrikeController.StrikeImpacted -= OnStrikeImpacted;
		m_StrikeController.StrikeMissed -= OnStrikeMissed;
		m_AttackComponent.AttackFinished -= OnAttackCancelled;
	}

	private void NotifyEventDistributor(GameplayEvent gameplayEvent)
	{
		if (SingletonBehaviour<EventDistributor>.Instance != null)
		{
			SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(gameplayEvent);
		}
	}
}
