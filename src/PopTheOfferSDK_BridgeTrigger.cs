/*
 * Opens the offers session at Start. Each time the component is enabled, it shows the offers UI
 * once after DelayBeforeStart seconds of real time. Disabling hides the UI and re-arms the
 * trigger.
 */
using UnityEngine;

using P31.ThirdPartyServices;

public class PopTheOfferSDK_BridgeTrigger : MonoBehaviour {
	
	public float DelayBeforeStart = 30.0f;
	
	private float startTime;
	private bool isEnabled;
	private bool triggered;
	
	private void OnEnable()
	{
		// Uses real time, so the delay keeps counting even when Time.timeScale is zero.
		startTime = Time.realtimeSinceStartup;
		isEnabled = true;
		triggered = false;
	}
	
	// Use this for initialization
	void Start () {
		PopTheOfferSDK.initialiseOffersSession("universal", PopTheOfferSDK.OffersInterfaceOrientationMask.OffersInterfaceOrientationMaskLandscapeAll, BuildPublisherSettings.GetPopTheOfferAndroidStore());
		PopTheOfferSDK.setOffersUpdateMethod(PopTheOfferSDK.OffersUIUpdateMethod.Timer);
	}
	
	private void OnDisable()
	{
		isEnabled = false;
		triggered = false;
		PopTheOfferSDK.deactivateOffersUI();
	}

	// Update is called once per frame
	void Update () {
	
		if (isEnabled == false)
			return;
		
		// With the default of 30, the UI appears on the first frame at least 30 seconds after
		// OnEnable, and triggered stops it from repeating.
		if (triggered == false && Time.realtimeSinceStartup - startTime >= DelayBeforeStart)
		{
			PopTheOfferSDK.activateOffersUI(PopTheOfferSDK.OffersCornerToDisplayFrom.BottomLeft);
			triggered = true;
		}
	}
}
