/*
 * When destroyed, frees unused assets and calls RenderDontRestore on the attached camera.
 */
using UnityEngine;

public class LoadUIUnloadResources : MonoBehaviour 
{

	void OnDestroy()
	{
		Resources.UnloadUnusedAssets();
		camera.RenderDontRestore();
	}

}
