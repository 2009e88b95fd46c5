/*
 * Scrolls the main texture of each of the renderer's materials at a constant rate per second; the
 * offset keeps growing without wrapping.
 */
using UnityEngine;

[AddComponentMenu("Effects/UV Scroller")]
public class UVScroller : MonoBehaviour 
{
	public float ScrollSpeedU = 1f;
	public float ScrollSpeedV = 1f;
	
	private Vector2 uvOffset = Vector2.zero;
	
	void Update () 
	{
 	    uvOffset.x += ScrollSpeedU * Time.deltaTime;
		uvOffset.y += ScrollSpeedV * Time.deltaTime;
		
        foreach (Material material in renderer.materials)
        {
            material.SetTextureOffset("_MainTex", uvOffset);
        }
	}
}
