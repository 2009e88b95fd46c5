namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing the currency used in a purchase.
	/// </summary>
	public struct CurrencyUsed: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public CurrencyUsed(CurrencyType value)
		{
			// This CurrencyType is the nested enum, not the global type that AbTestContainer
			// parses into.
			Value = value;
		}

		/// <summary>
		/// This defines the currencies that can be used.
		/// </summary>
		public enum CurrencyType
		{
			/// <summary>
			/// The names "Gold" and "Cash" are sent as text, so renaming a member changes the
			/// reported value.
			/// </summary>
			Gold,
			Cash,
		}

		/// <summary>
		/// This returns the currency used.
		/// </summary>
		public CurrencyType Value { get; private set; }

		/// <summary>
		/// This returns "currency_type_used".
		/// </summary>
		public string Id { get { return "currency_type_used"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value.ToString(); } }
	}
}
