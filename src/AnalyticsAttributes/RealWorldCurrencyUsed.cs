namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing the real world currency used in a purchase or received as a reward.
	/// </summary>
	public struct RealWorldCurrencyUsed: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public RealWorldCurrencyUsed(string value)
		{
			// Sent under "local_currency", the same key that LocalCurrency uses.
			Value = value;
		}

		/// <summary>
		/// This returns the real world currency symbol.
		/// </summary>
		public string Value { get; private set; }

		/// <summary>
		/// This returns "local_currency".
		/// </summary>
		public string Id { get { return "local_currency"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value; } }

		/// <summary>
		/// This provides the value associated with the current local currency.
		/// </summary>
		public static RealWorldCurrencyUsed LocalCurrency { get { return new RealWorldCurrencyUsed(LocaleManager.CurrentRegion.CurrencySymbol); } }
	}
}
