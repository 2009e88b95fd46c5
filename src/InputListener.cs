/*
 * Receives mouse and touch input, returns a bool for each event, and reports a priority.
 */
using UnityEngine;

public interface InputListener
{
	bool HandleMouse(MouseInput mouse);
	bool HandleTouch(Touch touch);
	int GetPriority();
}
