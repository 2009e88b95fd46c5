using UnityEngine;

/// <summary>
/// Component with empty Start and Update; it holds no parameters and builds no flow.
/// </summary>
public class FlowToCutsceneParameters : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
