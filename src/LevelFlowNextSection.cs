using System;
using UnityEngine;

/// <summary>
/// Moves the player on to the next section of the floor. The next-section button is shown; once
/// it is tapped, the outro cinematic plays (the "back" one when the player faces left, against the
/// way forward), the level moves to the next section and the intro cinematic of that section
/// plays. A missing cinematic is skipped.
/// </summary>
public class LevelFlowNextSection : LevelFlow
{
	private ProgressToNextSection nextSectionButton;
	private GameObject outroCinematicBack;
	private GameObject outroCinematicForward;
	private GameObject introCinematic;
	private bool running;

	public LevelFlowNextSection(ProgressToNextSection nextSectionButton, GameObject outroCinematicBack, GameObject outroCinematicForward, GameObject introCinematic)
	{
		this.nextSectionButton = nextSectionButton;
		this.outroCinematicBack = outroCinematicBack;
		this.outroCinematicForward = outroCinematicForward;
		this.introCinematic = introCinematic;
	}

	public override void Start()
	{
		running = true;
		nextSectionButton.Clicked += OnNextSectionClicked;
		nextSectionButton.ActivateIcon();
	}

	public override void Stop()
	{
		running = false;
		nextSectionButton.Clicked -= OnNextSectionClicked;
	}

	protected bool IsRunning
	{
		get { return running; }
	}

	protected virtual PlayerController Player
	{
		get { return PlayerController.LocalPlayer; }
	}

	/// <summary>
	/// Runs when the button is tapped, before the outro.
	/// </summary>
	protected virtual void LeaveSection()
	{
	}

	/// <summary>
	/// Runs when the outro has finished; it must end with StartIntro.
	/// </summary>
	protected virtual void EnterNextSection()
	{
		SingletonBehaviour<LevelManager>.Instance.SetNextSection(false);
		StartIntro();
	}

	protected void StartIntro()
	{
		if (running)
		{
			PlayCinematic(introCinematic, OnIntroFinished);
		}
	}

	private void OnNextSectionClicked()
	{
		if (!running)
		{
			return;
		}

		nextSectionButton.Clicked -= OnNextSectionClicked;
		nextSectionButton.DeactivateIcon();

		LeaveSection();

		PlayerController player = Player;
		bool facingBack = player != null && player.GetComponent<CharacterFacing>().CurrentFacing == Facing.Left;
		PlayCinematic(facingBack ? outroCinematicBack : outroCinematicForward, OnOutroFinished);
	}

	private void OnOutroFinished()
	{
		if (running)
		{
			EnterNextSection();
		}
	}

	private void OnIntroFinished()
	{
		if (!running)
		{
			return;
		}

		running = false;
		Complete();
	}

	/// <summary>
	/// The cinematic is placed on the player, whose animations it plays in its own space.
	/// </summary>
	private void PlayCinematic(GameObject cinematicPrefab, Action finished)
	{
		if (cinematicPrefab == null)
		{
			finished();
			return;
		}

		PlayerController player = Player;
		Vector3 position = player != null ? player.transform.position : Vector3.zero;
		Quaternion rotation = player != null ? player.transform.rotation : Quaternion.identity;
		PlayCinematicShot.InstantiateCinematic(cinematicPrefab, position, rotation, finished);
	}
}
