using UnityEngine;

/// <summary>
/// Simple rotator
/// </summary>
public class SimpleRotator : MonoBehaviour {
	
	public float RotationSpeed = 10f;

	// Use this for initialization
	private void Start () {
	
	}
	
	// Update is called once per frame
	private void Update () {
	
		// RotationSpeed is degrees per second about the local up axis. Scaling by frame time keeps
		// the rate independent of frame rate.
		transform.Rotate(Vector3.up, Time.deltaTime * RotationSpeed);
	
	}
}
