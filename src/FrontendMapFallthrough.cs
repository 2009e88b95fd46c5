/*
 * Holds map and wireframe camera references and catches clicks but does nothing with them.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Map District Info")]
public class FrontendMapFallthrough : MonoBehaviour
{
    public FrontendMapCameraController mainCamera;
    public FrontendWireframeCameraController wireframeCamera;

    private void OnClick()
    {
        
    }
}
