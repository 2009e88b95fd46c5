/*
 * Drives the 3D world-map camera. District and tower components report clicks here, which record
 * the highlighted district and tower, fire a PlayMaker event for the UI, and ask the attached
 * slerper to glide the camera to a target. ZoomIn is the only place in this class that moves the
 * camera. It ignores requests while a transition runs, plays a level-specific sound, moves the
 * finger marker, and hands the caller's callback to the slerper. Enabling and disabling the
 * component starts and stops friend progress background loading.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Frontend/Map Camera Controller"), RequireComponent(typeof(FrontendCameraSlerper))]
public class FrontendMapCameraController : MonoBehaviour
{
    public enum Level
    {
        District,
        Endless
    }

    /// <summary>
    /// Set by ZoomIn to the level it was asked for; tower info reads it to skip friend progress
    /// updates on the endless level.
    /// </summary>
    private FrontendMapCameraController.Level currentLevel;
    public delegate void OnZoomIn();
    private FrontendMapCameraController.OnZoomIn currentZoomIn;
    public Transform fingerObject;
    /// <summary>
    /// Each ZoomIn pushes the callback it replaces, so earlier zoom callbacks pile up here; the
    /// first push stores null.
    /// </summary>
    private Stack zoomDelegateStack;
    private Vector3 currentFingerHome;
    private FrontendCameraSlerper slerper;
    public AudioClip zoomToBuildingSound;
    public AudioClip zoomToDistrictSound;
    public FrontendWireframeCameraController camera_wireframe;
    public FrontendWireframeCameraController endless_camera_wireframe;
    private Transform analyticsDispatcher_City;
    private Transform analyticsDispatcher_District;
    private Transform analyticsDispatcher_Tower;
    public UIPanel friendProgressGlobal;
    public FrontendWorldMapManager manager;
    public FrontendMapWireframeDisplayController wireframeController;
    public PlayMakerFSM fsm;
    public float zoomTime = 1f;
    public Vector3 districtZoomInOffset = new Vector3(6f, 5f, -5f);

    public FrontendMapCameraController.Level GetCurrentLevel()
    {
        return this.currentLevel;
    }

    public bool IsDoneSlerping
    {
        get
        {
            return !this.slerper.IsSlerping();
        }
    }

    public GameObject currentDistrictHighlight
    {
        get;
        private set;
    }

    public GameObject currentTowerHighlight
    {
        get;
        private set;
    }

    public bool IsEndlessHighlighted
    {
        get
        {
            // True only when a highlighted district exists and its object carries the endless info
            // component; a tower highlight alone never makes it true.
            return (this.currentDistrictHighlight != null) && (this.currentDistrictHighlight.GetComponent<FrontendMapEndlessInfo>() != null);
        }
    }

    /// <summary>
    /// Null arguments clear the matching highlight, but only a non-null tower selects a wireframe
    /// tower, so clearing the tower leaves the wireframe selection unchanged.
    /// </summary>
    public void SetHighlights(FrontendMapGameModeInfo districtHighlight, FrontendMapTowerInfo towerHighlight)
    {
        if (districtHighlight != null)
        {
            this.currentDistrictHighlight = districtHighlight.gameObject;
        }
        else
        {
            this.currentDistrictHighlight = null;
        }
        if (towerHighlight != null)
        {
            this.currentTowerHighlight = towerHighlight.gameObject;
            wireframeController.SelectTower(towerHighlight.wireframeTower);
        }
        else
        {
            this.currentTowerHighlight = null;
        }
    }

    public void FireTowerHighlightChanged()
    {
        if (this.fsm != null)
        {
            this.fsm.Fsm.Event("TowerHighlightChanged");
        }
    }

    public void OnClickOnDistrict(FrontendMapDistrictInfo districtInfo, Transform cameraTarget, Transform fingerHome, FrontendMapCameraController.OnZoomIn onZoom, int districtIndex)
    {
        // The zoom is requested before highlighting, so a click during a running transition still
        // changes the highlights even though the camera stays put.
        this.ZoomIn(cameraTarget, null, fingerHome, FrontendMapCameraController.Level.District, onZoom);
        FrontendMapTowerInfo latestTowerByDistrict = this.manager.GetLatestTowerByDistrict(districtInfo);
        this.SetHighlights(districtInfo, latestTowerByDistrict);
        // With a tower, SetupWireframeTower fires the highlight event itself; without one it is
        // fired here so listeners still learn of the district change.
        if (latestTowerByDistrict != null)
        {
            latestTowerByDistrict.SetupWireframeTower();
        }
        else
        {
            this.FireTowerHighlightChanged();
        }
    }

    public void OnClickOnTower(FrontendMapTowerInfo towerInfo, Transform cameraTarget, string thisTowerName, FrontendMapCameraController.OnZoomIn onZoomTower, FrontendMapGameModeInfo districtInfo, Transform districtCameraTarget, Transform fingerHome, FrontendMapCameraController.OnZoomIn onZoomDistrict, int districtIndex, LevelType levelType = LevelType.Normal)
    {
        this.SetHighlights(districtInfo, towerInfo);
        // Only endless towers move the camera; a normal tower click just changes the highlight.
        if (levelType == LevelType.Endless)
        {
            this.ZoomIn(cameraTarget, null, fingerHome, FrontendMapCameraController.Level.Endless, onZoomTower);
        }
        this.FireTowerHighlightChanged();
    }

    public void ZoomToTower(FrontendMapTowerInfo towerInfo, Transform cameraTarget, FrontendMapGameModeInfo districtInfo, Transform fingerHome, string thisTowerName, FrontendMapCameraController.OnZoomIn thisTowerZoom, Transform districtCameraTarget, FrontendMapCameraController.OnZoomIn thisDistrictZoom, bool isEndless)
    {
        this.SetHighlights(districtInfo, towerInfo);
        this.currentLevel = FrontendMapCameraController.Level.Endless;
        this.ZoomIn(cameraTarget, null, fingerHome, FrontendMapCameraController.Level.District, thisDistrictZoom);

        // The wireframe is set up at once rather than through the zoom callback, and this also
        // fires the highlight event.
        towerInfo.SetupWireframeTower();
    }

    private void Awake()
    {
        this.zoomDelegateStack = new Stack();
        this.slerper = base.GetComponent<FrontendCameraSlerper>();
        // A missing dispatcher child leaves its field null, which PushAnalyticsClick checks before
        // use.
        this.analyticsDispatcher_City = base.transform.FindChild("AnalyticsDispatcher_City");
        this.analyticsDispatcher_District = base.transform.FindChild("AnalyticsDispatcher_District");
        this.analyticsDispatcher_Tower = base.transform.FindChild("AnalyticsDispatcher_Tower");
    }

    private void ZoomIn(Transform newTransform, Transform oldTransform, Transform fingerHome, FrontendMapCameraController.Level level, FrontendMapCameraController.OnZoomIn onZoom)
    {
        // Requests arriving mid-transition are dropped entirely, leaving level, finger marker and
        // callback unchanged.
        if (this.slerper.IsSlerping())
        {
            return;
        }
        this.camera_wireframe.OnZoomOutBegin();
        this.currentLevel = level;
        switch (this.currentLevel)
        {
            case FrontendMapCameraController.Level.District:
                NGUITools.PlaySound(this.zoomToDistrictSound);
                this.PushAnalyticsClick(FrontendMapCameraController.Level.District);
                break;
            case FrontendMapCameraController.Level.Endless:
                this.ShowProgressPanel(false);
                this.FriendProgressLoading(false);
                NGUITools.PlaySound(this.zoomToBuildingSound);
                break;
        }
        // The finger marker jumps to its home immediately, while the camera moves over zoomTime
        // seconds.
        this.fingerObject.position = fingerHome.position;
        this.currentFingerHome = fingerHome.position;
        this.zoomDelegateStack.Push(this.currentZoomIn);
        this.currentZoomIn = onZoom;
        // The caller's callback becomes the slerper's finish delegate, and districtZoomInOffset is
        // passed for every level, endless included.
        CameraSlerper.OnFinishDelegate onFinishDel = new CameraSlerper.OnFinishDelegate(this.currentZoomIn);
        this.slerper.DoTransitionTo(this.districtZoomInOffset, newTransform.position, this.zoomTime, onFinishDel);
    }

    void OnLevelWasLoaded()
    {
        LevelManager.Instance.LevelTime.PauseTimeinLevel = true;
    }

    private void PushAnalyticsClick(FrontendMapCameraController.Level targetLevel)
    {
        // Only district zooms report a click; endless zooms send no analytics.
        switch (targetLevel)
        {
            case FrontendMapCameraController.Level.District:
                if (this.analyticsDispatcher_District != null)
                {
                    this.analyticsDispatcher_District.BroadcastMessage("OnClick");
                }
                break;
        }
    }

    public void OnDisable()
    {
        // Hiding the panel and stopping loading keeps friend progress from loading while the map
        // is inactive.
        this.ShowProgressPanel(false);
        this.FriendProgressLoading(false);
    }

    public void OnEnable()
    {
        this.FriendProgressLoading(true);
    }

    private void OnFinishTowerZoomOut()
    {
        this.ShowProgressPanel(true);
    }

    private void ShowProgressPanel(bool bEnable)
    {
        // Does nothing unless a panel is assigned and the friend progress list is in use.
        if ((friendProgressGlobal != null) && FriendTrackerProxy.UseFriendProgressList())
        {
            NGUITools.SetActive(friendProgressGlobal.gameObject, bEnable);
        }
    }

    private void FriendProgressLoading(bool bEnable)
    {
        if (SingletonBehaviour<FriendTrackerProxy>.Instance != null && FriendTrackerProxy.UseFriendProgressList())
        {
            if (bEnable)
            {
                SingletonBehaviour<FriendTrackerProxy>.Instance.StartBackgroundLoading();
            }
            else
            {
                SingletonBehaviour<FriendTrackerProxy>.Instance.StopBackgroundLoading();
            }
        }
    }
}
