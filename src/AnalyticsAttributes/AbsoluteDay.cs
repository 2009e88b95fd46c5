namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing the day of the game.
	/// </summary>
	public struct AbsoluteDay: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public AbsoluteDay(int value)
		{
			// Stored as an int and sent in decimal form under "absolute_day".
			Value = value;
		}
		
		/// <summary>
		/// This returns the day of game.
		/// </summary>
		public int Value { get; private set; }
		
		/// <summary>
		/// This returns "absolute_day".
		/// </summary>
		public string Id { get { return "absolute_day"; } }
		
		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value.ToString(); } }
	}
}
