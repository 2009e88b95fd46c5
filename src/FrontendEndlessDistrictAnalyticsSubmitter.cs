/*
 * Sends endless-mode analytics when the endless district button is clicked. It acts only for a
 * player who has finished the first twenty minutes and has not yet reached any endless level, and
 * only if no district press time is recorded yet. It then submits the press time, a
 * district-pressed event carrying the cumulative game, mission and endless times, and an event
 * with the delay between pressing the notification and pressing the district.
 */
using UnityEngine;

//sends 'user clicked endless button'
public class FrontendEndlessDistrictAnalyticsSubmitter : MonoBehaviour 
{
	void OnClick()
	{
		CustomisationPlayer custPlayer = CustomisationPlayer.GetPersistentInstance();
        if(custPlayer != null && custPlayer.HasCompletedFirstTwentyMinutes && custPlayer.EndlessHighestLevel == 0)
		{
			if(AnalyticsSubmitter.EndlessDistrictPressed != 0f)
				return; // only send the district analytics pressed event once per session

            AnalyticsSubmitter.Instance.SubmitEndlessDistrictPressed(AnalyticsSubmitter.TotalPlayTimeSec);

            AnalyticsAttributes.SessionID sessionID = new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID);
            AnalyticsSubmitter.Instance.Submit(new
                EndlessModeDistrictPressedAnalyticsEvent(
		        sessionID,
                AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime,
		        AnalyticsAttributes.CumulativeMissionTime.CurrentCumulativeTime,
		        AnalyticsAttributes.CumulativeEndlessModeTime.CurrentCumulativeTime
                ));

		    // This is computed after SubmitEndlessDistrictPressed runs, so it uses whatever press
		    // time that call leaves behind. For example, a notification at 30 s and a district
		    // press at 75 s give 45 s.
		    float timeTaken = AnalyticsSubmitter.EndlessDistrictPressed - AnalyticsSubmitter.EndlessNotificationPressed;

		    AnalyticsAttributes.EndlessTimeBetweenNotificationAndPlay timeBetweenInformer = new AnalyticsAttributes.EndlessTimeBetweenNotificationAndPlay(System.TimeSpan.FromSeconds(timeTaken));
		    AnalyticsSubmitter.Instance.Submit(new 
			    EndlessModeNotificationAndDistrictDifferenceAnalyticsEvent(
			    sessionID, timeBetweenInformer
			    ));
        }
	}
}
