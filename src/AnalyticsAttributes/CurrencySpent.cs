namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing the amount of currency spent.
	/// </summary>
	public struct CurrencySpent: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public CurrencySpent(int value)
		{
			// Stored as an int and sent under "currency_spent".
			Value = value;
		}

		/// <summary>
		/// This returns the cost, in whatever currency type was used.
		/// </summary>
		public int Value { get; private set; }

		/// <summary>
		/// This returns "currency_spent".
		/// </summary>
		public string Id { get { return "currency_spent"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value.ToString(); } }
	}
}
