/// <summary>
/// Height band of an attack: low, mid or high, or Unknown.
/// </summary>
public enum AttackHeight
{
	Low,
	Mid,
	High,
	Unknown,
}
