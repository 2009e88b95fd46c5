using UnityEngine;

public interface TapListener
{
	/// <summary>
	/// Sent for every finished tap, before it is known to be a single or a double tap.
	/// </summary>
	void OnTapDetected(Vector2 screenPosition);
	void OnSingleTapDetected(Vector2 screenPosition);
	void OnDoubleTapDetected(Vector2 screenPosition);
}
