/*
 * Destroys its game object whenever LevelManager raises OnSectionEnded.
 */
using UnityEngine;

public class DestroyOnWaveChange : MonoBehaviour
{
	#region UNITY_METHODS
	
	void Start()
	{
		SingletonBehaviour<LevelManager>.Instance.OnSectionEnded += DestroySelf;
	}
	
	void OnDestroy()
	{
		// Unsubscribing keeps the singleton's event from holding a handler for a destroyed object.
		SingletonBehaviour<LevelManager>.Instance.OnSectionEnded -= DestroySelf;
	}
	
	#endregion
	
	#region EVENT_HANDLERS
	
	private void DestroySelf()
	{
		Destroy(gameObject);
	}
	
	#endregion
}
