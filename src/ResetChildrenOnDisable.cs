using UnityEngine;

public class ResetChildrenOnDisable : MonoBehaviour 
{
	void OnDisable()
	{
		ParticleSystem[] list = gameObject.GetComponentsInChildren<ParticleSystem>();
		foreach ( ParticleSystem item in list )
		{
			// Clears particles and rewinds time so the effect plays from the start when
			// re-enabled.
			item.Stop();
			item.Clear();
			item.time = 0;
		}
	}
}
