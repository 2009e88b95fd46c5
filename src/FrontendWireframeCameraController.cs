/*
 * Places the wireframe tower camera. SetupCamera records the start height and a floor range, and
 * SetCameraHeight moves the camera only between those floors. When originateAt3DCamera is set, the
 * camera starts at the 3D map camera's pose when enabled and hands its pose back when zooming out.
 * ShowPanel switches the friend-progress panel and its background loading, then updates both
 * scroll buttons.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Wireframe Camera Conroller")]
public class FrontendWireframeCameraController : MonoBehaviour 
{
	public FrontendMapCameraController cameraCtrl_3D;
	public bool originateAt3DCamera = false;
	public FrontendWireframeTower tower;
	public UIPanel wireframeTowerInfo;
	public UIPanel endlessTowerInfo;
	public UIPanel friendProgressTowerInfo;
	public FriendProgressTowerPopulator FriendProgressTowerPopulator;

	public Color floorUnlockedColour = new Color( 0.0f, 0.0f, 1.0f );
	public Color floorLockedColour = new Color( 1.0f, 0.0f, 0.0f );
	
	/// <summary>
	/// The camera's Y at SetupCamera; each later height is an offset from it.
	/// </summary>
	float initialY = 0.0f;
	float currentY = 0.0f;

	/// <summary>
	/// Heights where vertical movement starts and stops, set by SetupCamera from floor numbers.
	/// </summary>
	float startMoveHeight = 0.0f;
	float stopMoveHeight = 20.0f;

	public FrontendWireframeTowerScroll scrollUpButton = null;
	public FrontendWireframeTowerScroll scrollDownButton = null;
	public GameObject fightButton;

	void OnEnable()
	{
		// The 3D camera's pose is copied only when a 3D controller is assigned and the flag is
		// set.
		if( cameraCtrl_3D != null  && originateAt3DCamera )
		{
			// Set the start position to the current position of the 3D camera.
			transform.position = cameraCtrl_3D.transform.position;
			transform.rotation = cameraCtrl_3D.transform.rotation;
		}
	}

	public void OnZoomOutBegin()
	{
		// Set the 3D camera to our current position.
		if( originateAt3DCamera )
		{
			// Copies the pose back, so the 3D camera begins its zoom-out from where this camera
			// is.
			cameraCtrl_3D.transform.position = transform.position;
			cameraCtrl_3D.transform.rotation = transform.rotation;
		}
	}

	public void SetupCamera( FrontendWireframeTower inTower, float startMoveFloorNum, int stopMoveFloorNum, float floorHeight )
	{
		tower = inTower;

		// Calling SetupCamera again takes the camera's current Y as the new base.
		initialY = transform.position.y;
		currentY = initialY;

		// Example: floorHeight 3, start floor 2 and stop floor 10 give heights 6 and 30.
		startMoveHeight = startMoveFloorNum * floorHeight;
		stopMoveHeight = stopMoveFloorNum * floorHeight;
		// Both scroll buttons must be assigned, as they are used without a null check.
		scrollUpButton.SetupControl( this );
		scrollDownButton.SetupControl( this );
	}

	public void ShowPanel( bool bEnable, UIPanel overridePanel )
	{
		if( friendProgressTowerInfo != null && FriendTrackerProxy.UseFriendProgressList() )
		{
			// The panel is shown or hidden only outside the Endless level, but background loading
			// follows bEnable either way.
			if( cameraCtrl_3D.GetCurrentLevel() != FrontendMapCameraController.Level.Endless )
			    NGUITools.SetActive( friendProgressTowerInfo.gameObject, bEnable );
			if( bEnable)
			{
				FriendTrackerProxy.Instance.StartBackgroundLoading();
			}
			else
			{
				FriendTrackerProxy.Instance.StopBackgroundLoading();
			}
		}
		// Scroll buttons update their visibility whether or not the friend branch ran.
		scrollUpButton.SetVisibility();		
		scrollDownButton.SetVisibility();		
	}

	public void SetCameraAtDirectFloor( int floorNum, float floorHeight )
	{
		SetCameraHeight( floorNum * floorHeight );
	}
	
	/// <summary>
	/// Limits the movement to the start–stop range. With start 6 and stop 30: height 4 gives 0,
	/// height 18 gives 12, height 45 gives 24. The result is added to initialY.
	/// </summary>
	void SetCameraHeight( float height )
	{
		Vector3 newPos = transform.position;

		float moveAmount = 0.0f;

		if( height < startMoveHeight )
		{
			moveAmount = 0.0f;
		}
		else if( height > stopMoveHeight )
		{
			moveAmount = stopMoveHeight - startMoveHeight;
		}
		else
		{
			moveAmount = height - startMoveHeight;
		}

		newPos.y = initialY + moveAmount;
		transform.position = newPos;
	}
}
