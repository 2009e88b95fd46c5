/*
 * Adds a ProgressSaverFacebook component to the given owner and passes this factory to Init, where
 * the saver stores it.
 */
using UnityEngine;

public class ProgressSaverFacebookFactory : ProgressSaverFactoryInterface
{
	public override ProgressSaverInterface ConstructProgressSaver(GameObject owner)
	{
		ProgressSaverFacebook progressSaverFacebook = owner.AddComponent<ProgressSaverFacebook>();
		progressSaverFacebook.Init(this);
		return progressSaverFacebook;
	}
}
