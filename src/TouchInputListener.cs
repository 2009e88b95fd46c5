using UnityEngine;

/// <summary>
/// Receives one finger's touch from InputFacade, in screen pixels.
/// </summary>
public interface TouchInputListener
{
	void OnTouchBegan(Vector2 screenPosition);
	void OnTouchMoved(Vector2 screenPosition);
	void OnTouchEnded(Vector2 screenPosition);
}
