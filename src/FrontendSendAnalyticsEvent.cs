/*
 * Click handler that forwards a chosen pause-menu action, and whether it concerns objectives, to
 * the analytics submitter.
 */
using UnityEngine;

[AddComponentMenu("HUD/Level/FrontendSendAnalyticsEvent")]
public class FrontendSendAnalyticsEvent : MonoBehaviour
{
	/// <summary>
	/// Pause-menu actions and objective-info panels that can be reported.
	/// </summary>
	public enum PauseEventType
	{
        StartPause,
        Resume,
        Restart,
        Quit,
		ObjInfo1,
		ObjInfo2,
		ObjInfo3
	};

    public FrontendSendAnalyticsEvent.PauseEventType PauseEvent;
    public bool IsObjectivesEvent;

    void OnClick()
    {
        AnalyticsSubmitter.Instance.TriggerPauseEvent(PauseEvent, IsObjectivesEvent);
    }
}
