/*
 * Blends every material on the GameObject's renderer toward ChangeToColour as an action coroutine,
 * yielding once per fixed update until the blend factor reaches 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ChangeRendererMaterialsColour : ScriptableObject , ActionInterface<GameObject> {
	
	public Color ChangeToColour;
	/// <summary>
	/// When this is empty, material.color is used; otherwise the named shader colour property is
	/// read and written.
	/// </summary>
	public string MaterialPropertyName = string.Empty; // Default property is "_Color"
	
	public IEnumerator Run(GameObject gameObject)
	{
		Renderer render = gameObject.GetComponent<Renderer>();
		
		float currentTime = 0.0f;
		float currentLerp = 0.0f;
		// With LerpTime at 0 the else branch sets the factor to 1 on the first pass. The loop
		// therefore runs once and sets the colour outright.
		float LerpTime = 0.0f;
		
		while (currentLerp < 1.0f)
		{
			currentTime += Time.deltaTime;
			
			if (LerpTime > 0.0f)
			{
				currentLerp = Mathf.Clamp01(currentTime / LerpTime);
			}
			else
			{
				currentLerp = 1.0f;
			}
			
			// Reading Renderer.materials gives this renderer its own material instances, so
			// materials shared with other renderers are not recoloured.
			for(int i = 0; i < render.materials.Length; ++i)
			{
				if(string.IsNullOrEmpty(MaterialPropertyName))
				{
					render.materials[i].color = Color.Lerp(render.materials[i].color, ChangeToColour, currentLerp); 
				}
				else
				{
					Color colourThisFrame = Color.Lerp(render.materials[i].GetColor(MaterialPropertyName), ChangeToColour, currentLerp);
					render.materials[i].SetColor(MaterialPropertyName, colourThisFrame); 
				}
			}
				
			yield return new WaitForFixedUpdate();
		}
		
		yield break;
	}
	
	public void Finish (GameObject gameObject, bool interrupted)
	{
	}
	
}
