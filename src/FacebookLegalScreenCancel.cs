/*
 * On click, submits the same legal-response analytics event as the accept control but with the
 * accepted flag false, so declines carry the same session, territory and timing attributes.
 */
using UnityEngine;

[AddComponentMenu("Facebook/Facebook Legal Cancel")]
public class FacebookLegalScreenCancel : MonoBehaviour
{
	private void OnClick()
	{
		AnalyticsSubmitter.Instance.Submit(new FacebookLegalResponseAnalyticsEvent(AnalyticsAttributes.SessionID.CurrentID, new AnalyticsAttributes.FacebookAcceptedLegalText(false), new AnalyticsAttributes.Territory(LocaleManager.CurrentCountryISO), AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime, AnalyticsAttributes.CumulativeMissionTime.CurrentCumulativeTime, AnalyticsAttributes.CumulativeEndlessModeTime.CurrentCumulativeTime));
	}
}
