/*
 * Sends endless-prompt click analytics. It skips when EndlessNotificationPressed is already
 * nonzero; otherwise it submits the total play time and an event with the session and cumulative
 * game, mission and endless times.
 */
using UnityEngine;

public class FrontendEndlessPromptAnalyticsSubmitter : MonoBehaviour
{
	private void OnClick()
	{
		if (AnalyticsSubmitter.EndlessNotificationPressed != 0f)
		{
			return;
		}
		AnalyticsSubmitter.Instance.SubmitEndlessNotificationPressed(AnalyticsSubmitter.TotalPlayTimeSec);
		AnalyticsAttributes.SessionID sessionID = new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID);
		AnalyticsSubmitter.Instance.Submit(new EndlessModeNotificationPressedAnalyticsEvent(sessionID, AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime, AnalyticsAttributes.CumulativeMissionTime.CurrentCumulativeTime, AnalyticsAttributes.CumulativeEndlessModeTime.CurrentCumulativeTime));
	}
}
