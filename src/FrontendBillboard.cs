/*
 * Keeps this object upright and turned to the same heading as a camera that renders its layer,
 * copying only that camera's yaw each frame.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Billboard")]
public class FrontendBillboard : MonoBehaviour
{
	Camera mCamera;

	void Start()
	{
		int layer = 1 << gameObject.layer;
		// If several cameras render this layer, the last match in Camera.allCameras is used.
		foreach (Camera tCamera in Camera.allCameras)
		{
			if ((tCamera.cullingMask & layer) != 0)
			{
				mCamera = tCamera;
			}
		}
	}

	void Update()
	{
		Vector3 cameraRotationEuler = mCamera.transform.eulerAngles;
		gameObject.transform.eulerAngles = new Vector3(0.0f, cameraRotationEuler.y, 0.0f);
	}
}
