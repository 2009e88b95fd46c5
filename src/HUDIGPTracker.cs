using UnityEngine;

public class HUDIGPTracker : MonoBehaviour
{
	/// <summary>
	/// Static, so every tracker instance and HUDIGPCancel share the same in-purchase flag.
	/// </summary>
	public static bool isInIGP = false;
	// Use this for initialization
	void Start ()
	{
		IAPPurchaser.Instance.PurchaseRequestComplete+=CancelIGP;
	}

	void OnClick()
	{
		isInIGP = true;
	}

	/// <summary>
	/// Any finished purchase request clears the flag, whatever its result.
	/// </summary>
	void CancelIGP(string itemIndex, bool success, string extraInfo)
	{
		isInIGP = false;
	}

	public static void CancelIGP()
	{
		isInIGP = false;
	}

	void OnDestroy()
	{
		//SAFETY CHECK - for cases when the scene is being destroyed, so other singletons may also be destroyed already
		if(IAPPurchaser.Instance != null)
		{
			IAPPurchaser.Instance.PurchaseRequestComplete-=CancelIGP;
		}
	}
}
