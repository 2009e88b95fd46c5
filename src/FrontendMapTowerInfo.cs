/*
 * A tower on the world map. It reports unlock, highlight and star state to the UI, and when chosen
 * it sets up the wireframe tower on the right floor and updates the friend progress populator.
 * Clicks on an endless tower go through the map camera to zoom, while clicks on a normal tower
 * only reselect it inside the already highlighted district. SetupWireframeTower always ends by
 * firing the camera's highlight-changed event, which OnClickOnDistrict relies on.
 */
using System;
using UnityEngine;

[AddComponentMenu("Frontend/Map Tower Info")]
public class FrontendMapTowerInfo : MonoBehaviour, IFrontendMapInfo
{
    public FrontendMapCameraController mainCamera;

    public FrontendMapGameModeInfo district;
    public GameObject towerObject;
    
    public Transform cameraTarget;

    public TowerParameters towerParameters;

    public FrontendWireframeTower wireframeTower;

	private FriendProgressTowerPopulator friendProgressTowerPopulator;

    public LevelType levelType;

    public bool reference_GameModeUnlocked
    {
        get
        {
            return district.IsGameModeUnlocked();
        }
    }

    public bool HasPlayableLevels
    {
        get
        {
            // True when progression reports at least one unlocked floor for this district and
            // tower.
            return LevelProgressionData.Instance.GetUnlockedFloorCount(0, this.district.districtParam.Index, this.towerParameters.TowerIndex) > 0;
        }
    }

    public bool IsHighlightedTower
    {
        get
        {
            return (this.gameObject == this.mainCamera.currentTowerHighlight);
        }
    }

    public bool IsInHighlightedDistrict
    {
        get
        {
            return (this.district.gameObject == this.mainCamera.currentDistrictHighlight);
        }
    }

    public string StarTotalString
    {
        get
        {
            int towerStarCount = LevelProgressionData.Instance.GetTowerStarCount(0, this.district.districtParam.Index, this.towerParameters.TowerIndex);
            // Each floor can give FrontendUtils.MaxStarsForFloor stars, so for example 10 floors
            // at 3 stars give a maximum of 30 and a string such as "12/30".
            int maxStarCount = this.towerParameters.TotalFloorCount * FrontendUtils.MaxStarsForFloor;
            return towerStarCount + "/" + maxStarCount;
        }
    }

    public bool IsCurrentFloorUnlocked
    {
        get
        {
            return this.wireframeTower.IsCurrentFloorUnlocked;
        }
    }

    /// <summary>
    /// The populator comes from the wireframe camera and is only looked up when a wireframe tower
    /// is assigned; a missing one is logged but tolerated, since SetupWireframeTower checks for
    /// null.
    /// </summary>
    private void Awake()
    {
        if (this.wireframeTower != null)
        {
            friendProgressTowerPopulator = this.wireframeTower.cameraCtrl_wireframe.FriendProgressTowerPopulator;
            if (friendProgressTowerPopulator == null)
            {
                Debug.LogError("No Tower Progress populator available");
            }
        }
    }

    private void OnClick()
    {
        if (this.levelType == LevelType.Endless)
        {
            if (this.district.IsGameModeUnlocked())
            {
                // Endless clicks need a tower object for its name; without one the click is
                // ignored.
                if (this.towerObject == null)
                {
                    return;
                }
                this.mainCamera.OnClickOnTower(this, this.cameraTarget, this.towerObject.name, new FrontendMapCameraController.OnZoomIn(this.ZoomedIn), this.district, this.district.cameraTarget, this.district.fingerHome, new FrontendMapCameraController.OnZoomIn(this.district.ZoomedIn), this.district.districtParam.Index, this.levelType);
            }
        }
        else if (this.IsInHighlightedDistrict)
        {
            // A normal tower only responds once its district is highlighted, and then just
            // reselects itself without moving the camera.
            this.mainCamera.SetHighlights(this.district, this);
            this.SetupWireframeTower();
        }
    }

    public void ZoomToTower(bool isEndless = false)
    {
        this.mainCamera.ZoomToTower(this, this.district.cameraTarget, this.district, this.district.fingerHome, this.gameObject.name, new FrontendMapCameraController.OnZoomIn(this.ZoomedIn), this.district.cameraTarget, new FrontendMapCameraController.OnZoomIn(this.district.ZoomedIn), isEndless);
    }

    public void SetupWireframeTower()
    {
        // Stays 0 when the wireframe tower or parameters are missing, so the populator is then
        // given floor 0.
        int lastSelectedFloor = 0;
        if ((this.wireframeTower != null) && (this.towerParameters != null))
        {
            this.wireframeTower.SetupTower(this.towerParameters.TowerDisplayName, this.towerParameters.TowerName, this.towerParameters.TotalFloorCount, levelType);
            if (levelType == LevelType.Normal)
            {
                lastSelectedFloor = LevelManager.Instance.GetLastVisitedFloorForTower(this.district.districtParam.Index, this.towerParameters.TowerIndex);
                // -1 means no floor was visited yet, so the next unlocked floor from progression
                // is used instead.
                if (lastSelectedFloor == -1)
                {
                    LevelProgressionData.Instance.GetNextUnlockedFloorForTower(this.district.districtParam.Index, this.towerParameters.TowerIndex, out lastSelectedFloor);
                }
            }
            else
            {
                //not used for endless
                lastSelectedFloor = 0;
            }
            this.wireframeTower.SetSpecificFloor(lastSelectedFloor);
        }

		
        if (this.friendProgressTowerPopulator != null)
		{
			// Friend progress is not updated while the camera is on the endless level.
			if(mainCamera.GetCurrentLevel () != FrontendMapCameraController.Level.Endless)
			{
				this.friendProgressTowerPopulator.SetTower(this.district.districtParam.Index, this.towerParameters.TowerIndex, lastSelectedFloor, this.towerParameters.TotalFloorCount);
			}
		}

        this.mainCamera.FireTowerHighlightChanged();
    }

    public void ZoomedIn()
    {
        this.SetupWireframeTower();
    }
}
