using UnityEngine;

/// <summary>
/// Game object that you add as a child of the characters to do the cinematic.
/// It has functions to switch back to the camera and to the game.
/// </summary>
[AddComponentMenu("Cinematic/Cinematic Camera")]
public class CinematicCamera : MonoBehaviour
{
	//quality levels that exclude the lens flare layer
	public QualityLevel[] qualitiesToExcludeFlareLayer;
	
	
	/// <summary>
	/// Blend duration in seconds; replaced by the value passed to BlendAndSwitchToGame.
	/// </summary>
	private float totalTime = 1.0f;
	private bool blendingToGameCamera;
	private Vector3 initialPosition;
	private Quaternion initialQuaternion;
	private float currentTime;
	private Transform gameCamera;
	private Component flareLayer;
	
	
	private void Awake()
	{
		blendingToGameCamera = false;
	}
	
	public void SwitchToCinematicCamera()
	{
		GameObject mainCameraGO = GameObject.FindGameObjectWithTag("MainCamera");
		
		if (mainCameraGO == null)
		{
			return;
		}
		
		
		// Kept so LateUpdate can blend toward it and SwitchToGameCamera can re-enable it.
		gameCamera = mainCameraGO.transform; //save for switching back later
		
		
		//duplicate camera settings
		Camera cinematicCamera = gameObject.GetOrCreateComponent<Camera>();
		if (cinematicCamera != null)
		{
			cinematicCamera.CopyFrom(gameCamera.camera);
			// One higher depth draws this camera over the game camera while both exist.
			++cinematicCamera.depth;
		}
		
		gameCamera.camera.enabled = false;
		
		
		//enable flare for cinematics
		flareLayer = gameObject.GetComponent("FlareLayer");
		// The flare layer is added only outside the listed quality levels, and removed when one of
		// them matches.
		if (!NTExtensions.MatchQualityLevel(qualitiesToExcludeFlareLayer))
		{
			if (flareLayer == null)
			{
				flareLayer = gameObject.AddComponent("FlareLayer");
			}
		}
		else if (flareLayer != null)
		{
			Destroy(flareLayer);
		}
	}
	
	public void BlendAndSwitchToGame(float blendTime)
	{
		DoSlerpTo(gameCamera, blendTime);
	}
	
	private void SwitchToGameCamera()
	{
		gameCamera.camera.enabled = true;
		
		if (flareLayer != null)
		{
			DestroyImmediate(flareLayer);
			// Cleared so a later switch back never destroys the same reference again.
			flareLayer = null; //protect this asset
		}
		
		//turn off this anim camera
		Destroy(camera);
	}
	
	
	private void DoSlerpTo(Transform targetTransform, float timeToSlerp)
	{
		// A second blend request while one is running is ignored, so the first start pose and
		// duration stay.
		if (blendingToGameCamera)
		{
			return;
		}
		
		blendingToGameCamera = true;
		
		initialPosition = transform.position;
		initialQuaternion = transform.rotation;
		
		currentTime = 0.0f;
		
		totalTime = timeToSlerp;
	}
	
	private void LateUpdate()
	{
		if (!blendingToGameCamera)
		{
			return;
		}
		
		currentTime += Time.deltaTime;
		
		// Clamping keeps the last lerp factor at exactly 1, so the final pose matches the game
		// camera.
		if (currentTime >= totalTime)
		{
			currentTime = totalTime;
			
			blendingToGameCamera = false;
			
			SwitchToGameCamera();
		}
		
		// A zero blend time snaps to the game camera instead of dividing by zero.
		if (totalTime < float.Epsilon)
		{
			transform.position = gameCamera.transform.position;
			transform.rotation = gameCamera.transform.rotation;
		}
		else
		{
			// Factor is elapsed over total, e.g. 0.5 s into a 2 s blend gives 0.25.
			transform.position = Vector3.Slerp(initialPosition, gameCamera.transform.position, currentTime / totalTime);
			transform.rotation = Quaternion.Slerp(initialQuaternion, gameCamera.transform.rotation, currentTime / totalTime);
		}
	}
}
