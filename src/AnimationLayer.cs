/// <summary>
/// Values are explicit, so reordering members keeps their numbers unchanged.
/// </summary>
public enum AnimationLayer
{
	// Idle movements (for stance).
	IdleMovement = 0,
	
	// Default movements (controlled by the user).
	DefaultMovement = 1,
	
	// Combat movements.
	Combat = 2,
	
	// Non-default animations.
	CinematicMovement = 3,
	
	// Non-default camera.
	CinematicCamera = 4,
}
