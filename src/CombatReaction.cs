/*
 * Pairs the reaction settings chosen for a hit with the contact that caused it; Victim and Attack
 * are read through the stored contact, so both need it set.
 */
using UnityEngine;

public class CombatReaction : CombatContextInterface, CombatContactProvider {
	public CombatReaction(ReactionParameters rctParams, CombatContact contact) {
		ReactionParameters = rctParams;
		Contact = contact;
	}

	public ReactionParameters ReactionParameters 
    { 
        get; 
        private set; 
    }


	public CombatContact Contact 
    { 
        get; 
        private set; 
    }

	public GameObject Victim { get { return Contact.Victim; } }
	public CombatAttack Attack { get { return Contact.Attack; } }
}
