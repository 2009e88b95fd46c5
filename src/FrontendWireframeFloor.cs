/*
 * Holds one floor of the wireframe tower and creates its prefab instance under a given parent on
 * first use. It positions, hides and colours that instance; floorCount records how many floors it
 * stands for.
 */
using UnityEngine;

public class FrontendWireframeFloor : MonoBehaviour 
{
	public GameObject floorPrefab;
	private GameObject floorInstance;
	public int floorCount = 1;

	public bool CreateFloorInstance( GameObject parent )
	{
		// Creates the instance only once; later calls keep the first one, whatever parent they
		// pass.
		if( floorInstance == null )
		{
			floorInstance = NGUITools.AddChild( parent, floorPrefab );
		}

		// True when an instance exists after the call.
		return floorInstance != null;
	}


	public void PositionFloor( Vector3 localPosition )
	{
		// CreateFloorInstance must succeed first; this also makes a hidden floor visible again.
		floorInstance.SetActive( true );
		floorInstance.transform.localPosition = localPosition;
	}
	
	public void HideFloor()
	{
		if( floorInstance != null )
		{
			floorInstance.SetActive( false );
		}
	}

	public void SetFloorColour( Color newColour )
	{
		// Reading renderer.materials gives this renderer its own material copies, so the colour
		// set on "_MainColour" does not change other floors that share the material.
		Renderer renderer = floorInstance.GetComponent<Renderer> ();
		for (int i = 0; i < renderer.materials.Length; ++i)
		{
			renderer.materials[i].SetColor("_MainColour", newColour);
		}
	}
}
