/*
 * Gates entry into the app on the terms flow. Start registers three notifications that call this
 * object's methods by name, then opens the terms session. A pending-dialog notice makes Update
 * show the terms UI once, and either criteria result fires the LoadSplashScreen FSM event.
 */
using UnityEngine;

using P31.ThirdPartyServices;

public class TermsSDK_BridgeTrigger : MonoBehaviour {
	
	private bool isEnabled;
	private bool triggered;
	private bool canShowUITerms;
	private bool termsAccepted;
	public PlayMakerFSM fsm;
	
	private void OnEnable()
	{
		isEnabled = true;
		triggered = false;
		canShowUITerms = false;
		termsAccepted = false;
	}
	
	// Use this for initialization
	void Start () {
		// In the editor the terms session is skipped and the app continues at once.
		if (Application.isEditor)
		{
			ContinueIntoApp();
			return;
		}
		// Notifications reach this object through its GameObject name and these method names, so
		// both must match the public handlers below.
		PopTheOfferTerms.registerForTermsNotification(PopTheOfferTerms.AgeVerificationCallbackIdentifier.PENDINGDIALOGDISPLAY, 
													gameObject.name, "OnTermsPendingDialogDisplay");
		
		PopTheOfferTerms.registerForTermsNotification(PopTheOfferTerms.AgeVerificationCallbackIdentifier.CRITERIAMET, 
													gameObject.name, "OnTermsCriteriaMet");
		
		PopTheOfferTerms.registerForTermsNotification(PopTheOfferTerms.AgeVerificationCallbackIdentifier.CRITERIANOTMET, 
													gameObject.name, "OnTermsCriteriaNotMet");
												
		PopTheOfferTerms.initialiseTermsSession(false, false, PopTheOfferTerms.ComplianceLevel.FULLY_COMPLIANT);
	}
	
	private void OnDisable()
	{
		isEnabled = false;
		triggered = false;
	}
	
	// Update is called once per frame
	void Update () {
	
		if (isEnabled == false)
			return;
		
		if (canShowUITerms == true && termsAccepted == false)
		{
			PopTheOfferTerms.showTermsUI();
			// termsAccepted only records that the UI was shown, so it isn't shown again every
			// frame.
			termsAccepted = true;
		}
	}
	
	public void OnTermsPendingDialogDisplay(string message)
	{
		canShowUITerms = true;
	}
	
	public void OnTermsCriteriaMet(string message)
	{
		ContinueIntoApp();
	}
	
	public void OnTermsCriteriaNotMet(string message)
	{
		ContinueIntoApp();
	}
	
	private void ContinueIntoApp()
	{
		if (fsm != null)
		{
			fsm.Fsm.Event("LoadSplashScreen");
		}
	}
}
