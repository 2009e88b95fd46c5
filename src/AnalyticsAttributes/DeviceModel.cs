namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing the players device model.
	/// </summary>
	public struct DeviceModel: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public DeviceModel(string value)
		{
			// Sent under "device_model" exactly as it was given.
			Value = value;
		}
		
		/// <summary>
		/// This returns the device model.
		/// </summary>
		public string Value { get; private set; }
		
		/// <summary>
		/// This returns "device_model".
		/// </summary>
		public string Id { get { return "device_model"; } }
		
		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value; } }
	}
}
