/*
 * Base for map entries such as districts and endless mode. It holds the camera, targets and
 * towers, and derives highlighted and viewable state from the camera's highlight and the subclass
 * unlock rule.
 */
using UnityEngine;

public abstract class FrontendMapGameModeInfo : MonoBehaviour, IFrontendMapInfo
{
    public DistrictParameters districtParam;
    public abstract bool IsGameModeUnlocked();

    public FrontendMapTowerInfo[] towers;

    public FrontendMapCameraController mainCamera;

    public Transform cameraTarget;

    public Transform fingerHome;

    public bool IsHighlightedDistrict
    {
        get
        {
            return (this.mainCamera.currentDistrictHighlight == this.gameObject);
        }
    }

    public bool IsViewable
    {
        get
        {
            return IsGameModeUnlocked();
        }
    }

    public void ZoomedIn()
    {
        
    }
}
