using UnityEngine;

/// <summary>
/// Clears world rotation every frame, so the object never turns even when its parent does.
/// </summary>
public class RotationLock : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.rotation = Quaternion.identity;
	}
}
