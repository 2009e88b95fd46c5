/*
 * Records this button's GameObject as the tracker's last pressed button on every click, so a
 * FrontendBackContextSensitive that shares the tracker can replay it.
 */
using UnityEngine;

public class FrontendBackLocationSave : MonoBehaviour {

	public FrontendBackLocationTracker backLocationTracker;
		
	void OnClick()
	{
		if( backLocationTracker != null )
		{
			backLocationTracker.lastPressedButton = gameObject;
		}
	}
}
