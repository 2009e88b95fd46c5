namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing the Unity or Payment Provider's IAP event ID.
	/// </summary>
	public struct IAPPurchaseID: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public IAPPurchaseID(int value)
		{
			// Stored as an int and sent under "iap_purchase_id".
			Value = value;
		}

		/// <summary>
		/// The IAP purchase ID that is sent for analytics.
		/// </summary>
		public int Value { get; private set; }

		/// <summary>
		/// This returns "iap_purchase_id".
		/// </summary>
		public string Id { get { return "iap_purchase_id"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value.ToString(); } }
	}
}
