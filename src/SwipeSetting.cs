/// <summary>
/// Serializable angle range, from MinimumAngle to MaximumAngle, for one swipe type.
/// </summary>
[System.Serializable]
public class SwipeSetting
{
	public SwipeType SwipeType;
	public float MinimumAngle;
	public float MaximumAngle;
}
