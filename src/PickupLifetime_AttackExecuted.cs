/*
 * Counts qualifying hits landed through the owner's strike controller and keeps a pickup valid
 * until the count reaches a limit. A hit qualifies when the attacker has the definition's
 * character tag and the attack shares at least one tag with the definition. Reset moves the
 * subscription to a new owner, zeroes the count and decides whether the durability multiplier
 * applies.
 */
using UnityEngine;

public class PickupLifetime_AttackExecuted : IPickupLifetime
{
	private PickupLifetimeDef_AttackExecuted def;
	private int currentNumAttack;
	private CombatStrikeController strikeController;
	private CustomisationPlayer player;

	/// <summary>
	/// Set only by Reset, so it stays false until the first Reset.
	/// </summary>
	private bool isPlayer;
	
	public PickupLifetime_AttackExecuted(PickupLifetimeDef_AttackExecuted def, GameObject owner)
	{
		this.def = def;
		player = CustomisationPlayer.GetPersistentInstance();
		
		strikeController = owner.GetOrCreateComponent<CombatStrikeController>();
		strikeController.StrikeImpacted += AttackImpacted;
		strikeController.StrikeMissed += AttackMissed;
	}
	
	public void TearDown()
	{
		strikeController.StrikeImpacted -= AttackImpacted;
		strikeController.StrikeMissed -= AttackMissed;
		strikeController = null;
	}
	
	public void AttackMissed(CombatContact contact)
	{
	}
	
	public void AttackImpacted(CombatContact contact)
	{
		if(!contact.Attack.Attacker.CompareTag(def.CharacterTag))
		{
			return;
		}

		if(!ValidAttack(contact.Attack.AttackParameters))
		{
			return;
		}
	
		currentNumAttack++;
	}
	
	public virtual void Reset(GameObject owner)
	{
		// Unsubscribing from the old controller first keeps hits from being counted through both
		// controllers, or twice when Reset repeats on the same owner.
		if(strikeController != null)
		{
			//Clean up 
			strikeController.StrikeImpacted -= AttackImpacted;
			strikeController.StrikeMissed -= AttackMissed;
		}
		
		//Set up
		strikeController = owner.GetOrCreateComponent<CombatStrikeController>();
		strikeController.StrikeImpacted += AttackImpacted;
		strikeController.StrikeMissed += AttackMissed;
		
		currentNumAttack = 0;

		PlayerController playerController = owner.GetComponent<PlayerController>();
		if (playerController != null)
			isPlayer = true;
		else
			isPlayer = false;
	}

	public bool IsValid()
	{
		int maxAttack = def.MaxNumAttack;

		if (player != null && isPlayer)
		{
			// Example: a limit of 5 with multiplier 1.5 gives 7.5, which is truncated to 7, so the
			// pickup stays valid until the seventh qualifying hit.
			float attack = maxAttack * player.GetDurabilityMultiplier();
			maxAttack = (int)attack;
		}

		return currentNumAttack < maxAttack;
	}
	
	private bool ValidAttack(AttackParameters attack)
	{
		foreach(var defTag in def.AttackTags)
			foreach(var attTag in attack.TagsNew)
				if(defTag == attTag)
					return true;
			
		return false;
	}
}
