/// <summary>
/// Singleton behaviour with no members beyond those of its base class.
/// </summary>
public class FriendXProgressList : SingletonBehaviour<FriendXProgressList>
{ 
}
