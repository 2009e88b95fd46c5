/*
 * Adds a GiftSendRequestSaverAmazon to the owner and sets its URL from savePostURL, resolved
 * through BuildPublisherSettings.GetAmazonUrl. The new component is returned through the
 * progress-saver interface.
 */
using UnityEngine;

public class GiftSendRequestSaverAmazonFactory : ProgressSaverFactoryInterface 
{
	public string savePostURL;

	public override ProgressSaverInterface ConstructProgressSaver(GameObject owner)
	{	
		GiftSendRequestSaverAmazon thing = owner.AddComponent<GiftSendRequestSaverAmazon>();
		
		thing.SetURL(BuildPublisherSettings.GetAmazonUrl(savePostURL));
		
		return thing;
	}
}
