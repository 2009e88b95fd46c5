/*
 * Back button that replays a click on the button FrontendBackLocationTracker last recorded, by
 * broadcasting OnClick to that object and its children. With a clickDelay of zero the replay
 * happens inside OnClick. Otherwise it waits until more than clickDelay seconds of frame time
 * pass, or happens at once if this is disabled first.
 */
using UnityEngine;

public class FrontendBackContextSensitive : MonoBehaviour {

	public FrontendBackLocationTracker backLocationTracker; 	
	public float clickDelay = 0.0f;
	
	bool bBackActivated = false;
	float activationTimer = 0.0f;
	void OnClick()
	{
		// Clicks while a replay is pending are ignored, as are clicks when no tracker is assigned.
		if( (bBackActivated == false) && (backLocationTracker != null) )
		{
			if( clickDelay > 0.0f )
			{
				activationTimer = 0.0f;
				bBackActivated = true;
			}
			else if( backLocationTracker.lastPressedButton != null ) 
			{
				backLocationTracker.lastPressedButton.BroadcastMessage( "OnClick" );
			}
		}
	}
	
	void Update()
	{
		if( bBackActivated )
		{
			activationTimer += Time.deltaTime;
			// Strictly greater than. With clickDelay 0.5 and 0.2-second frames, totals of 0.2 and
			// 0.4 wait and 0.6 fires on the third frame.
			if ( activationTimer > clickDelay )
			{
				activationTimer = 0.0f;
				bBackActivated = false;
				if(backLocationTracker.lastPressedButton != null) 
				{
					backLocationTracker.lastPressedButton.BroadcastMessage( "OnClick" );
				}
			}
		}
	}

	private void OnDisable()
	{
		if( bBackActivated )
		{
			activationTimer = 0.0f;
			bBackActivated = false;
			if(backLocationTracker.lastPressedButton != null) 
			{
				backLocationTracker.lastPressedButton.BroadcastMessage( "OnClick" );
			}
		}
	}
}
