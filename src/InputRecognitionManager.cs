using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns recognised gestures into the player's attacks and follows the combos. A swipe asks for a
/// swipe attack; a tap, or the end of a hold, asks for a tap attack to the side of the player the
/// finger touched; the start of a hold winds that attack up; a circle asks for the circle attack.
/// While a tutorial step is showing, inputs it does not ask for are reported to it and dropped.
/// Every player attack that lands is fed to the combos built from the combo definitions; a
/// finished combo is shown by the registered notifiers, its score reward added and reported, and
/// a combo left unfinished for ComboTimeout seconds starts over.
/// </summary>
public class InputRecognitionManager : SingletonBehaviour<InputRecognitionManager>, SwipeListener, TapListener, HoldListener
{
	public InputCategory inputCategory;

	/// <summary>
	/// Seconds allowed between two inputs of a combo.
	/// </summary>
	public float ComboTimeout = 2.0f;

	/// <summary>
	/// Set once the combos are built.
	/// </summary>
	[NonSerialized]
	public bool inited;

	private List<Combo> m_Combos = new List<Combo>();
	private List<HUDComboNotifier> m_ComboNotifiers = new List<HUDComboNotifier>();
	private CombatStrikeController m_PlayerStrikeController;
	private CombatAttack m_LastComboAttack;

	public Combo GetComboByID(int id)
	{
		return m_Combos.Find(combo => combo.Definition.id == id);
	}

	public void RegisterComboNotifier(HUDComboNotifier notifier)
	{
		m_ComboNotifiers.Add(notifier);
	}

	public void UnregisterComboNotifier(HUDComboNotifier notifier)
	{
		m_ComboNotifiers.Remove(notifier);
	}

	public void OnSwipeBegin(SwipeType swipeType)
	{
		PlayerController player = PlayerController.LocalPlayer;
		if (player == null)
		{
			return;
		}

		TutorialManager tutorial = SingletonBehaviour<TutorialManager>.Instance;
		if (tutorial != null)
		{
			if (tutorial.weaponModeTutorialActive && tutorial.OnWeaponTutorialSwipe != null)
			{
				tutorial.OnWeaponTutorialSwipe((int)swipeType);
			}
			if (!tutorial.MatchesSwipeTutorial(swipeType))
			{
				tutorial.RecieveBadTutorialSwipe(swipeType);
				return;
			}
		}

		player.RequestSwipeAttack(swipeType);
		NotifyEventDistributor(new GameplayEvent(GameplayEvent.Type.Swipe, (int)swipeType));
	}

	public void OnSwipeEnd(SwipeType swipeType)
	{
	}

	public void OnTapDetected(Vector2 screenPosition)
	{
		RequestTapAttack(screenPosition);
	}

	public void OnSingleTapDetected(Vector2 screenPosition)
	{
	}

	public void OnDoubleTapDetected(Vector2 screenPosition)
	{
	}

	public void OnHoldStarted(Vector2 screenPosition)
	{
		PlayerController player = PlayerController.LocalPlayer;
		if (player != null)
		{
			player.RequestWindup(GetTouchFacing(player, screenPosition));
		}
	}

	/// <summary>
	/// Releasing a hold releases the attack wound up for it.
	/// </summary>
	public void OnHoldEnded(Vector2 screenPosition)
	{
		RequestTapAttack(screenPosition);
	}

	private void OnCircleGesture()
	{
		PlayerController player = PlayerController.LocalPlayer;
		if (player != null)
		{
			player.RequestCircleAttack();
		}
	}

	private void RequestTapAttack(Vector2 screenPosition)
	{
		PlayerController player = PlayerController.LocalPlayer;
		if (player == null)
		{
			return;
		}

		Facing facing = GetTouchFacing(player, screenPosition);
		TutorialManager tutorial = SingletonBehaviour<TutorialManager>.Instance;
		if (tutorial != null)
		{
			if (tutorial.weaponModeTutorialActive && tutorial.OnWeaponTutorialTap != null)
			{
				tutorial.OnWeaponTutorialTap((int)facing);
			}
			if (!tutorial.MatchesTapTutorial(facing))
			{
				tutorial.RecieveBadTutorialTap(facing);
				return;
			}
		}

		player.RequestTapAttack(facing);
		NotifyEventDistributor(new GameplayEvent(GameplayEvent.Type.Tap, (int)facing));
	}

	/// <summary>
	/// Left when the touch is left of the player on screen, otherwise Right.
	/// </summary>
	private Facing GetTouchFacing(PlayerController player, Vector2 screenPosition)
	{
		float playerX = Screen.width * 0.5f;
		if (Camera.main != null)
		{
			playerX = Camera.main.WorldToScreenPoint(player.transform.position).x;
		}
		return screenPosition.x < playerX ? Facing.Left : Facing.Right;
	}

