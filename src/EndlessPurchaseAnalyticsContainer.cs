/// <summary>
/// Counts the perk purchases of one endless session. VendingMachineManager starts the session, the
/// perk buttons count purchases, and the session ends when the endless report is requested, after
/// the report has read its count.
/// </summary>
public class EndlessPurchaseAnalyticsContainer
{
	private static EndlessPurchaseAnalyticsContainer instance;

	public static EndlessPurchaseAnalyticsContainer Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new EndlessPurchaseAnalyticsContainer();
			}
			return instance;
		}
	}

	public int NumberOfPurchasesThisSession { get; private set; }

	public void Init()
	{
		NumberOfPurchasesThisSession = 0;
	}

	public void AddOpenEvent()
	{
	}

	public void OnPurchaseEvent()
	{
		NumberOfPurchasesThisSession++;
	}

	public void OnCloseEvent()
	{
	}

	public void Submit()
	{
		Init();
	}
}
