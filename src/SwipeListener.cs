/// <summary>
/// Is told when a swipe of a given type begins and ends.
/// </summary>
public interface SwipeListener
{
	void OnSwipeBegin(SwipeType swipeType);
	void OnSwipeEnd(SwipeType swipeType);
}
