using UnityEngine;

[AddComponentMenu("Frontend/Drag Rotate Y Axis")]
public class FrontendDragRotateYAxis : MonoBehaviour {
    
	public float speed = 1.0f;
	//Assign the rotatable object (ex : revolver)
	public GameObject revolver;
	private Vector3 YAxis;

	// Use this for initialization
	void Start () {
		YAxis = new Vector3(0f, 1f, 0f); 
	}

	void OnDrag (Vector2 delta)
	{
		// The 0.1 factor scales drag distance to degrees: a 100 pixel drag at speed 1 turns 10
		// degrees about the local Y axis.
		float rotation = delta.x * speed * 0.10f;
		revolver.transform.Rotate(YAxis, rotation); 
	}

}
