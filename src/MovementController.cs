using System;
using System.Collections;
using UnityEngine;


[AddComponentMenu("Character/Movement Controller")]
public class MovementController : MonoBehaviour {

	const int MoveAnimLayer = 1;
	// ANIMATIONS

	public float CombatRangeMaxOffset = 0.0f;
	
	public AnimData StepForwardAnim;
	public AnimData StepBackwardAnim;
	public AnimData BackoffToFormationAnim;
	public AnimData MoveIntoFormationAnim;
	public AnimData MoveIntoAttackAnim;
	public AnimData IdleAnim;

	// How far we can be from our target before starting to move closer
	public float MinDistanceForAttackMove = 0;
	
	// Internal
	private bool moveCloseForAttack;
	private float attackDistance;
	
	private Transform opponent;
	// When set true - our z position is held at LanePositioning.z in LateUpdate
	private bool FixupLanePosition = false;
	private Vector3 LanePositioning;

	// How close we will get to our opponent before we stop trying to close the gap. (assigned to dist from player)
	public float MoveOffset = 0.3f;
	public string OpponentTag = "Player";
	
	// 	How quickly we move towards and away from our opponent
	public float CombatMoveSpeed = 1.0f;

	// Character will only move towards and away from enemy between these ranges
	private float minSafeZoneFromOpponent = 2.0f;
	private float maxSafeZoneFromOpponent = 4.0f;
	
	private Vector3 moveLocation;
	private bool backOffToFormation;
	private bool ConsiderMoving = true; //< Movement is only evaluated while this is true.
	private bool moveIntoFormation = true;
	/// <summary>
	/// Count of disable tokens. Movement is not evaluated while it is above zero, and it never
	/// drops below zero.
	/// </summary>
	private	int Disabled = 0;
	
	System.Action MoveCompleteCallback;
	System.Action SpecialMoveEndedCallback = () => { };

	#region Public Properties
	
	public float MinSafeZoneFromOpponent 	{ get { return minSafeZoneFromOpponent;} }
	public float MaxSafeZoneFromOpponent 	{ get { return maxSafeZoneFromOpponent;} }
	public bool IsBackingOff				{ get { return backOffToFormation;		} }
	#endregion
	
	#region Public Methods
	
	void Awake()
	{
		Disabled = 0;
		FindOpponent();
	}

	void Start()
	{
		moveIntoFormation = true;
		gameObject.PlayAnimation(IdleAnim.Anim, 0, IdleAnim.BlendTime);
		StopAllCoroutines();
		StartCoroutine(UpdateMovement());
	}
	
	void OnEnable()
	{
		StartCoroutine(UpdateMovement());
	}
	
	void OnDisable()
	{
		StopAllCoroutines();
		// Stopping coroutines ends any Move in progress. Idle is forced only when no token is
		// held, so a running special move animation keeps playing.
		if (Disabled == 0)
		{
			StopMove();
		}
	}

	public void AddDisabledToken()
	{
		Disabled++;
	}
	
	public void RemoveDisabledToken()
	{
		if (Disabled > 0)
		{
			Disabled--;
		}
	}

	public void SetCombatSpeed(float inSpeed)
	{
		CombatMoveSpeed = inSpeed;
	}

	public void SetLanePositioning (Vector3 inVec)
	{
		FixupLanePosition = true;
		LanePositioning = inVec;
	}
	
	// Constantly re-assert our z positioning to what was originally set.
	// Net impact - updates the lane we are in consistently
	void LateUpdate()
	{
		// LateUpdate runs after animation has moved the transform, so the lane z always wins.
		if ( FixupLanePosition )
		{
			Vector3 thisPosition = new Vector3();
			thisPosition.x = gameObject.transform.position.x;
			thisPosition.y = gameObject.transform.position.y;
			thisPosition.z = LanePositioning.z;
		
			gameObject.transform.position = thisPosition;
		}		
	}
	
	#endregion

	#region MovemedortaRa
	
