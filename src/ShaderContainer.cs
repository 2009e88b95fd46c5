/*
 * Singleton whose GameObject is kept alive across scene loads.
 */
using UnityEngine;

public class ShaderContainer : SingletonBehaviour<ShaderContainer>
{
	public void Awake()
	{
		ShaderContainer.EnsureExists();
		DontDestroyOnLoad(this);
	}

	private void Update()
	{
	}
}
