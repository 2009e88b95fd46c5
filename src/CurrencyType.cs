/// <summary>
/// What a slot machine win or a value pack is paid or priced in. Cash is first, so the default
/// value zero is Cash.
/// </summary>
public enum CurrencyType
{
	Cash,
	Gold,
	Real
}
