/*
 * Told, with screen positions, when a held touch starts and ends.
 */
using UnityEngine;

public interface HoldListener
{
	void OnHoldStarted(Vector2 screenPosition);
	void OnHoldEnded(Vector2 screenPosition);
}
