/*
 * Each frame sets CurrentFacing from yaw: strictly between 0 and 180 is Right (90), otherwise Left
 * (0, 270).
 */
using UnityEngine;

[AddComponentMenu("Character/Facing")]
public class CharacterFacing : MonoBehaviour 
{
	[System.NonSerialized]
	public Facing CurrentFacing;
	
	private void Update() 
	{
		CurrentFacing = 	transform.eulerAngles.y > 0f && 
							transform.eulerAngles.y < 180f ? Facing.Right : Facing.Left;
	}
}
