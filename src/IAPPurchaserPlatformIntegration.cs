using System;

/// <summary>
/// A store's billing service as IAPPurchaser drives it.
/// </summary>
public interface IAPPurchaserPlatformIntegration : IDisposable
{
	/// <summary>
	/// Raised with the product id, whether the purchase went through, and a note on the outcome.
	/// </summary>
	event Action<string, bool, string> PurchaseRequestComplete;

	bool RequestProductListAndUpdateIaps();

	/// <summary>
	/// False when the store cannot take the request now.
	/// </summary>
	bool StartPurchaseRequest(IAPItem item);

	/// <summary>
	/// Called every frame.
	/// </summary>
	void Update();
}
