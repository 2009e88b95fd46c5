/*
 * Destroys its own game object at Start when DestroyInNTGoldMaster is set.
 */
using UnityEngine;

public class FrontendDestroyObjectInBuild : MonoBehaviour
{
	public bool DestroyInNTGoldMaster;
	public bool DestroyInNonGoldMaster;

	private void Start()
	{
		if (DestroyInNTGoldMaster)
		{
			Destroy(this.gameObject);
		}
	}
}
