/// <summary>
/// Unavailable is first, so a gift slot with nothing loaded yet cannot be collected.
/// </summary>
public enum GiftClaimStatus
{
	Unavailable,
	Unclaimed,
	Claiming
}
