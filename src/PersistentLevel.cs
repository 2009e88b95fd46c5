/*
 * Keeps this object across scene loads, then destroys its GameObject immediately when the
 * application quits.
 */
using UnityEngine;

public class PersistentLevel : MonoBehaviour
{
	private void Awake()
	{
		Object.DontDestroyOnLoad(this);
	}

	private void OnApplicationQuit()
	{
		Object.DestroyImmediate(base.gameObject);
	}
}
