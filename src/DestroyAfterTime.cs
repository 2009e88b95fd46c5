using UnityEngine;

public class DestroyAfterTime : MonoBehaviour
{
	public float Time = 1.0f;					// Time to wait before destroying

	// Use this for initialization
	void Start()
	{
		// An object inactive at Start never schedules destruction.
		if(gameObject.activeSelf)
		{
			// Invoke calls by method name, so renaming DestroySelf silently stops the timer.
			Invoke("DestroySelf", Time);
		}
	}

	void DestroySelf()
	{
		// Destroy self
		Destroy(gameObject);
	}
}
