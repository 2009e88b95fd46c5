namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing the game's free_play version.
	/// </summary>
	public struct ApplicationVersion: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public ApplicationVersion(string value)
		{
			// The text is stored as given and sent unchanged under "app_version".
			Value = value;
		}

		/// <summary>
		/// This returns the game's free_play version.
		/// </summary>
		public string Value { get; private set; }

		/// <summary>
		/// This returns "app_version".
		/// </summary>
		public string Id { get { return "app_version"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value; } }
	}
}
