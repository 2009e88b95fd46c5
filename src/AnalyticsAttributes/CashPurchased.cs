namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing amount of cash purchased.
	/// </summary>
	public struct CashPurchased: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public CashPurchased(int value)
		{
			// Stored as an int and sent under "cash_purchased".
			Value = value;
		}

		/// <summary>
		/// This returns the amount of cash purchased.
		/// </summary>
		public int Value { get; private set; }

		/// <summary>
		/// This returns "cash_purchased".
		/// </summary>
		public string Id { get { return "cash_purchased"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value.ToString(); } }
	}
}
