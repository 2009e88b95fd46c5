using UnityEngine;

/// <summary>
/// Adds its tutorial check to the AI coordinator's monitor and completes at once; the check then
/// watches the waves that follow.
/// </summary>
public class LevelFlowTutorialCheck : LevelFlow
{
	private ScriptableObject eventChecker;

	public LevelFlowTutorialCheck(ScriptableObject eventChecker)
	{
		this.eventChecker = eventChecker;
	}

	public override void Start()
	{
		SingletonBehaviour<AICoordinator>.Instance.AddTutorialEvent(eventChecker);
		Complete();
	}
}
