using System;
using UnityEngine;

/// <summary>
/// This class is a renderer of the current combat state of Player.
/// Combat-specific animations such as Jab and Kick, and reactions to the events
/// that happen to Player, such as taking damage, are played on the same animation
/// layer (2). This class figures out when and how best to blend in the requested
/// overlapping animations to display Player in a believable way.
/// NOTE: This class manages setting animations into the appropriate layer (2),
/// and adding them to the model. It also handles setting the time to 0 on the
/// animation before blending it in, which is necessary for all of this to work properly.
/// </summary>
[AddComponentMenu("Combat/Combat Animation")]
[RequireComponent(typeof(Animation))]
public class CombatAnimation : MonoBehaviour
{
	//actions
	public Action<CombatAnimation> StartBlendingOut;
	
	//variables
	private AnimationState m_LastRequestedAnimation;
	private AnimationState m_AnimBlendingIn;
	bool m_Paused;
	CharacterFacing facing;
	
	private void Awake()
	{
		facing = gameObject.GetOrCreateComponent<CharacterFacing>();
	}
	
	//public
	/// <summary>
	/// Cross-fades into the combat animation.
	/// </summary>
	/// <param name='animClip'>
	/// An animation clip.
	/// </param>
	/// <param name='blendTime'>
	/// The amount of time in which to blend, in seconds.
	/// </param>
	public void CrossFadeCombatAnimation (AnimationClip animClip, float blendTime)
	{
		// Drops any pending blend-out callback from an earlier clip, so a replaced animation never
		// fires StartBlendingOut late.
		CancelInvoke();

		if (animClip == null) {
			return;
		}

		PrepareCombatAnim(animClip);
		
		animation.CrossFade(animClip.name, blendTime);
		
		//store the clip as the new animation to blend in gracefully
		m_AnimBlendingIn = animation[animClip.name];
		
		// Remembered separately from m_AnimBlendingIn, which is cleared once fully blended, so
		// IsAnimationPlaying and GetTimeThroughAnimation still see the clip.
		m_LastRequestedAnimation = animation[animClip.name];
		
		// Fires when the fade-out should begin, e.g. a 1.0 s clip with a 0.25 s blend calls back
		// at 0.75 s. If blendTime exceeds the clip length the delay is negative.
		Invoke("CallStartBlendingOut", animClip.length - blendTime);
	}
	
	private void CallStartBlendingOut()
	{
		if (StartBlendingOut != null) {
			StartBlendingOut(this);
		}
	}
	
	public void PlayCombatAnimation (AnimationClip animClip)
	{
		CancelInvoke();

		//make sure our clip is destined for the right layer and starts from the beginning.
		PrepareCombatAnim(animClip);
		
		//play it from the beginning
		animation.Play(animClip.name);
		
		//store it for blending
		m_AnimBlendingIn = animation[animClip.name];
		
		m_LastRequestedAnimation = animation[animClip.name];
	}
	
	public void PlayCombatAnimationIfNotPlaying (AnimationClip animClip)
	{
		if (!IsAnimationPlaying(animClip)) {
			PlayCombatAnimation(animClip);
		}
	}
	
	public void StopCombatAnimation (AnimationClip animClip)
	{
		CancelInvoke();
		animation.Stop(animClip.name);
		
		//Set the combat weight to 0 so that it can blend back in next time instead
		//of a hard switchover
		animation[animClip.name].weight = 0;
		
		// Only clears the blend target if it is the clip being stopped, leaving another clip's
		// blend running.
		if (m_AnimBlendingIn != null && m_AnimBlendingIn.clip == animClip) {
			m_AnimBlendingIn = null;
		}
	}
	
	public void PauseAnimations ()
	{
		m_Paused = true;
	}
	
	public void UnpauseAnimations ()
	{
		m_Paused = false;
		ApplyAnimationSpeed(1);
	}
	
	public float GetTimeThroughAnimation ()
	{
		// Throws if no combat animation has been requested yet, since m_LastRequestedAnimation
		// starts null.
		return m_LastRequestedAnimation.time;
	}
	
	public bool IsAnimationPlaying (AnimationClip animClip)
	{
		// Reports only the last requested clip, not whether Unity is actually still playing it.
		return m_LastRequestedAnimation != null && m_LastRequestedAnimation.clip == animClip;
	}
	
	//private
	private void LateUpdate ()
	{
		if (m_AnimBlendingIn != null) {
			BlendAnimationIn(m_AnimBlendingIn);
		}

		if (m_Paused) {
			// Reapplied every frame, since clips started while paused would otherwise run at their
			// own speed.
			ApplyAnimationSpeed(0);
		}
		
	}
	
	private void ApplyAnimationSpeed (float speed)
	{
		foreach (AnimationState anim in animation) {
			if (anim.layer == 2) {	
				anim.speed = speed;			
			}
		}
	}
	
	/// <summary>
	/// Gives the new clip whatever weight the other layer-2 clips leave unused, e.g. others summing
	/// to 0.3 leave it 0.7.
	/// </summary>
	private void BlendAnimationIn (AnimationState blendInAnimState)
	{
		bool aLayerTransitionIsInProgress = false;
		float totalcombatWeight = 0;
		
		//Check state of other combat animations to ensure proper blending
		foreach (AnimationState anim in animation) {
			// Every other layer-2 state counts, even stopped ones with weight 0, so any second
			// clip on the layer enables this.
			if (anim.layer == 2 && anim != blendInAnimState) {
					aLayerTransitionIsInProgress = true;
				totalcombatWeight += anim.weight;
			}
		}
				
		if (aLayerTransitionIsInProgress) {
			blendInAnimState.weight = 1 - totalcombatWeight;
		}
		
		// Checked before clamping, so a sum of other weights at or below 0 ends the blend.
		if (blendInAnimState.weight >= 1) {
			//we are done blending in this animation, so clear it out
			m_AnimBlendingIn = null;
		}
		
		blendInAnimState.weight = Mathf.Clamp01(blendInAnimState.weight);
	}
	
	/// <summary>
	/// This function performs several checks and edits on the combat
	/// animation before we decide to play it.
	/// </summary>
	/// <param name='animClip'>
	/// Animation clip.
	/// </param>
	private void PrepareCombatAnim (AnimationClip animClip)
	{
		//The animations only go one direction. We need to turn Player's rendering model to face in the direction that
		//the Animation needs it to face. 
		if( facing.CurrentFacing == Facing.Left){
			// Only Left and Right turn the model; other facing values keep its current rotation.
			transform.rotation = Quaternion.LookRotation(Vector3.left);
		}
		else if( facing.CurrentFacing == Facing.Right){
			transform.rotation = Quaternion.LookRotation(Vector3.right);
		}
		
		//We're adding clips here that may be AnimationManager default
		//placeholder anims so that they give appropriate results at runtime.
		if (animation[animClip.name] == null) {
			animation.AddClip(animClip, animClip.name);
		}
		
		// Must run before playing, since blending and pausing only look at layer 2.
		animation[animClip.name].layer = 2;
		
		//reset time to 0, so that the animation plays from the start
		animation[animClip.name].time = 0;
	}
}
