namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing which currency type was received as a reward.
	/// </summary>
	public struct CurrencyTypeReceived: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public CurrencyTypeReceived(IAPCurrencyType value)
		{
			// Sent under "currency_type_received".
			Value = value;
		}

		/// <summary>
		/// This returns the currency type received.
		/// </summary>
		public IAPCurrencyType Value { get; private set; }

		/// <summary>
		/// This returns "currency_type_received".
		/// </summary>
		public string Id { get { return "currency_type_received"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value.ToString(); } }
	}
}
