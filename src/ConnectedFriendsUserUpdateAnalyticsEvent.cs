/// <summary>
/// User-profile update of the number of Facebook friends who play (-1 for none). It goes through
/// SubmitUserUpdateEvent, not SubmitEvent.
/// </summary>
public class ConnectedFriendsUserUpdateAnalyticsEvent : AnalyticsEvent
{
	private const string EventName = "User";

	public ConnectedFriendsUserUpdateAnalyticsEvent(AnalyticsAttributes.ConnectedFriends connectedFriends)
		: base(EventName, new IAnalyticsEventAttribute[]
		{
			connectedFriends,
		})
	{
	}

	public override void Submit(IAnalyticsSolutionProvider provider)
	{
		provider.SubmitUserUpdateEvent(this);
	}
}
