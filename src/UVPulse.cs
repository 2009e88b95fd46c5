/*
 * Offsets the named texture on each of the renderer's materials in a sawtooth: the offset grows
 * with time at PulseSpeedU and PulseSpeedV and jumps back to zero after PulseTime.
 */
using UnityEngine;

[AddComponentMenu("Effects/UV Pulse")]
public class UVPulse : MonoBehaviour 
{
	private float currentPulseTime = 0;
	private float currentOffsetU = 0;
	private float currentOffsetV = 0;
	
	public string TexturePropertyName = "_MainTex";
	public float PulseSpeedU = 1f;
	public float PulseSpeedV = 1f;
	public float PulseTime = 1.0f;
	
	void Update () 
	{
		// Calculate pulse time
		currentPulseTime += Time.deltaTime;
		if (currentPulseTime > PulseTime)
		{
			// Resetting to zero drops the leftover part of the frame, so 1.02 s becomes 0.
			currentPulseTime = 0;
		}
		
		currentOffsetU = currentPulseTime * PulseSpeedU;
		currentOffsetV = currentPulseTime * PulseSpeedV;
		
		// Set texture offset on all materials of the renderer
        foreach (Material material in renderer.materials)
        {
            material.SetTextureOffset(TexturePropertyName, new Vector2(currentOffsetU, currentOffsetV));
        }
	}
}
