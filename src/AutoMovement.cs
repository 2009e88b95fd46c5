/*
 * Drives a scripted walk to the right until the object's x reaches a target, then reports
 * completion. StartMove stores the callback and the stop x, tags the character, and starts two
 * coroutines. Move turns the character to face right if needed and starts the forward animation.
 * CheckStop polls the position after each physics step and calls StopMove once x is at or past the
 * target. StopMove runs the callback, clears the tag and returns to idle.
 */
using UnityEngine;
using System.Collections;
using SmoothMoves;

[AddComponentMenu("Movement/Auto Movement")]
[RequireComponent(typeof(CharacterFacing))]
public class AutoMovement : MonoBehaviour 
{
	[ObjectAsType("Parameters/Names/CharacterTags")]
	public CharacterTag AutoMovementTag;
	
	public AnimationClip TurnAnim;
	public AnimationClip MoveForwardAnim;
	public AnimationClip IdleAnim;
	
	public float AnimBlendTime = .06f;
	
	public delegate void MoveDoneDelegate();

	private CharacterFacing facing;
	
	private float stopX;
	
	private CharacterTagsComponent tagComp;

	private MoveDoneDelegate moveDone;

	//==========================================================
	protected void Start() 
	{
		facing = GetComponent<CharacterFacing>();
		
		tagComp = GetComponent<CharacterTagsComponent>();
	}
	
	/// <summary>
	/// If the character is already at or right of stopLocation_X, CheckStop's first check fails and
	/// StopMove fires within this call.
	/// </summary>
	public void StartMove(float stopLocation_X, MoveDoneDelegate moveDoneDel)
	{
		moveDone = moveDoneDel;
		
		// Set the movement tag for other subsystems.
		if(AutoMovementTag != null && tagComp != null && tagComp.HasTag(AutoMovementTag) == false)
		{
			tagComp.AddTag(AutoMovementTag);
		}
		
		stopX = stopLocation_X;
		StartCoroutine(Move());
		StartCoroutine(CheckStop());
	}
	
	public void StopMove()
	{
		if(moveDone != null)
		{
			moveDone();
		}
		
		// Clear the movement tag for other subsystems.
		if(AutoMovementTag != null && tagComp != null && tagComp.HasTag(AutoMovementTag) == true)
		{
			tagComp.RemoveTag(AutoMovementTag);
		}
		
		gameObject.PlayAnimation(IdleAnim, 1, AnimBlendTime);
	}
	
	private IEnumerator Move()
	{
		if(facing.CurrentFacing != Facing.Right)
		{			
			gameObject.PlayAnimation(TurnAnim, 1, AnimBlendTime);
			yield return new WaitForSeconds(TurnAnim.length);
			
			transform.rotation = Quaternion.LookRotation(Vector3.right);

		}

		gameObject.PlayAnimation(MoveForwardAnim, 1, AnimBlendTime);
	}
	
	private IEnumerator CheckStop()
	{
		while(transform.position.x < stopX)
		{
			yield return new WaitForFixedUpdate();
		}	
		
		StopMove();
	}
}
