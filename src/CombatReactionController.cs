/*
 * Plays hit reactions on its object. Additive reactions only schedule their actions. Other
 * reactions replace the current one, cross-fade its clip and start a breakout window, and for
 * non-looping clips they invoke FinishReaction after the clip's length. Awake must run first,
 * because it fetches or creates the controllers that every method uses.
 */
using UnityEngine;

[AddComponentMenu("Combat/Reaction controller")]
[RequireComponent(typeof(CombatAnimation))]
public class CombatReactionController : MonoBehaviour {

	public System.Action<CombatReaction> ReactionStarted;
	public System.Action<CombatReaction> ReactionFinished;
	private CombatAnimation m_CombatAnimation;
	private CombatBreakoutController m_BreakoutController;
	private ActionController m_ActionController;
	private CombatReaction m_CurrentReaction;

	public CombatReaction CurrentReaction {
		get {
			return m_CurrentReaction;
		}
	}

	/// <summary>
	/// A stored reaction counts only while the breakout controller still reports active.
	/// </summary>
	public bool IsReacting() {
		return m_CurrentReaction != null && m_BreakoutController.IsActive ();
	}

	public void Interrupt() {
		if (!IsReacting ()) {
			return;
		}
		m_BreakoutController.CancelAction ();
		m_ActionController.FinishAllActions (true);
		m_CurrentReaction = null;
	}

	public void PlayReaction(CombatReaction reaction) {
		if (reaction.ReactionParameters.Additive) {
			m_ActionController.ScheduleCombatActions(reaction.ReactionParameters.Actions2, reaction);
			if (ReactionStarted != null) {
				ReactionStarted (reaction);
			}
			return;
		}
		m_CurrentReaction = reaction;
		m_ActionController.FinishAllActions (true);
		m_ActionController.ScheduleCombatActions(reaction.ReactionParameters.Actions2, reaction);
		// If the action calls left a different current reaction, this one stops here, before any
		// timers, breakout or animation are touched.
		if (m_CurrentReaction != reaction) {
			return;
		}
		CancelInvoke ();
		m_BreakoutController.CancelAction ();
		StopAllAudio ();
		float animationTime;
		
		if(reaction.ReactionParameters.AnimationToPlay.wrapMode == WrapMode.Loop)
		{
			// A looping clip gets -1, so no FinishReaction is invoked. A one-shot clip of 1.2 s is
			// finished after 1.2 s.
			animationTime = -1.0f;
		}
		else
		{
			animationTime = reaction.ReactionParameters.AnimationToPlay.length;
		}
		
		if (animationTime > 0.0) {
			Invoke ("FinishReaction", animationTime);
		}
		m_CombatAnimation.CrossFadeCombatAnimation (reaction.ReactionParameters.AnimationToPlay, reaction.ReactionParameters.AnimationBlendTime);
		m_BreakoutController.ScheduleAction (animationTime, reaction.ReactionParameters.BreakoutTime);
		if (ReactionStarted != null) {
			ReactionStarted (reaction);
		}
	}

	/// <summary>
	/// Listeners receive the current reaction, which may already be null. Actions are finished with
	/// false here, unlike the true used on replacement or interrupt.
	/// </summary>
	private void FinishReaction() {
		if (ReactionFinished != null) {
			ReactionFinished (m_CurrentReaction);
		}

        if (m_CurrentReaction != null)
        {
		    m_ActionController.FinishAllActions(false);
        }

		m_CurrentReaction = null;
	}

	private void Awake() {
		m_CombatAnimation = GetComponent<CombatAnimation> ();
		m_BreakoutController = gameObject.GetOrCreateComponent<CombatBreakoutController> ();
		m_ActionController = gameObject.GetOrCreateComponent<ActionController>();
	}

	private void StopAllAudio() {
		
		var health = GetComponent<CombatHealth> ();
		if (health != null && health.IsDead) {
			return;
		}

		AudioSource[] allAudios = GetComponents<AudioSource>();
		if (allAudios == null) {
			return;
		}
		foreach(AudioSource audio in allAudios) {
			audio.Stop();
		}
	}
}
