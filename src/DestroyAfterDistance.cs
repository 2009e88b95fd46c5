/*
 * Destroys the object once it moves too far horizontally from its Awake position.
 */
using UnityEngine;

public class DestroyAfterDistance : MonoBehaviour
{
	private Vector3 InitialLocation;
	public float Distance = 4.0f;
	
	void Awake()
	{
		InitialLocation = gameObject.transform.position;
	}

	void Update()
	{
		// Only x counts: with Distance 4 and a start at x 1, the object is destroyed beyond 5 or
		// below -3.
		float absX = Mathf.Abs(gameObject.transform.position.x - InitialLocation.x);
		if(absX > Distance)
		{
			Destroy(gameObject);
		}
	}
}
