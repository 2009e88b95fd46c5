/*
 * Shows notifications one at a time. A request made while none is showing is shown at once by
 * sending OnClick to its object, and others wait in order. Once OnNotificationDone clears the
 * flag, Update shows the oldest waiting one, at most one per frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class FrontendNotificationQueue : MonoBehaviour {
	
	private List<GameObject> notificationsTriggeredOnClick = new List<GameObject>();
	private bool isNotificationOnScreen;
	
	public bool IsNotificationOnScreen {
		get { return isNotificationOnScreen; }
	}
	
	public int OutstandingNotifications {
		get { return notificationsTriggeredOnClick.Count; }
	}
	
	/// <summary>
	/// Looks up the object named NotificationQueue; returns null if it is missing or has no
	/// FrontendNotificationQueue.
	/// </summary>
	public static FrontendNotificationQueue GetFromNotificationQueue()
	{
		string cName = "NotificationQueue";
		GameObject cGameObject = GameObject.Find( cName );
		if ( cGameObject != null )
		{
			FrontendNotificationQueue cComponent = cGameObject.GetComponent<FrontendNotificationQueue>();
			if ( cComponent == null )
			{
				return null;
			}
			return cComponent;
		}
		else
		{
			return null;
		}
	}
	
	public void AddNotificationTriggeredOnClick(GameObject gameObj)
	{
		if (isNotificationOnScreen)
			notificationsTriggeredOnClick.Add(gameObj);
		else
			PutNotificationOnScreen(gameObj);
	}
	
	public void OnNotificationDone()
	{
		isNotificationOnScreen = false;
	}
	
	private void PutNotificationOnScreen(GameObject gameObj)
	{
		isNotificationOnScreen = true;
		gameObj.SendMessage("OnClick");
	}
	
	void Start () {
	}
	
	void Update () {
		if (!isNotificationOnScreen && notificationsTriggeredOnClick.Count > 0)
		{
			GameObject gameObj = notificationsTriggeredOnClick[0];
			notificationsTriggeredOnClick.Remove(gameObj);
			PutNotificationOnScreen(gameObj);
		}
	}
}
