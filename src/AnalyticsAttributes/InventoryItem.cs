namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing inventory item.
	/// </summary>
	public struct InventoryItem: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public InventoryItem(string value)
		{
			// Sent under "inventory_item" exactly as it was given.
			Value = value;
		}

		/// <summary>
		/// This returns the name of the inventory item now owned.
		/// </summary>
		public string Value { get; private set; }

		/// <summary>
		/// This returns "inventory_item".
		/// </summary>
		public string Id { get { return "inventory_item"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value; } }
	}
}
