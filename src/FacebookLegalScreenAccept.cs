/*
 * When the accept control is clicked, submits a legal-response analytics event with the accepted
 * flag set to true, along with the session ID, country territory and cumulative game, mission and
 * endless-mode times.
 */
using UnityEngine;

[AddComponentMenu("Facebook/Facebook Legal Accept")]
public class FacebookLegalScreenAccept : MonoBehaviour
{
	private void OnClick()
	{
		AnalyticsSubmitter.Instance.Submit(new FacebookLegalResponseAnalyticsEvent(AnalyticsAttributes.SessionID.CurrentID, new AnalyticsAttributes.FacebookAcceptedLegalText(true), new AnalyticsAttributes.Territory(LocaleManager.CurrentCountryISO), AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime, AnalyticsAttributes.CumulativeMissionTime.CurrentCumulativeTime, AnalyticsAttributes.CumulativeEndlessModeTime.CurrentCumulativeTime));
	}
}
