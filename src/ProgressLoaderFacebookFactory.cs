/*
 * Adds a ProgressLoaderFacebook component to the given owner and passes this factory to the
 * loader's Init.
 */
using UnityEngine;

public class ProgressLoaderFacebookFactory : ProgressLoaderFactoryInterface
{
	public override ProgressLoaderInterface ConstructProgressLoader(GameObject owner)
	{
		ProgressLoaderFacebook progressLoaderFacebook = owner.AddComponent<ProgressLoaderFacebook>();
		progressLoaderFacebook.Init(this);
		return progressLoaderFacebook;
	}
}
