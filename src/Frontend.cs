/// <summary>
/// Currencies a shop's buy button can be told to charge in.
/// </summary>
public static class Frontend
{
	public enum PaymentMethod
	{
		Coins,
		Gold,
		Stars,
	}
}
