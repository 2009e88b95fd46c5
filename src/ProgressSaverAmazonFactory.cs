/*
 * Adds a ProgressSaverAmazon to the given owner and sets its URL to savePostURL after passing it
 * through BuildPublisherSettings.GetAmazonUrl.
 */
using UnityEngine;

public class ProgressSaverAmazonFactory : ProgressSaverFactoryInterface
{
	public string savePostURL;

	public override ProgressSaverInterface ConstructProgressSaver(GameObject owner)
	{
		ProgressSaverAmazon progressSaverAmazon = owner.AddComponent<ProgressSaverAmazon>();
		progressSaverAmazon.SetURL(BuildPublisherSettings.GetAmazonUrl(this.savePostURL));
		return progressSaverAmazon;
	}
}
