/*
 * Adds a ProgressAuthenticatorAmazon to the owner and sets its base URL from
 * AmazonAuthenticatorUrl. If the resolved URL is null or empty, Authenticate sends nothing.
 */
using UnityEngine;

public class ProgressAuthenticatorAmazonFactory : ProgressAuthenticatorFactoryInterface
{
	public string AmazonAuthenticatorUrl;
	
	public override ProgressAuthenticatorInterface ConstructProgressAuthenticator(GameObject owner)
	{	
		ProgressAuthenticatorAmazon thing = owner.AddComponent<ProgressAuthenticatorAmazon>();
		thing.BaseAmazonUrl = BuildPublisherSettings.GetAmazonUrl(AmazonAuthenticatorUrl);

		return thing;
	}
}
