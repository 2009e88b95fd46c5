/*
 * Keeps the values of the last pickup (XP count, cash total, last cash amount) and the last cash
 * bag's position converted into HUD space. PlayMaker FSMs read these through the reference_
 * properties and are told of updates through FSM events. On enable it registers itself with
 * ScoreManager as the HUD updater, records the level type and notifies the FSM.
 */
using UnityEngine;

public class HUDValuesUpdater : MonoBehaviour {
	public PlayMakerFSM fsm;
	public Camera hudCamera;			// reference to the camera which will be displaying the reference bags
	private int	m_BonusXPCount 		= 0;
	private int m_BonusCashTotal 	= 0;
	private int m_LastCashBagAmount = 0;
	private Vector3 m_LastCashBagPosition = new Vector3();
	private int m_LevelType;

    /// <summary>
    /// Ratio of the HUD camera's local scale to its parent's, set once in Start and applied to
    /// converted positions; a camera at scale 1 under a parent at 0.5 gives 2.
    /// </summary>
    private float cameraIsScaledByX;
    private float cameraIsScaledByY;
	
	//need a reference to the main "game" camera in order to transform the coordinates into coordinates usable to the HUD camera.
	private Camera mainCamera;
	
	private PlayMakerFSM storedBag;
	private bool needsToNotifyStoredBag = false;
	
	public int reference_BonusXPCount
	{
		get { return m_BonusXPCount;}
	}

    public int reference_DisplayBonusXPCount
    {
        // One more than the stored XP count, for display.
        get { return m_BonusXPCount + 1; }
    }

	public int reference_BonusCashTotal 
	{
		get { return m_BonusCashTotal;}
	}

	public int reference_LastCashBagAmount
	{
		get { return m_LastCashBagAmount;}
	}

	public Vector3 reference_LastCashBagPosition
	{
		get { return m_LastCashBagPosition;}
	}
	
	public GameObject storage_LastBag
	{
		set{ 
			// Keeps the bag's FSM and flags one notification, so each assigned bag receives a
			// single NotifyPickupRefresh.
			storedBag = value.GetComponent<PlayMakerFSM>();
			needsToNotifyStoredBag = true;
		}
	}

    public int reference_LevelType
    {
        get { return m_LevelType; }
    }
	// Use this for initialization
	void Start ()
	{
		// PickupCollected needs both cameras, so it must not run before Start.
		mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		hudCamera = GameObject.Find("Camera_HUD").GetComponent<Camera>();

        cameraIsScaledByX = hudCamera.transform.localScale.x / hudCamera.transform.parent.localScale.x;
        cameraIsScaledByY = hudCamera.transform.localScale.y / hudCamera.transform.parent.localScale.y;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	
	void OnEnable()
	{
		SingletonBehaviour<ScoreManager>.Instance.hudUpdater = this;

        // Campaign maps to 0 and endless to 1; any other level type keeps the previous value,
        // which starts at 0.
        if (SingletonBehaviour<LevelManager>.Instance.CurrentLevelType == LevelType.Campaign)
        {
            m_LevelType = 0;
        }
        else if (SingletonBehaviour<LevelManager>.Instance.CurrentLevelType == LevelType.Endless)
        {
            m_LevelType = 1;
        }
		NotifyLevelTypeSet();
	}

    void OnDestroy()
    {
        if (SingletonBehaviour<ScoreManager>.Instance != null)
        {
            SingletonBehaviour<ScoreManager>.Instance.hudUpdater = null;
        }
    }

	
	public void PickupCollected( int xpCount , int cashTotal , int lastCashAmount , GameObject pickup)
	{
		storage_LastBag = pickup;
		m_BonusXPCount = xpCount;
		m_BonusCashTotal = cashTotal;
		m_LastCashBagAmount = lastCashAmount;
		
		// World position goes to screen space through the main camera, then back to world space
		// through the HUD camera; the screen z is the depth from the main camera and is reused as
		// the HUD camera distance before the x and y scaling.
		m_LastCashBagPosition = mainCamera.WorldToScreenPoint( pickup.transform.position);
		m_LastCashBagPosition = hudCamera.ScreenToWorldPoint( m_LastCashBagPosition);
        m_LastCashBagPosition.x = m_LastCashBagPosition.x * cameraIsScaledByX;
        m_LastCashBagPosition.y = m_LastCashBagPosition.y * cameraIsScaledByY;
		
		NotifyPickupRefresh();
		
	}
	
	private void NotifyPickupRefresh()
	{
		// The HUD FSM is notified on every pickup; the stored bag only while its flag is set.
		if( fsm != null)
		{
			fsm.Fsm.Event("NotifyPickupRefresh");
		}
		
		if( storedBag != null && needsToNotifyStoredBag)
		{
			storedBag.Fsm.Event("NotifyPickupRefresh");
			needsToNotifyStoredBag = false;
		}
	}

	private void NotifyLevelTypeSet()
	{
		if(fsm != null)
		{
			fsm.Fsm.Event("NotifyLevelTypeSet");
		}
	}
	
}
