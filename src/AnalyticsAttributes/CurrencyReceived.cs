namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing the amount of currency received.
	/// </summary>
	public struct CurrencyReceived: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public CurrencyReceived(int value)
		{
			// Stored as an int and sent under "currency_received".
			Value = value;
		}

		/// <summary>
		/// This returns the amount received, in whatever currency type was received.
		/// </summary>
		public int Value { get; private set; }

		/// <summary>
		/// This returns "currency_received".
		/// </summary>
		public string Id { get { return "currency_received"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value.ToString(); } }
	}
}
