/*
 * Runs Facebook sign-in and sign-out through FacebookProxy callbacks and reports results to a
 * PlayMaker state machine, the player's Facebook state container and analytics. Sign-in chains
 * asynchronous steps: an explicit login, a soft check for the publish permission, and a permission
 * request only when that check finds it missing. Every sign-in path ends in SignalLoginComplete,
 * which sends the FSM event, records a successful login, submits analytics and requests the
 * profile's gender. Sign-out sends an FSM event and analytics, and logs the friend tracker out on
 * success.
 */
using UnityEngine;
using System;
using System.Collections;

[AddComponentMenu("Frontend/Sign in on Facebook Button")]
public class FrontendFacebookSignInButton : MonoBehaviour
{
	public PlayMakerFSM fsm;
	public float EditorSleepTime;
	
	/// <summary>
	/// This reads from the state container and reports false when none is available; assignments
	/// are discarded.
	/// </summary>
	public bool HasEverLoggedInToFacebook
	{
		get
		{
			PlayerFacebookStateContainer facebookContainer = FacebookHistoryServiceLocator.GetFacebookStateContainer();
			if (facebookContainer != null)
			{
				return facebookContainer.HasLoggedIntoFacebook;
			}
			return false;
		}
		set {}
	}
	
	public bool HasBeenAwardedFacebookIncentive
	{
		get
		{
			PlayerFacebookStateContainer facebookContainer = FacebookHistoryServiceLocator.GetFacebookStateContainer();
			if (facebookContainer != null)
			{
				return facebookContainer.HasBeenAwardedFacebookIncentive;
			}
			return false;
		}
		// Only assigning true has an effect: it records the award on the container, and nothing
		// happens without a container.
		set
		{
			if (value)
			{
				PlayerFacebookStateContainer facebookContainer = FacebookHistoryServiceLocator.GetFacebookStateContainer();
				if (facebookContainer != null)
				{
					facebookContainer.AwardedFacebookLoginIncentive();
				}
			}
		}
	}
	
	void Awake()
	{
	}

	public void SignIn()
	{
		// When already logged in it returns with no callback, FSM event or analytics.
		if (FacebookProxy.Instance.IsLoggedIn)
		{
			return;
		}
		
		FacebookProxy.Instance.StartExplicitLogin( delegate(bool succeeded, string error)
			{
				if (succeeded)
				{
					//first ask for full publish permissions. Cannot assume "publish_actions" permission exists when signing in like this. So keep it explicit
					FacebookProxy.Instance.StartSoftPermissionCheck( new string[]{"publish_actions"}, delegate(bool alreadyHasPermission, string softCheckError)
						{
							if (!alreadyHasPermission)
							{
								FacebookProxy.Instance.StartRequestPermissions( new string[]{"publish_actions"}, delegate(bool publishPermissionSuccess, string publishRequestError)
									{
										SignalLoginComplete(succeeded, publishPermissionSuccess);
									} );
							}
							else
							{
								SignalLoginComplete(succeeded, true);
							}
						} );
				}
				else
				{
					SignalLoginComplete(false, false);
				}
			} );
	}
	
	private void SignalLoginComplete(bool loginSuccess, bool withFullPublishPermissions)
	{
		if (fsm != null)
		{
			if (loginSuccess)
			{
				fsm.SendEvent("Facebook_Login_Success");
			}
			else
			{
				fsm.SendEvent("Facebook_Login_Error");
			}
		}
		
		// The login is recorded only on success, but the analytics event and the profile request
		// below run for failed attempts too.
		if (loginSuccess)
		{
			PlayerFacebookStateContainer facebookContainer = FacebookHistoryServiceLocator.GetFacebookStateContainer();
			if (facebookContainer != null)
			{
				facebookContainer.LoggedIntoFacebook();
			}
		}
		
		AnalyticsSubmitter.Instance.Submit(new FacebookLoginAnalyticsEvent(AnalyticsAttributes.SessionID.CurrentID, new AnalyticsAttributes.FacebookActionSuccess(loginSuccess),
			AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime,
			AnalyticsAttributes.CumulativeMissionTime.CurrentCumulativeTime,
		 	AnalyticsAttributes.CumulativeEndlessModeTime.CurrentCumulativeTime));
		GetUserProfileData();	
	}
	
	public void SignOut()
	{
		// This mirrors SignIn: when not logged in, nothing is sent or submitted.
		if (!FacebookProxy.Instance.IsLoggedIn)
		{
			return;
		}
		
		FacebookProxy.Instance.StartExplicitLogout( delegate(bool succeeded, string error)
			{
				// The FSM is signalled before the friend tracker logout and the analytics
				// submission.
				SignalLogoutComplete(succeeded);
				if (succeeded)
				{
					SingletonBehaviour<FriendTrackerProxy>.Instance.Logout();
				}
				AnalyticsSubmitter.Instance.Submit(new FacebookLogoutAnalyticsEvent(AnalyticsAttributes.SessionID.CurrentID, new AnalyticsAttributes.FacebookActionSuccess(succeeded),
				AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime,
				AnalyticsAttributes.CumulativeMissionTime.CurrentCumulativeTime,
		        AnalyticsAttributes.CumulativeEndlessModeTime.CurrentCumulativeTime));
			} );
	}
	
	private void SignalLogoutComplete(bool succeeded)
	{
		if (fsm != null)
		{
			if (succeeded)
			{
				fsm.SendEvent("Facebook_Logout_Success");
			}
			else
			{
				fsm.SendEvent("Facebook_Logout_Error");
			}
		}
	}
	
	private void GetUserProfileData()
	{
		FacebookProxy.Instance.StartGetProfileData(null,
			new string[]{"gender"},
			new Action<System.Collections.IDictionary>(OnGetProfileDataComplete));
	}
	
	private void	OnGetProfileDataComplete( System.Collections.IDictionary result )
	{
		// A null result, or one without a gender key, submits nothing.
		if (result == null)
			return;
		
		if ( result.Contains ("gender"))
		{
			string gender = result["gender"].ToString();
			AnalyticsSubmitter.Instance.SubmitFacebookGender(gender);
		}
	}
}