	private IEnumerator UpdateMovement()
	{
		while (true)
		{
			if (opponent == null)
			{
				FindOpponent();
			}
			
			// An attack request turns evaluation back on every frame, even after the safe zone
			// switched it off.
			if(moveCloseForAttack)
			{
				ConsiderMoving = true;
			}

			// Tokens override everything, including attack moves.
			if(Disabled > 0)
			{
				ConsiderMoving = false;
			}
			
			if(opponent != null && ConsiderMoving)
			{
				float opponentDistSq = Vector3.SqrMagnitude(opponent.transform.position - transform.position);
				
				if(moveCloseForAttack)
				{
					// if get to close to our target we are done moving and should be played the attack animation.
					//	 we work out which move anim to play based so that we play catch up when they are too far apart.
				
					// attackDistance is the local space range from the character center that they will close to
					// CombatRangeMaxOffset - is the fuzziness for restinbg characters.
					if (opponentDistSq < NTMaths.Square(attackDistance + CombatRangeMaxOffset))
					{
						// when we are close don't move, just report the move as complete
						if (MoveCompleteCallback != null)
						{
							MoveCompleteCallback();
							MoveCompleteCallback = null;
						}
					}
					else if (MinDistanceForAttackMove > 0 &&
					         opponentDistSq < NTMaths.Square(attackDistance + CombatRangeMaxOffset + MinDistanceForAttackMove))
					{
						// When between the Attack distance and the MinDistance, use the default step forward animation
						yield return StartCoroutine(Move(attackDistance - MoveOffset, -1, StepForwardAnim));
					}
					else
					{
						// The clip is added on first use so its speed can follow CombatMoveSpeed.
						if(animation[MoveIntoAttackAnim.Anim.name] == null)
						{
							animation.AddClip(MoveIntoAttackAnim.Anim, MoveIntoAttackAnim.Anim.name);
						}

						animation[MoveIntoAttackAnim.Anim.name].speed = CombatMoveSpeed;
						yield return StartCoroutine(Move(attackDistance - MoveOffset, -1, MoveIntoAttackAnim));
					}
				}
				else if (opponentDistSq < NTMaths.Square(minSafeZoneFromOpponent))
				{
					if (backOffToFormation)
					{
						// Move(0, min + MoveOffset) retreats while closer than that. With min 2
						// and offset 0.3, the character backs off until 2.3 away.
						yield return StartCoroutine(Move(0, minSafeZoneFromOpponent + MoveOffset, BackoffToFormationAnim));
					}
					else
					{
						yield return StartCoroutine(Move(0, minSafeZoneFromOpponent + MoveOffset, StepBackwardAnim));
					}
				}
				else if (opponentDistSq >= NTMaths.Square(minSafeZoneFromOpponent) && opponentDistSq < NTMaths.Square(maxSafeZoneFromOpponent))
				{
					// Inside [min, max) the character holds still and stops evaluating. Only
					// SetSafeZone or an attack request turns evaluation back on.
					ConsiderMoving = false;
					backOffToFormation = false;
					moveIntoFormation = false;
				}
				else if (moveIntoFormation)
				{
					// With max 4 and offset 0.3, the character closes in until it is within 3.7.
					yield return StartCoroutine(Move(maxSafeZoneFromOpponent - MoveOffset, -1, MoveIntoFormationAnim));
				}
				else
				{
					yield return StartCoroutine(Move(maxSafeZoneFromOpponent - MoveOffset, -1, StepForwardAnim));
				}
			}
			else if (MoveCompleteCallback != null)
			{
				// Reached when there is no opponent or evaluation is off, so a pending callback
				// still fires.
				MoveCompleteCallback();
				MoveCompleteCallback = null;
			}
				
			yield return null;
		}
	}
	
