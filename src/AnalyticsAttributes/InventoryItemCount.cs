namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing inventory item count.
	/// </summary>
	public struct InventoryItemCount: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public InventoryItemCount(int value)
		{
			// Stored as an int and sent under "inventory_item_count".
			Value = value;
		}

		/// <summary>
		/// This returns the count of the item in inventory.
		/// </summary>
		public int Value { get; private set; }

		/// <summary>
		/// This returns "inventory_item_count".
		/// </summary>
		public string Id { get { return "inventory_item_count"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value.ToString(); } }
	}
}
