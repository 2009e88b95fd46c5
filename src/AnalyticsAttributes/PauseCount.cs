namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents the number of times the player paused a level.
	/// </summary>
	public struct PauseCount: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public PauseCount(int value)
		{
			// Stored as an int and sent under "pause_count".
			Value = value;
		}

		/// <summary>
		/// This returns the number the player paused level.
		/// </summary>
		public int Value { get; private set; }

		/// <summary>
		/// This returns "pause_count".
		/// </summary>
		public string Id { get { return "pause_count"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value.ToString(); } }
	}
}
