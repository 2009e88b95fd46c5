/*
 * Adds a WeeklyProgressSaverAmazon to the given owner and sets its URL from savePostURL passed
 * through BuildPublisherSettings.GetAmazonUrl.
 */
using UnityEngine;

public class ProgressSaverWeeklyAmazonFactory : ProgressSaverFactoryInterface
{
	public string savePostURL;

	public override ProgressSaverInterface ConstructProgressSaver(GameObject owner)
	{
		WeeklyProgressSaverAmazon weeklyProgressSaverAmazon = owner.AddComponent<WeeklyProgressSaverAmazon>();
		weeklyProgressSaverAmazon.SetURL(BuildPublisherSettings.GetAmazonUrl(this.savePostURL));
		return weeklyProgressSaverAmazon;
	}
}
