/// <summary>
/// Direction of an attack: Forward, Backward, InBetween, or Unknown.
/// </summary>
public enum AttackDirection
{
	Forward,
	Backward,
	InBetween,
	Unknown,
}
