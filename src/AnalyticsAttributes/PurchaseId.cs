namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing a purchase_id.
	/// </summary>
	public struct PurchaseId: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public PurchaseId(int value)
		{
			// Stored as an int and sent under "purchase_id".
			Value = value;
		}

		/// <summary>
		/// This returns the Id of this purchase.
		/// </summary>
		public int Value { get; private set; }

		/// <summary>
		/// This returns "purchase_id".
		/// </summary>
		public string Id { get { return "purchase_id"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value.ToString(); } }
	}
}
