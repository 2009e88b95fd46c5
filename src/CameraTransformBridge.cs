/*
 * Copies the camera state computed each frame into a Unity Camera during LateUpdate, then
 * letterboxes it. Construct must run before the first LateUpdate.
 */
using UnityEngine;

public class CameraTransformBridge : MonoBehaviour
{
	private Camera m_UnityCamera;

	private CameraTransformBase m_OurCamera;

	public void Construct(Camera unityCamera, CameraTransformBase ourCamera)
	{
		m_UnityCamera = unityCamera;
		m_OurCamera = ourCamera;
	}

	private void LateUpdate()
	{
		CameraTransform cameraTransform = m_OurCamera.Update(Time.deltaTime);
		m_UnityCamera.transform.position = cameraTransform.Position;
		m_UnityCamera.transform.rotation = cameraTransform.Rotation;
		m_UnityCamera.fieldOfView = cameraTransform.FOV;
		// Bars of 153/1536, about 0.0996 of the height, sit at top and bottom, leaving about
		// 0.801. The vertical FOV is narrowed on its tangent by that factor, so 60 degrees becomes
		// about 49.6.
		float barHeight = 153f;
		float barFraction = barHeight / 1536f;
		m_UnityCamera.rect = new Rect(0f, barFraction, 1f, 1f - 2f * barFraction);
		float fovRadians = Mathf.PI * m_UnityCamera.fieldOfView / 180f;
		float croppedFovRadians = 2f * Mathf.Atan((1f - 2f * barFraction) * Mathf.Tan(fovRadians / 2f));
		m_UnityCamera.fieldOfView = croppedFovRadians * 180f / Mathf.PI;
	}
}
