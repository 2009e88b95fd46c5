/*
 * Fades a named float property on every listed material from one value to another over about a
 * tenth of a second, stepping once per fixed update and then writing the end value exactly. It
 * returns at once when there are no materials or no property name, and Finish needs no cleanup.
 */
using System.Collections;
using UnityEngine;

public class ActionChangeGlobalMaterialProperty : ScriptableObject, ActionInterface<GameObject>
{
	public string MaterialPropertyName = string.Empty;
	public float ValueToChangeFrom;
	public float ValueToChangeTo;

	public Material[] Materials;

	public IEnumerator Run(GameObject gameObject)
	{
		if (Materials == null || Materials.Length == 0)
		{
			yield break;
		}
		if (string.IsNullOrEmpty(MaterialPropertyName))
		{
			yield break;
		}
		float currentTime = 0.0f;
		float currentLerp = 0.0f;
		// With a frame time of 0.02, the blend reaches 1 after about five steps (0.1 / 0.02).
		float LerpTime = 0.1f;
		while (currentLerp < 1.0f)
		{
			currentTime += Time.deltaTime;
			if (LerpTime > 0)
			{
				currentLerp = Mathf.Clamp01(currentTime/LerpTime);
			}
			else
			{
				currentLerp = 1.0f;
			}

			float valueThisFrame = Mathf.Lerp(ValueToChangeFrom, ValueToChangeTo, currentLerp);
			this.SetMaterialsValue(this.MaterialPropertyName, valueThisFrame);
			yield return new WaitForFixedUpdate();
		}

		this.SetMaterialsValue(this.MaterialPropertyName, ValueToChangeTo);
	}

	private void SetMaterialsValue(string propertyName, float value)
	{
		for (int i = 0; i < Materials.Length; ++i)
		{
			Materials[i].SetFloat(propertyName, value);
		}
	}

	public void Finish(GameObject gameObject, bool interrupted)
	{
		
	}
}
