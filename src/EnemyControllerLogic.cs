	/*
	 * Holds enemy AI pieces: a behaviour that attacks the Player-tagged object at close range, a
	 * factory that builds a formation behaviour from the owner's MovementController, and a
	 * ScriptableObject action that switches an enemy's state. Start must run before Update so
	 * enemyControl is set. StartAttacking arms the behaviour. Each Update then checks the flag, a
	 * cooldown, the state's attacks and the range before handing a CombatAttack to the
	 * CombatController. Requesting an attack clears the flag, so the next attack needs another
	 * StartAttacking call.
	 */
	using System;
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;




	public class AIBehaviour_Reference : AIBehaviour
	{	
		protected GameObject owningObject;
		protected MovementController movementControl;
		protected CombatController combatControl;
		protected EnemyController enemyControl;
		/// <summary>
		/// Set by StartAttacking; cleared by StopTryingToAttack, by Impacted and after each
		/// requested attack.
		/// </summary>
		protected bool ShouldBeAttacking;
		
		public AIBehaviour_Reference() {}

		public AIBehaviour_Reference(GameObject inObject, MovementController inMovementControl,
				CombatController inCombatControl)
		{
			owningObject 	= inObject;
			movementControl	= inMovementControl;
			combatControl 	= inCombatControl;
		}
		
		public override void OnStart() {}
		public override void OnExit() {}
	
		public override void Start()
		{
			enemyControl = owningObject.GetComponent<EnemyController>();
		}
	
		public override void OnEnemyDestroyed() {}
		public override void StartAttacking()
		{
			ShouldBeAttacking = true;
			movementControl.SetSafeZone(0.5f, 1.5f);
		}
		
		public override void StopTryingToAttack()
		{
			ShouldBeAttacking = false;
		}
		
		public override void Impacted()
		{ 
			StopTryingToAttack(); 
		}
		
		public override void Update (float deltaTime, EnemyState currentState)
		{			
			bool attackingNow = ShouldIAttackNow(currentState);
			if (attackingNow) // Can I perform my attack? Am I waiting for my chance to attack again?
			{
				RequestAttack(currentState);
		
				if (enemyControl != null)
				{
					// The pending invoke acts as the cooldown: while it is scheduled,
					// ShouldIAttackNow sees IsInvoking return true and refuses to attack.
					enemyControl.Invoke("DelayBetweenAttacks", currentState.TimeBetweenAttacks);
				}
			}
		}
		
		public override void LateUpdate(float deltaTime, EnemyState state) {}
		
		private void DelayBetweenAttacks() {}
	
		private bool ShouldIAttackNow(EnemyState currentState)
		{
			// The checks never return early, so the coordinator is told the enemy gave up whenever
			// the state has no attacks or the target is out of range, even when attacking was not
			// wanted.
			bool ShouldAttackNow = true;
			if (!ShouldBeAttacking) 							ShouldAttackNow = false;
			EnemyController ec = owningObject.GetComponent<EnemyController>();
			if (ec != null && ec.IsInvoking("DelayBetweenAttacks"))	ShouldAttackNow = false;
			if (currentState == null || !currentState.HasAttacks())
			{
				SingletonBehaviour<AICoordinator>.Instance.OnEnemyGivenUp();
				ShouldAttackNow = false;
			}
			
                GameObject Target   = GameObject.FindGameObjectWithTag("Player");

			if (!InRangeToAttack(Target))
			{
				SingletonBehaviour<AICoordinator>.Instance.OnEnemyGivenUp();
				ShouldAttackNow = false;
			}
		
			return ShouldAttackNow;
		}
	
		private bool InRangeToAttack(GameObject target)
		{
			bool bInRange = false;
		
			if (target != null)
			{
				float distToTargetSQR = Vector3.SqrMagnitude( ( target.transform.position - owningObject.transform.position ) );
				// Comparing squared distances avoids a square root; 1.8 squared is 3.24, so an
				// offset of (1.5, 0, 1) gives 3.25 and is out of range.
				bInRange = distToTargetSQR < (1.8f*1.8f);
			}
		
			return bInRange;
		}
		
		private void RequestAttack(EnemyState currentState)
		{			
			if (enemyControl == null)
				return;
			// If no attack is selected, the flag stays set, so a later Update can try again once
			// the cooldown has ended.
			AttackParameters attackParams = enemyControl.SelectAttack();
			if( attackParams == null )
				return;
		
			GameObject target   = GameObject.FindGameObjectWithTag("Player");
			CombatAttack attack = new CombatAttack(attackParams, owningObject, target);
			
			combatControl.RequestAttack(attack);
			StopTryingToAttack();
		}

	    public override bool CanAttack()
	    {
	        return true;
	    }


	    public override void SetFinishedBehaviour(Action OnFinishedBehaviour)
	    {
	    }
	}


	public class AIBehaviour_ToFormationParameters : BehaviourFactoryInterface
	{
		public AIBehaviour_ToFormationParameters() {}
		
		public override AIBehaviour ConstructBehaviour(GameObject Owner)
		{
			return new AIBehaviour_ToFormation( Owner.GetComponent<MovementController>() );
		}
	}

	public class ChangeEnemyState : ScriptableObject, ActionInterface<GameObject>
	{
		[ObjectAsType("Parameters/Names/EnemyStateTags")]
		public EnemyStateTag NewEnemyState;
		public bool Temporarily = false;
		
		public IEnumerator Run(GameObject gameObject)
		{
			EnemyController ec = gameObject.GetComponent<EnemyController>();
			
			if (ec != null)
			{
				ec.ChangeState(NewEnemyState);
			}
			// A temporary change keeps the coroutine waiting forever, so it ends only when it is
			// stopped; Finish then restores the state with ResetState.
			if (Temporarily)
			{
				while(true)
				{
					yield return new WaitForSeconds(Mathf.Infinity);
				}
			}
			yield break;
		}
		
		public void Finish(GameObject gameObject, bool interrupted)
		{
			if (Temporarily)
			{
				EnemyController ec = gameObject.GetComponent<EnemyController>();
				if (ec != null)
				{
					ec.ResetState();
				}
			}
		}
	}
