using UnityEngine;

/// <summary>
/// Asset under Resources/Weapon/&lt;subfolder&gt;/ naming the idle animations a frontend character
/// plays while holding a weapon: the launch clip once, then the idle clip on a loop.
/// </summary>
public class EquipmentParameters : ScriptableObject
{
	public AnimationClip equipmentIdleLaunchAnim;
	public AnimationClip equipmentIdleAnim;
}
