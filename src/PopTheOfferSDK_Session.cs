/*
 * Closes both the terms session and the offers session when the application quits.
 */
using UnityEngine;

using P31.ThirdPartyServices;

public class PopTheOfferSDK_Session : MonoBehaviour {
	
	private void OnApplicationQuit()
	{
		PopTheOfferTerms.closeTermsSession();
		PopTheOfferSDK.closeOffersSession();
	}
}
