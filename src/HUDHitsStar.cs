/*
 * Starts the hits star full and empties it once the local player's CombatHealth raises
 * DamageTaken; OnDestroy removes the same handler.
 */
using UnityEngine;

public class HUDHitsStar : HUDStatStar
{	
	void Start()
	{
		GameObject playerObject = PlayerController.LocalPlayer != null ? PlayerController.LocalPlayer.gameObject : null;
		if (playerObject != null)
		{
			CombatHealth health = playerObject.GetComponent<CombatHealth>();
			health.DamageTaken += RecalculateFill;
		}
		
		SetFill(1f);
	}
		
	private void RecalculateFill(CombatHealth health, float damageTaken)
	{
		// Any damage empties the star, whatever the amount, and nothing here sets it back to full.
		SetFill(0f);
	}
	
	void OnDestroy()
	{
		if (PlayerController.LocalPlayer == null)
		{
			return;
		}
		
		GameObject playerObject = PlayerController.LocalPlayer.gameObject;
		if (playerObject != null)
		{
			CombatHealth health = playerObject.GetComponent<CombatHealth>();
			health.DamageTaken -= RecalculateFill;
		}
	}	
}
