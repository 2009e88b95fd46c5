using UnityEngine;

/// <summary>
/// A HUD element that shows a short message spawned by mkMessage.
/// </summary>
public interface mkMessageInterface
{
	void SetMessage(string sMessage);
	void SetColour(Color cColour);
}
