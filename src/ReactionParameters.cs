/*
 * Reaction asset that selects itself for any contact. When played, it gets or creates the victim's
 * CombatController and requests a CombatReaction that pairs this asset with the contact, and it
 * always reports that the hit impacted.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReactionParameters : ScriptableObject, ReactionInterface, ReactionSelectorInterface {
	public AnimationClip AnimationToPlay;
	public float AnimationBlendTime;
	public float BreakoutTime;
	public bool Additive;
	public List<ScheduledCombatAction> Actions2;

	#region ReactionSelectorInterface
	public ReactionInterface SelectReaction(CombatContact contact) {
		return this;
	}
	#endregion

	#region ReactionInterface
	public void Play(CombatContact contact) {
		CombatController controller = contact.Victim.GetOrCreateComponent<CombatController>();
		controller.RequestReaction(new CombatReaction(this, contact));
	}

	public bool Impacted {
		get { return true; }
	}
	#endregion
}
