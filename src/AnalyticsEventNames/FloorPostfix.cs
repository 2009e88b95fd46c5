/*
 * Builds a name suffix from district and tower numbers, zero-padding values below 10, so (3, 12)
 * gives "_D03_T12".
 */
namespace AnalyticsEventNames
{
	public struct FloorPostfix : IAnalyticsEventName
	{
		public FloorPostfix(int district, int tower)
		{
			District = district;
			Tower = tower;
		}

		public int District { get; private set; }
		public int Tower { get; private set; }
		public string TextValue { get { return (District < 10 ? "_D0" : "_D")+ District + (Tower < 10 ? "_T0" : "_T") + Tower; } }
	}
}
