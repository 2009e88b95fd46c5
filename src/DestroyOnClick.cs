/*
 * Destroys its game object when it receives an OnClick message.
 */
using UnityEngine;

public class DestroyOnClick : MonoBehaviour
{
	#region Event Handlers

	void OnClick()
	{
		Destroy(gameObject);
	}

	#endregion
}
