/// <summary>
/// Waits while its FSM object lives: the FSM ends the flow by destroying its object. A missing FSM
/// completes at once.
/// </summary>
public class LevelFlowRunFSM : LevelFlow
{
	private PlayMakerFSM fsm;
	private bool running;

	public LevelFlowRunFSM(PlayMakerFSM fsm)
	{
		this.fsm = fsm;
	}

	public override void Start()
	{
		running = true;
		Update();
	}

	public override void Update()
	{
		if (running && fsm == null)
		{
			running = false;
			Complete();
		}
	}

	public override void Stop()
	{
		running = false;
	}
}
