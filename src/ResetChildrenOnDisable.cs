/*
 * When disabled, stops each particle system returned by GetComponentsInChildren, clears its
 * particles and rewinds its time to zero.
 */
using UnityEngine;

public class ResetChildrenOnDisable : MonoBehaviour 
{
	void OnDisable()
	{
		ParticleSystem[] particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();
		foreach ( ParticleSystem particles in particleSystems )
		{
			particles.Stop();
			particles.Clear();
			particles.time = 0;
		}
	}
}
