namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing the Unity or Payment Provider Id of a Gold store purchase event.
	/// </summary>
	public struct GoldPurchasedID: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public GoldPurchasedID(string value)
		{
			// Sent under "gold_purchased_id" exactly as it was given.
			Value = value;
		}

		/// <summary>
		/// This returns the Id of the Gold purchase event.
		/// </summary>
		public string Value { get; private set; }

		/// <summary>
		/// This returns "gold_purchased_id".
		/// </summary>
		public string Id { get { return "gold_purchased_id"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value; } }
	}
}
