using UnityEngine;

// Given a target position/rotation, moves and rotates the current transform to the target
// Slerp(x,n/2 *x) gives x
[AddComponentMenu("Camera/Camera Slerper")]
public class CameraSlerper : MonoBehaviour {
	
	public delegate void OnFinishDelegate();
	
	// Animation states:
	// 1. nothing is currently playing -> allow for any animation to play
	// 2. Animation is playing -> do not start another animation until it is done
	protected bool bSlerping;
	
	// these are start and end points
	protected Vector3   v1;
	protected Vector3   v2;
	protected Quaternion q1;
	protected Quaternion q2;
	
	// this is the time passed since
	// the current slerp was started
	protected float t;
	
	// how much time to spend on slerping,
	// default to 1 second
	protected float totalTime = 1.0f;
	
    protected OnFinishDelegate onFinish;

	void Awake()
	{
		bSlerping = false;
	}
	
	/// <summary>
	/// Lets callers check whether a move is running, since new requests are ignored until it
	/// finishes.
	/// </summary>
	public bool IsSlerping() {
		return bSlerping;
	}
	
	public void DoSlerpTo(Vector3 targetPosition, Quaternion targetRotation, float timeToSlerp, OnFinishDelegate whenDone) {
		// A request made during a running move is dropped, including its callback.
		if(bSlerping) return;
		
		bSlerping = true;
		
		v1 = transform.position;
		q1 = transform.rotation;
		
		v2 = targetPosition;
		q2 = targetRotation;
		
		t = 0.0f;
		totalTime = timeToSlerp;
		
        onFinish = whenDone;
	}
	
	public void DoSlerpTo(Transform targetTransform, float timeToSlerp, OnFinishDelegate whenDone) {
		DoSlerpTo(targetTransform.position, targetTransform.rotation, timeToSlerp, whenDone);
	}
	
	public void DoSlerpTo(Vector3 position, float timeToSlerp, OnFinishDelegate whenDone)
	{
		// This overload always rotates to Quaternion.identity.
		DoSlerpTo(position, Quaternion.identity, timeToSlerp, whenDone);
	}

    public float GetPropThrough() {
        // Fraction from 0 to 1 of the current move; a zero totalTime gives NaN or infinity.
        return t/totalTime;
    }

	void Update()
	{
		if(bSlerping)
			SlerpUpdate();
	}
	
	protected void SlerpUpdate() {
		
		// Uses scaled time, so a move freezes while the time scale is zero.
		t += Time.deltaTime;
		
		// stop clause
		if(t >= totalTime) {
			// Clamping to the end snaps exactly to the target, so the final frame lands on v2 and
			// q2.
			t = totalTime;
			
			bSlerping = false;
						
			transform.position = v2;
			transform.rotation = q2;
			
            if(onFinish != null) {
                OnFinishDelegate callback = onFinish;
                // Cleared before the call so a finished callback never runs twice.
                onFinish = null;
                callback();
            }
			
			return;
		}
		
		// Vector3.Slerp treats positions as directions from the origin, so the path curves around
		// the origin rather than running straight.
		transform.position = Vector3.Slerp(v1, v2, t/totalTime);
		transform.rotation = Quaternion.Slerp(q1, q2, t/totalTime);
	}
}
