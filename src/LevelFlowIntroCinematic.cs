/// <summary>
/// Plays the floor's intro cinematic by enabling its shot, and completes when the shot finishes.
/// </summary>
public class LevelFlowIntroCinematic : LevelFlow
{
	private PlayCinematicShot cinematic;
	private bool running;

	public LevelFlowIntroCinematic(PlayCinematicShot cinematic)
	{
		this.cinematic = cinematic;
	}

	public override void Start()
	{
		running = true;
		cinematic.enabled = true;
	}

	public override void Stop()
	{
		running = false;
	}

	public void OnCinematicComplete()
	{
		if (!running)
		{
			return;
		}

		running = false;
		cinematic.Finished -= OnCinematicComplete;
		Complete();
	}
}
