/// <summary>
/// The eight swipe directions. TutorialStage.TutorialSwipeType lists them in the same order and is
/// cast from this type.
/// </summary>
public enum SwipeType
{
	Right,
	DownRight,
	Down,
	DownLeft,
	Left,
	UpLeft,
	Up,
	UpRight,
}
