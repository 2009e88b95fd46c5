using UnityEngine;

public class PlayerBlock : MonoBehaviour
{
	public enum Side
	{
		Unknown = 0,
		Left = 1,
		Right = 2,
	}
	
	public Side playerSide;
	
	public float Width = 1;
	
	void Awake()
	{
		// Starts disabled; the wall only pushes once something enables it.
		enabled = false;
	}
	
	void Update()
	{
		PlayerController player = PlayerController.LocalPlayer;
		if(player == null)
		{
			return;
		}
		
		//Calculate the player side on first update based on players original position.
		if(playerSide == Side.Unknown)
		{
			// A player exactly at the wall's x counts as Right.
			playerSide = (player.transform.position.x < transform.position.x ? 
							Side.Left : Side.Right);
		}

		//playerSide is now assigned a direction so do some calulations.
		//LEFT
		if(playerSide == Side.Left)
		{
			// Wall at x 10 with Width 1: a Left player is held at x 9 or less.
			player.transform.SetX(Mathf.Min(player.transform.position.x, 
										transform.position.x - Width));
		}
		
		if(playerSide == Side.Right)
		{
			player.transform.SetX(Mathf.Max(player.transform.position.x, transform.position.x + Width));
		}
	}	
}
