/// <summary>
/// The side a character faces or an attack goes to. The first four values are mirrored in order by
/// TutorialStage.TutorialTapFacing, which casts from this type. Away is used by combo inputs.
/// </summary>
public enum Facing
{
	Right,
	Left,
	Undecided,
	Unknown,
	Away,
}
