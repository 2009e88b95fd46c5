using UnityEngine;

public class CameraTransformFactory
{
	public GameObject ConstructCameraGameObject(GameObject cameraPrefab, CameraTransformBaseParameters baseCamParameters)
	{
		if (cameraPrefab == null)
		{
			return null;
		}
		// Instantiate can return null, which is checked below.
		GameObject gameObject = Object.Instantiate(cameraPrefab) as GameObject;
		if (gameObject == null)
		{
			return null;
		}
		InitializeCameraGameObject(gameObject, baseCamParameters);
		return gameObject;
	}

	private void InitializeCameraGameObject(GameObject camGameObject, CameraTransformBaseParameters baseCamParameters)
	{
		// A prefab without a Camera is returned with no bridge and so is never driven.
		if (camGameObject.camera == null)
		{
			return;
		}
		CameraTransformBase ourCamera = ConstructCameraTransformBase(baseCamParameters, camGameObject.camera.GetCameraTransform());
		CameraTransformBridge orCreateComponent = camGameObject.GetOrCreateComponent<CameraTransformBridge>();
		orCreateComponent.Construct(camGameObject.camera, ourCamera);
	}

	public CameraTransformBase ConstructCameraTransformBase(CameraTransformBaseParameters parameters, CameraTransform initialTransform)
	{
		return parameters.Construct(initialTransform);
	}
}
