/// <summary>
/// The game currency that an in-app purchase gives.
/// </summary>
public enum IAPCurrencyType
{
	Cash,
	Gold,
	Ticket
}
