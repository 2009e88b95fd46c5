/*
 * A map district that is always unlocked; clicking it asks the map camera to zoom to its target
 * and highlight its latest tower.
 */
using System;
using UnityEngine;

[AddComponentMenu("Frontend/Map District Info")]
public class FrontendMapDistrictInfo : FrontendMapGameModeInfo
{
    public override bool IsGameModeUnlocked()
    {
        return true;
    }

    public void OnClick()
    {
        if (this.IsGameModeUnlocked())
        {
            this.mainCamera.OnClickOnDistrict(this, this.cameraTarget, this.fingerHome, new FrontendMapCameraController.OnZoomIn(this.ZoomedIn), this.districtParam.Index);
        }
    }
}
