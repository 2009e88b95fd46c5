/*
 * Does all its work on entry: OnStart cancels any close-in and starts a back-off, and each other
 * hook leaves the enemy as it is.
 */
using System;

/// <summary>
/// Backs the enemy off into the formation and keeps it there; it never attacks.
/// </summary>
public class AIBehaviour_ToFormation : AIBehaviour
{
	private MovementController movementControl;

	public AIBehaviour_ToFormation(MovementController inMovementControl)
	{
		movementControl = inMovementControl;
	}

	public override void Start() {}

	public override void OnStart()
	{
		movementControl.StopMoveCloseForAttack();
		// Passed no callback, so nothing runs when the back-off ends.
		movementControl.StartBackOff(null);
	}

	public override void Update(float deltaTime, EnemyState state) {}
	public override void LateUpdate(float deltaTime, EnemyState state) {}
	public override void OnExit() {}
	public override void StartAttacking() {}
	public override void StopTryingToAttack() {}
	public override void Impacted() {}
	public override void OnEnemyDestroyed() {}

	public override bool CanAttack()
	{
		return false;
	}

	/// <summary>
	/// The callback is dropped, so this behaviour never reports itself finished.
	/// </summary>
	public override void SetFinishedBehaviour(Action OnFinishedBehaviour) {}
}
