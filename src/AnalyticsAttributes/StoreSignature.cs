namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing the Store's Signature.
	/// </summary>
	public struct StoreSignature: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public StoreSignature(string value)
		{
			// Sent under "store_signature" exactly as it was given.
			Value = value;
		}

		/// <summary>
		/// This returns the Store's Signature.
		/// </summary>
		public string Value { get; private set; }

		/// <summary>
		/// This returns "store_signature".
		/// </summary>
		public string Id { get { return "store_signature"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value; } }
	}
}
