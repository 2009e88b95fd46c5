/// <summary>
/// Four stages of a tap gesture, from Inactive through SecondTap.
/// </summary>
public enum TapState
{
	Inactive,
	FirstTap,
	BetweenTaps,
	SecondTap,
}
