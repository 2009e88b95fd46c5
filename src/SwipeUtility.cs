/// <summary>
/// Reads a swipe as a side, an attack height and an attack direction. Straight up and down swipes
/// have no side.
/// </summary>
public static class SwipeUtility
{
	public static Facing GetSwipeFacing(SwipeType swipeType)
	{
		switch (swipeType)
		{
			case SwipeType.Right:
			case SwipeType.DownRight:
			case SwipeType.UpRight:
				return Facing.Right;
			case SwipeType.Left:
			case SwipeType.DownLeft:
			case SwipeType.UpLeft:
				return Facing.Left;
			default:
				return Facing.Undecided;
		}
	}

	public static AttackHeight MapSwipeTypeToAttackHeight(SwipeType swipeType)
	{
		switch (swipeType)
		{
			case SwipeType.Up:
			case SwipeType.UpRight:
			case SwipeType.UpLeft:
				return AttackHeight.High;
			case SwipeType.Down:
			case SwipeType.DownRight:
			case SwipeType.DownLeft:
				return AttackHeight.Low;
			default:
				return AttackHeight.Mid;
		}
	}

	/// <summary>
	/// Forward when the swipe goes to the side the character faces, Backward when it goes to the
	/// other side, InBetween for straight up and down.
	/// </summary>
	public static AttackDirection MapSwipeTypeToAttackDirection(SwipeType swipeType, Facing currentFacing)
	{
		Facing swipeFacing = GetSwipeFacing(swipeType);
		if (swipeFacing == Facing.Undecided)
		{
			return AttackDirection.InBetween;
		}
		return swipeFacing == currentFacing ? AttackDirection.Forward : AttackDirection.Backward;
	}
}
