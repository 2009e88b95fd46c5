/*
 * Scene component that builds the camera once, in Start, from its assigned prefab and parameters.
 * It throws if either is unset, then destroys its own game object.
 */
using UnityEngine;

public class CameraTransfromStandaloneConstructor : MonoBehaviour
{
	public CameraTransformBaseParameters CameraParameters;

	public GameObject CameraPrefab;

	private void Start()
	{
		if (CameraPrefab == null)
		{
			throw new System.Exception("Do not have camera prefab");
		}
		if (CameraParameters == null)
		{
			throw new System.Exception("Do not have camera parameters assigned");
		}
		CameraTransformFactory cameraTransformFactory = new CameraTransformFactory();
		cameraTransformFactory.ConstructCameraGameObject(CameraPrefab, CameraParameters);
		Object.Destroy(base.gameObject);
	}
}
