/*
 * Shows one wireframe tower at a time and puts the tower camera back at a fixed root pose.
 */
using UnityEngine;

public class FrontendMapWireframeDisplayController : MonoBehaviour
{
	public FrontendWireframeTower[] allTowers;

	public FrontendWireframeCameraController towerCamera;

	public Vector3 cameraRootTranslation;

	public Vector3 cameraRootRotation;

	/// <summary>
	/// The camera is reset before the switch. Every tower other than newTower is deactivated, so
	/// passing null or an unlisted tower hides them all.
	/// </summary>
	public void SelectTower(FrontendWireframeTower newTower)
	{
		towerCamera.transform.position = cameraRootTranslation;
		towerCamera.transform.eulerAngles = cameraRootRotation;
		foreach (FrontendWireframeTower frontendWireframeTower in allTowers)
		{
			if (frontendWireframeTower == newTower)
			{
				frontendWireframeTower.gameObject.SetActive(true);
			}
			else
			{
				frontendWireframeTower.gameObject.SetActive(false);
			}
		}
	}
}
