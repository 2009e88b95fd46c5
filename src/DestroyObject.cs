/*
 * Destroys the target GameObject and ends without yielding. Unity removes the object after the
 * current frame's update.
 */
using System.Collections;
using UnityEngine;

public class DestroyObject : ScriptableObject, ActionInterface<GameObject>
{
	#region ActionInterface implementation
	public IEnumerator Run(GameObject gameObject)
	{
        Destroy(gameObject);
        yield break;
	}
	
	public void Finish(GameObject gameObject, bool interrupted)
	{
	}
	#endregion
}
