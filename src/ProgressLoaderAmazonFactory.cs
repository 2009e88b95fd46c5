/*
 * Builds a progress loader. UseStubData picks between stub retrievers that return fixed data after
 * AmazonWebServerTimeout seconds and web retrievers that call the resolved URL and give up after
 * that many seconds.
 */
using UnityEngine;

public class ProgressLoaderAmazonFactory : ProgressLoaderFactoryInterface
{
	public bool   UseStubData;
	public string AmazonWebServerURL;
	public float  AmazonWebServerTimeout;

	public override ProgressLoaderInterface ConstructProgressLoader(GameObject owner)
	{
		PlayerProgressionRetrieverFactory factory = null;

		if (UseStubData)
		{
			factory = new ProgressionRetrieverStubFactory(AmazonWebServerTimeout);
		}
		else
		{
			string fullURL = BuildPublisherSettings.GetAmazonUrl(AmazonWebServerURL);
			factory = new ProgressionRetrieverFromWWWFactory(fullURL, AmazonWebServerTimeout);
		}

		ProgressLoaderAmazon thing = owner.AddComponent<ProgressLoaderAmazon>();
		thing.SetFactory(factory);

		return thing;
	}
}