	private void BuildCombos()
	{
		CustomisationMgr customisation = CustomisationMgr.GetFromCustomisationCentral();
		if (customisation == null || inputCategory == null)
		{
			return;
		}

		m_Combos.Clear();
		foreach (CustomisationMgr.ComboDefinition definition in customisation.allComboDefinitions)
		{
			List<InputAttack> inputs = new List<InputAttack>();
			for (int i = 0; i < definition.attackTags.Length; i++)
			{
				Facing facing;
				if (definition.attackFacings == null || i >= definition.attackFacings.Length ||
					!Enum.TryParse(definition.attackFacings[i], true, out facing))
				{
					facing = Facing.Undecided;
				}
				inputs.Add(inputCategory.CreateInputAttack(definition.attackTags[i], facing));
			}

			Combo combo = new Combo(definition, inputs);
			combo.Start();
			m_Combos.Add(combo);
		}
		inited = true;
	}

	private void OnPlayerStrikeImpacted(CombatContact contact)
	{
		// Every strike that lands reports here; an attack counts once, at its first hit.
		CombatAttack attack = contact.Attack;
		if (attack == m_LastComboAttack)
		{
			return;
		}
		m_LastComboAttack = attack;

		CharacterFacing characterFacing = attack.Attacker.GetComponent<CharacterFacing>();
		Facing playerFacing = characterFacing != null ? characterFacing.CurrentFacing : Facing.Unknown;
		foreach (Combo combo in m_Combos)
		{
			if (combo.RecieveEvent(attack, playerFacing) == Combo.Phase.Complete)
			{
				OnComboComplete(combo);
				combo.Restart();
			}
		}
	}

	private void OnComboComplete(Combo combo)
	{
		foreach (HUDComboNotifier notifier in m_ComboNotifiers)
		{
			notifier.StartCoroutine(notifier.PushDisplayCombo(combo));
		}

		if (SingletonBehaviour<LevelManager>.Instance != null)
		{
			SingletonBehaviour<LevelManager>.Instance.OnPlayerPerformCombo(combo.Definition.id);
		}
		// A score reward adds as much as the notifiers show: AddScore applies the hit multiplier,
		// so the reward is divided by it first.
		if (combo.Definition.rewardType == "Score")
		{
			ScoreManager score = SingletonBehaviour<ScoreManager>.Instance;
			score.AddScore(combo.Definition.rewardAmount * CustomisationPlayer.GetPersistentInstance().GetComboScoreMultiplier() / score.CurrentMultiplier);
		}
		NotifyEventDistributor(new GameplayEvent(GameplayEvent.Type.Combo, combo));
	}

	private void RestartTimedOutCombos()
	{
		foreach (Combo combo in m_Combos)
		{
			if (combo.IsInProgress() && Time.realtimeSinceStartup - combo.timeStarted > ComboTimeout)
			{
				combo.Restart();
			}
		}
	}

	/// <summary>
	/// The detectors belong to the floor, which this manager outlives: it listens to them while the
	/// floor's player is there.
	/// </summary>
	private void OnPlayerSpawned(PlayerController player)
	{
		OnPlayerDestroyed(player);
		if (SingletonBehaviour<SwipeDetector>.Instance != null)
		{
			SwipeDetector.RegisterListener(this);
		}
		if (SingletonBehaviour<TapDetector>.Instance != null)
		{
			TapDetector.RegisterListener(this);
		}
		if (SingletonBehaviour<HoldDetector>.Instance != null)
		{
			HoldDetector.RegisterListener(this);
		}
		if (SingletonBehaviour<HyperGlyphCircleDetector>.Instance != null)
		{
			SingletonBehaviour<HyperGlyphCircleDetector>.Instance.OnCircleGesture += OnCircleGesture;
		}
		m_PlayerStrikeController = player.gameObject.GetOrCreateComponent<CombatStrikeController>();
		m_PlayerStrikeController.StrikeImpacted += OnPlayerStrikeImpacted;
	}

	private void OnPlayerDestroyed(PlayerController player)
	{
		SwipeDetector.UnRegisterListener(this);
		TapDetector.UnRegisterListener(this);
		HoldDetector.UnRegisterListener(this);
		if (SingletonBehaviour<HyperGlyphCircleDetector>.Instance != null)
		{
			SingletonBehaviour<HyperGlyphCircleDetector>.Instance.OnCircleGesture -= OnCircleGesture;
		}
		if (m_PlayerStrikeController != null)
		{
			m_PlayerStrikeController.StrikeImpacted -= OnPlayerStrikeImpacted;
		}
		m_PlayerStrikeController = null;
	}

	private void NotifyEventDistributor(GameplayEvent gameplayEvent)
	{
		if (SingletonBehaviour<EventDistributor>.Instance != null)
		{
			SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(gameplayEvent);
		}
	}

	private void Awake()
	{
		if (inputCategory == null)
		{
			inputCategory = Resources.Load("InputCategory", typeof(InputCategory)) as InputCategory;
		}
	}

	private void Start()
	{
		PlayerController.AddLocalPlayerListener(OnPlayerSpawned, OnPlayerDestroyed);
	}

	private void Update()
	{
		if (!inited)
		{
			BuildCombos();
		}
		RestartTimedOutCombos();
	}

	private void OnDestroy()
	{
		PlayerController.RemoveLocalPlayerListener(OnPlayerSpawned, OnPlayerDestroyed);
		OnPlayerDestroyed(null);
	}
}
