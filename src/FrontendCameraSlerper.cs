/*
 * Camera that, when its base class is not slerping, smoothly follows fingerPoint at cameraOffset
 * and turns toward it each frame. DoTransitionTo sets a new offset, a look destination, a duration
 * and a callback; it is ignored while a slerp or transition is running. Update advances the
 * transition clock t and fires the callback once when it reaches totalTime.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Frontend Camera Slerper")]
public class FrontendCameraSlerper : CameraSlerper
{
	public Transform fingerPoint;

	private bool bInTransition = false;
	
	private Vector3 camVelocity = Vector3.zero;
	private Vector3 camDestination = Vector3.zero;
	
	public FrontendMapCameraController cameraController = null;
	
	public float camHeight = 10;
	
	public float smoothFactorMovement = 0.5f;
	public float smoothFactorRotation = 6f;
	
	public Vector3 cameraOffset = new Vector3(10f, 10f, -5f);
	
	// Update is called once per frame
	void Update()
	{
		if(IsSlerping())
		{
			SlerpUpdate();
		}
		else
		{
			if(bInTransition)
			{
				t += Time.deltaTime;
				if(t >= totalTime)
				{
					t = totalTime;
					bInTransition = false;
					if(onFinish != null)
					{
						// The callback is cleared before it is called, so a callback that starts
						// another transition keeps its own new onFinish.
						OnFinishDelegate callback = onFinish;
						onFinish = null;
						callback();
					}
				}
			}
			
			Vector3 desiredPosition = cameraOffset + fingerPoint.position;
			transform.position = Vector3.SmoothDamp(transform.position, desiredPosition, ref camVelocity, smoothFactorMovement);
			
			Quaternion TargetLookAngle = Quaternion.LookRotation(fingerPoint.position - (cameraOffset + camDestination));
			// Turn speed is divided by totalTime, so the shorter the last transition, the faster
			// the camera turns.
			transform.rotation = Quaternion.Slerp(transform.rotation, TargetLookAngle, Time.deltaTime * smoothFactorRotation / totalTime);
		}
	}
	
	public void TriggerTransition(Vector3 newCameraOffset)
	{
		cameraOffset = newCameraOffset;
		
		bInTransition = true;
	}
	
	public void DoTransitionTo(Vector3 newCameraOffset, Vector3 newDestination, float timeToTransition, OnFinishDelegate whenDone)
	{
		if(bSlerping||bInTransition)
			return;
		
		bInTransition = true;
		
		cameraOffset = newCameraOffset;
		camDestination = newDestination;
		
		t = 0;
		totalTime = timeToTransition;
		
		onFinish = whenDone;
	}
}
