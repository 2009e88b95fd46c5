using UnityEngine;
using System.Collections;

/// <summary>
/// Animate the texture by changing the texture offset over time.  This script
/// can be used by particle systems to create the effect of the texture
/// animated over the lifetime of the particle.
/// </summary>
public class AnimateTiledTexture : MonoBehaviour 
{
	public int columns = 2;
	public int rows = 2;
	public float framesPerSecond = 10f;
	
	private int index;
	
	// Use this for initialization
	void Start () 
	{
		// Shows one cell of a columns x rows sheet, e.g. 0.5 x 0.5 for a 2 x 2 grid.
		Vector2 scale = new Vector2( 1f/columns, 1f/rows );

		// Changes the shared material, so every renderer using it animates together.
		renderer.sharedMaterial.SetTextureScale("_MainTex", scale);
	}

	void OnEnable()
	{
		// Restarts on each enable; disabling stops coroutines, so they never run twice.
		StartCoroutine(updateTiling());
	}

	void OnDisable()
	{
		StopAllCoroutines();
	}

	/// <summary>
	/// Update the texture's offset
	/// </summary>
	IEnumerator updateTiling()
	{
		while (true)
		{
			index++;
			if (index >= rows * columns) index = 0;
			
			// The U offset is the column fraction; with 2 columns, index 3 gives U = 0.5 and V =
			// 0.5.
			Vector2 offset = new Vector2((float)index / columns - index / columns, (float)(index / columns) / rows);

			renderer.sharedMaterial.SetTextureOffset("_MainTex", offset);
			
			yield return new WaitForSeconds(1f / framesPerSecond);
		}
	}
}
