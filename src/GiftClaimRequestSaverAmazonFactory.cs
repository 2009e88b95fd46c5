/*
 * ScriptableObject asset that adds a GiftClaimRequestSaverAmazon to the owner and sets its URL
 * from savePostURL, resolved through BuildPublisherSettings.GetAmazonUrl.
 */
using UnityEngine;

public class GiftClaimRequestSaverAmazonFactory : ScriptableObject
{
	public string savePostURL;
	
	public GiftClaimRequestSaverAmazon ConstructProgressSaver(GameObject owner)
	{	
		GiftClaimRequestSaverAmazon thing = owner.AddComponent<GiftClaimRequestSaverAmazon>();
		
		thing.SetURL(BuildPublisherSettings.GetAmazonUrl(savePostURL));

		return thing;
	}
}
