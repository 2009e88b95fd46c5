using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One input of a combo as the player is shown it: the gesture's sprite, the attack tags that
/// perform it, the player height it needs first (shown with the direction pad) and the height it
/// leaves the player at.
/// </summary>
public class InputInstruction : ScriptableObject
{
	public enum PlayerHeight
	{
		Unset,
		Normal,
		Floor,
		Aerial,
	}

	public List<AttackTag> tags = new List<AttackTag>();
	public PlayerHeight modifierRequired = PlayerHeight.Unset;
	public PlayerHeight result = PlayerHeight.Unset;
	public string spriteName;
	public string dPadSpriteName;
}
