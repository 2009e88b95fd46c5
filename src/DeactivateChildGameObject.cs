/*
 * Action that finds the child named ChildName under the target's transform and deactivates it,
 * ending without yielding.
 */
using UnityEngine;
using System.Collections;

public class DeactivateChildGameObject : ScriptableObject, ActionInterface<GameObject>
{
	public string ChildName;
	
#region ActionInterface implementation

	public IEnumerator Run(GameObject gameObject)
	{
		GameObject child = gameObject.transform.FindChild(ChildName).gameObject;
		child.SetActive(false);
		yield break;		
	}

	public void Finish (GameObject gameObject, bool interrupted)
	{
		//	Do nothing
	}

#endregion
}