	/// <summary>
	/// Moves while the squared distance is in [min², max²), and a max of zero or less means no
	/// upper bound. It also ends when the move clip stops playing. It then fires and clears the
	/// callback and returns to idle.
	/// </summary>
	private IEnumerator Move(float minDistanceToMove, float maxDistanceToMove, AnimData moveAnim)
	{
		UpdateLocation();
		Vector3 direction = (moveLocation - transform.position).normalized;
		// Only x is kept, so the character faces along its lane.
		direction.y = 0;
		direction.z = 0;
		transform.rotation = Quaternion.LookRotation(direction);
		
		float distanceSq = (moveLocation - transform.position).sqrMagnitude;
		float minDistSq = NTMaths.Square(minDistanceToMove);
		float maxDistSq = maxDistanceToMove > 0 ? NTMaths.Square(maxDistanceToMove) : float.MaxValue;

		if (distanceSq >= minDistSq && distanceSq < maxDistSq)
		{
			gameObject.PlayAnimation(moveAnim.Anim, MoveAnimLayer, moveAnim.BlendTime);
			while (distanceSq >= minDistSq && distanceSq < maxDistSq 
				&& animation.IsPlaying(moveAnim.Anim.name))
			{
				UpdateLocation();
				distanceSq = (moveLocation - transform.position).sqrMagnitude;  
				yield return null;
			}
		}
		
		if (MoveCompleteCallback != null)
		{
			MoveCompleteCallback();
			MoveCompleteCallback = null;
		}
		
		StopMove();
	}
	
	private void UpdateLocation()
	{
		if(opponent != null)
		{
			moveLocation = opponent.transform.position;
		}
	}
	
	private void StartIdleAnimation()
	{
		gameObject.PlayAnimation(IdleAnim.Anim, MoveAnimLayer, IdleAnim.BlendTime);
	}
	
	#region SpecialMoveAnimation
	public void StartSpecialMoveAnimation(AnimationClip AnimClip, float BlendTime, System.Action inSpecialMoveEndedCallback)
	{
		if (AnimClip == null)	return;
	
		// Drops a pending OnSpecialMoveEnded from an earlier special move, so only the latest one
		// fires.
		CancelInvoke();
		// The token is held until StopSpecialMoveAnimation. The clip ending does not release it.
		AddDisabledToken();
		gameObject.PlayAnimation(AnimClip, MoveAnimLayer, BlendTime);
		// A null callback keeps the previous one, which starts as a no-op.
		if (inSpecialMoveEndedCallback != null)
		{
			SpecialMoveEndedCallback = inSpecialMoveEndedCallback;
		}
		Invoke("OnSpecialMoveEnded", AnimClip.length);
	}
	
	protected void OnSpecialMoveEnded()
	{
		SpecialMoveEndedCallback();
	}
	
	public void StopSpecialMoveAnimation()
	{
		RemoveDisabledToken();
		StartIdleAnimation();
		CancelInvoke();
	}
	
	#endregion	
	
	public void StopMove()
	{
		gameObject.PlayAnimation(IdleAnim.Anim, MoveAnimLayer, IdleAnim.BlendTime);
	}
	
	void FindOpponent()
	{	
		GameObject opponentObject = GameObject.FindGameObjectWithTag(OpponentTag);
		// Null until an object with OpponentTag exists. UpdateMovement retries every frame.
		opponent = opponentObject != null ? opponentObject.transform : null;
	}
	
	public void StartMoveCloseForAttack(System.Action OnMoveCompleteCallback, float AttackDistance)
	{
		MoveCompleteCallback = OnMoveCompleteCallback;
		moveCloseForAttack = true;	
		attackDistance = AttackDistance;
		
		NotifyEventDistributor();
	}
	
	public void StopMoveCloseForAttack()
	{
		moveCloseForAttack = false;
	}

	public void StartBackOff(System.Action OnMoveCompleteCallback)
	{
		MoveCompleteCallback = OnMoveCompleteCallback;
		backOffToFormation = true;
	}	
	
	public void SetSafeZone(float min, float max)
	{
		// Turns evaluation back on so the new zone applies even while holding position.
		ConsiderMoving = true;
		minSafeZoneFromOpponent = min;
		maxSafeZoneFromOpponent = max;
	}
	
	private void NotifyEventDistributor()
	{
		// The spawn event is skipped when no distributor exists.
		if (SingletonBehaviour<EventDistributor>.Instance == null)
			return;
		
		SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Spawned, gameObject, 0));
	}
	#endregion
}
