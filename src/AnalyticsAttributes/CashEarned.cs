namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing amount of cash earned.
	/// </summary>
	public struct CashEarned: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public CashEarned(int value)
		{
			// Stored as an int and sent under "cash_earned".
			Value = value;
		}

		/// <summary>
		/// This returns the amount of cash earned.
		/// </summary>
		public int Value { get; private set; }

		/// <summary>
		/// This returns "cash_earned".
		/// </summary>
		public string Id { get { return "cash_earned"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value.ToString(); } }
	}
}
