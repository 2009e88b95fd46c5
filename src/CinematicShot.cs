using System;
using UnityEngine;

/// <summary>
/// Cinematic data.
/// This is used by PlayCinematicShot for configuring a single animation in a track.
/// </summary>
[Serializable]
public class CinematicShot
{
	public float startTime;
	public AnimationClip anim;
	/// <summary>
	/// Whether the animation blends in from the previous one, on the given layer over blendTime
	/// seconds.
	/// </summary>
	public bool continueFromPreviousShot = true;
    public AnimationLayer animLayer = AnimationLayer.CinematicMovement;
    /// <summary>
    /// Crossfade time in seconds passed to PlayAnimation.
    /// </summary>
    public float blendTime = 0.06f;
}

/// <summary>
/// Animation data for camera
/// </summary>
[Serializable]
public class CameraDataBase
{	
	/// <summary>
	/// The base type is always disabled and has zero lifetime, so it never extends a cinematic.
	/// </summary>
	public virtual bool Enabled { get { return false; }}
	public virtual float LifeTime { get { return 0; }}

	public virtual System.Collections.IEnumerator Trigger(GameObject obj) { yield break; }
}

/// <summary>
/// Game camera switching
/// </summary>
[Serializable]
public class GameCameraData : CameraDataBase
{
	public bool switchToGameCamera;
	public float switchToGameCameraStartTime;
	public float switchToGameCameraBlendTime = 1.0f;
	
	public override bool Enabled { get { return switchToGameCamera; }}
	/// <summary>
	/// The cinematic must last until the blend ends, e.g. start 2 plus blend 1 gives 3 seconds.
	/// </summary>
	public override float LifeTime { get { return switchToGameCameraStartTime + switchToGameCameraBlendTime; }}

	public override System.Collections.IEnumerator Trigger(GameObject obj)
	{
		yield return new WaitForSeconds(switchToGameCameraStartTime);

		// Wait for outro panel to finish
		IPanelContainer container = HUDServiceLocator.GetStarPanelContainer();
		// Polls every frame, so the blend starts only after the outro panel closes, and may run
		// past LifeTime.
		while (container.IsOutroPanelActive())
		{
			yield return new WaitForEndOfFrame();
		}
		
		//turn on cinematic camera child of this game object
		CinematicCamera cinCam = obj.GetComponentInChildren<CinematicCamera>();
		// No cinematic camera under the object means no switch at all.
		if (cinCam == null)
		{
			yield break;
		}

		cinCam.BlendAndSwitchToGame(switchToGameCameraBlendTime);
	}
}

/// <summary>
/// Switch to cinematic camera
/// </summary>
[Serializable]
public class CinematicCameraData : CameraDataBase
{	
	public bool switchToCinematicCamera;
	public float switchToCinematicCameraStartTime = 0;
	
	public override bool Enabled { get { return switchToCinematicCamera; }}
	
	public override System.Collections.IEnumerator Trigger(GameObject obj)
	{
		// A zero delay switches on the first coroutine step with no extra frame wait.
		if (switchToCinematicCameraStartTime > 0)
		{
			yield return new WaitForSeconds(switchToCinematicCameraStartTime);
		}
		
		//copy camera settings and switch
		CinematicCamera cam = obj.GetComponentInChildren<CinematicCamera>();
		if (cam == null)
		{
			yield break;
		}

		cam.SwitchToCinematicCamera();
	}
}
