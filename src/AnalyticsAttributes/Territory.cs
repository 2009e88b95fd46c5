namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing the player's territory.
	/// </summary>
	public struct Territory: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public Territory(string value)
		{
			// Sent under "territory" exactly as it was given.
			Value = value;
		}
		
		/// <summary>
		/// This returns the territory.
		/// </summary>
		public string Value { get; private set; }
		
		/// <summary>
		/// This returns "territory".
		/// </summary>
		public string Id { get { return "territory"; } }
		
		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value; } }
	}
}
