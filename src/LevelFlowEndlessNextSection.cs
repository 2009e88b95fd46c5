using UnityEngine;

/// <summary>
/// The endless version of the next-section step. Tapping the button also counts the wave with the
/// scenery, which may start loading new scenery; after the outro, delay seconds give that scenery
/// time to arrive before it is laid out and the intro plays.
/// </summary>
public class LevelFlowEndlessNextSection : LevelFlowNextSection
{
	public float delay;

	private PlayerController playerController;
	private EndlessBootstrapper bootstrapper;
	private float elapsed;
	private bool waiting;

	public LevelFlowEndlessNextSection(ProgressToNextSection nextSectionButton, GameObject outroCinematicBack, GameObject outroCinematicForward, GameObject introCinematic, PlayerController playerController)
		: base(nextSectionButton, outroCinematicBack, outroCinematicForward, introCinematic)
	{
		this.playerController = playerController;
	}

	public override void Start()
	{
		bootstrapper = Object.FindObjectOfType(typeof(EndlessBootstrapper)) as EndlessBootstrapper;
		waiting = false;
		base.Start();
	}

	public override void Update()
	{
		if (!waiting || !IsRunning)
		{
			return;
		}

		elapsed += Time.deltaTime;
		if (elapsed >= delay)
		{
			waiting = false;

			bootstrapper.RegenerateScenery();

			StartIntro();
		}
	}

	protected override PlayerController Player
	{
		get { return playerController; }
	}

	protected override void LeaveSection()
	{
		bootstrapper.RequestRegenerateScenery();
	}

	protected override void EnterNextSection()
	{
		elapsed = 0.0f;
		waiting = true;
	}
}
