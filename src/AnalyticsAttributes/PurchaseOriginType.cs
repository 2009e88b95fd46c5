namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing where a purchase was started from.
	/// </summary>
	public struct PurchaseOriginType: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public PurchaseOriginType(OriginType value)
		{
			// Sent under "purchase_origin_type".
			Value = value;
		}

		/// <summary>
		/// This defines where a purchase can be started from.
		/// </summary>
		public enum OriginType
		{
			/// <summary>
			/// The member names are sent as text, so renaming Shop, IGM or PerkScreen changes what
			/// is reported.
			/// </summary>
			Shop,
			IGM,
			PerkScreen
		}

		/// <summary>
		/// The value of this attribute.
		/// </summary>
		public OriginType Value { get; private set; }

		/// <summary>
		/// This returns "purchase_origin_type"
		/// </summary>
		public string Id { get { return "purchase_origin_type"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value.ToString(); } }
	}
}
