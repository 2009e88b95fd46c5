namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing the Unity or Payment Provider Id of a cash store purchase event.
	/// </summary>
	public struct CashPurchasedID: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public CashPurchasedID(string value)
		{
			// Sent under "cash_purchased_id" exactly as it was given.
			Value = value;
		}

		/// <summary>
		/// This returns the Id of the cash purchase event.
		/// </summary>
		public string Value { get; private set; }

		/// <summary>
		/// This returns "cash_purchased_id".
		/// </summary>
		public string Id { get { return "cash_purchased_id"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value; } }
	}
}
