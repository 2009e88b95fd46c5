/*
 * Shows a pip as on or off by activating exactly one of two child sprites, which are found by name
 * on first use and cached.
 */
using UnityEngine;

public class FrontendDiscretePip : MonoBehaviour
{
	private GameObject pipOnGO;
	private GameObject pipOffGO;
	
	public void SetPipOn(bool isOn)
	{
		if (pipOnGO == null || pipOffGO == null)
		{
			pipOnGO = transform.FindChild("Sprite_PipOn").gameObject;
			pipOffGO = transform.FindChild("Sprite_PipOff").gameObject;
		}

		NGUITools.SetActiveSelf(pipOnGO, isOn);
		NGUITools.SetActiveSelf(pipOffGO, !isOn);
	}
}
