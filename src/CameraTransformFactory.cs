/*
 * Builds a camera game object from a prefab and attaches a bridge that feeds it from a camera
 * pipeline built from the given parameters. Null is returned if the prefab is missing or
 * instantiation yields no GameObject. A missing Camera component leaves the object unwired.
 */
using UnityEngine;

public class CameraTransformFactory
{
	public GameObject ConstructCameraGameObject(GameObject cameraPrefab, CameraTransformBaseParameters baseCamParameters)
	{
		if (cameraPrefab == null)
		{
			return null;
		}
		GameObject cameraGameObject = Object.Instantiate(cameraPrefab) as GameObject;
		if (cameraGameObject == null)
		{
			return null;
		}
		InitializeCameraGameObject(cameraGameObject, baseCamParameters);
		return cameraGameObject;
	}

	private void InitializeCameraGameObject(GameObject camGameObject, CameraTransformBaseParameters baseCamParameters)
	{
		if (camGameObject.camera == null)
		{
			return;
		}
		// The value from GetCameraTransform seeds the pipeline's starting transform.
		CameraTransformBase ourCamera = ConstructCameraTransformBase(baseCamParameters, camGameObject.camera.GetCameraTransform());
		CameraTransformBridge bridge = camGameObject.GetOrCreateComponent<CameraTransformBridge>();
		bridge.Construct(camGameObject.camera, ourCamera);
	}

	public CameraTransformBase ConstructCameraTransformBase(CameraTransformBaseParameters parameters, CameraTransform initialTransform)
	{
		return parameters.Construct(initialTransform);
	}
}
