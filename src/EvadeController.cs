using System;
using UnityEngine;

/// <summary>
/// The player's evades. An evade lasts from OnEvadeStarted (an action of the evade attack) to the
/// end of that attack; strikes arriving meanwhile miss. Enemy attacks open skill evade windows
/// (SkillEvade) that are told when the player evades; evading inside one is a skill evade, which
/// locks the player's targeting onto the attacker and plays the skill evade effect.
/// </summary>
public class EvadeController : MonoBehaviour
{
	private Action<GameObject> m_SuccessDelegates;
	private Action m_EvadeDelegates;

	private SocketData m_SkillEvadeSocket;
	private GameObject m_SkillEvadeEffect;
	private AudioCue m_SkillEvadeAudioCue;

	private CombatAttackComponent m_AttackComponent;

	public bool IsEvading { get; private set; }

	/// <summary>
	/// Called with the attacker whenever a skill evade succeeds.
	/// </summary>
	public void RegisterSuccessDelegate(Action<GameObject> onSuccess)
	{
		m_SuccessDelegates += onSuccess;
	}

	/// <summary>
	/// Called whenever the player starts an evade.
	/// </summary>
	public void RegisterDelegate(Action onPlayerEvaded)
	{
		m_EvadeDelegates += onPlayerEvaded;
	}

	public void UnregisterDelegate(Action onPlayerEvaded)
	{
		m_EvadeDelegates -= onPlayerEvaded;
	}

	public void OnEvadeStarted()
	{
		IsEvading = true;
		NotifyEventDistributor(new GameplayEvent(GameplayEvent.Type.EvadeStarted));

		if (m_EvadeDelegates != null)
		{
			m_EvadeDelegates();
		}
	}

	public void SetSkillEvadeEffect(SocketData socket, GameObject effect, AudioCue audioCue)
	{
		m_SkillEvadeSocket = socket;
		m_SkillEvadeEffect = effect;
		m_SkillEvadeAudioCue = audioCue;
	}

	/// <summary>
	/// A strike missed the player because of the evade.
	/// </summary>
	public void OnStrikeEvaded(CombatContact contact)
	{
		SingletonBehaviour<LevelManager>.Instance.OnPlayerEvaded();
		NotifyEventDistributor(new GameplayEvent(GameplayEvent.Type.Evade, contact));
	}

	public void OnSkillEvadeSuccess(GameObject attacker)
	{
		NotifyEventDistributor(new GameplayEvent(GameplayEvent.Type.SkillEvade, attacker));

		CombatEffects effects = gameObject.GetOrCreateComponent<CombatEffects>();
		if (m_SkillEvadeEffect != null && m_SkillEvadeSocket != null)
		{
			effects.PlayEffect(m_SkillEvadeEffect, m_SkillEvadeSocket.SocketType, true);
		}
		effects.PlayAudioCue(m_SkillEvadeAudioCue);

		if (m_SuccessDelegates != null && attacker != null)
		{
			m_SuccessDelegates(attacker);
		}
	}

	/// <summary>
	/// An enemy attack missed although the player did not evade it.
	/// </summary>
	public void OnAttackMissNoEvade(GameObject attacker)
	{
		SingletonBehaviour<LevelManager>.Instance.OnEnemyMissed();
	}

	private void OnAttackFinished(CombatAttack attack)
	{
		IsEvading = false;
	}

	private void NotifyEventDistributor(GameplayEvent gameplayEvent)
	{
		if (SingletonBehaviour<EventDistributor>.Instance != null)
		{
			SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(gameplayEvent);
		}
	}

	private void Start()
	{
		m_AttackComponent = GetComponent<CombatAttackComponent>();
		if (m_AttackComponent != null)
		{
			m_AttackComponent.AttackFinished += OnAttackFinished;
		}
	}

	private void OnDestroy()
	{
		if (m_AttackComponent != null)
		{
			m_AttackComponent.AttackFinished -= OnAttackFinished;
		}
	}
}
