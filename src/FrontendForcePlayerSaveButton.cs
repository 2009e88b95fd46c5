/*
 * Forces the persistent player customisation data to save on click, or does nothing when there is
 * none.
 */
using UnityEngine;

public class FrontendForcePlayerSaveButton : MonoBehaviour
{
	void OnClick()
	{
		CustomisationPlayer			playerData		= CustomisationPlayer.GetPersistentInstance();
		
		if( playerData == null )
			return;
		
		playerData.ForceSave();
	}
}
