using System.Collections;
using UnityEngine;

/// <summary>
/// Combat Action to move an enemy to an attachment position on himself.
/// The action assumes that the attacker is running his combat animation prior to executing this action.
/// 
/// See ScheduledCombatAction for timer details (expected time from initiating the attack animation to the strike).
/// See AttackerScaledMovement if you want to move towards the target before attaching to them (e.g. jump and grab)
///
/// Usage: ActionController.AddAction(new ScheduledCombatAction
///				{ Time = ABCTime, Action = new AttackerAttachToTarget() {...} });
///
/// </summary>
public class AttackerAttachToTarget : ScriptableObject, ActionInterface<CombatContextInterface>
{
	/// <summary>
	/// Time to slide the enemy to the attachment position. Default is 0.1f.
	/// </summary>
	public float InitialBlendTime = 0.1f;

	/// <summary>
	/// Amount to adjust target's x to attach the attacker. Default is 0.5f.
	/// If attacker is to the right of the target, the value is treated as negative.
	/// Use a higher value to attach the enemy to their opponent from a farther distance.
	/// </summary>
	public float DistanceFromVictim = 0.5f;

	/// <summary>
	/// Maximum distance the attacker can travel away/towards from the spawn point to attach to the victim.
	/// </summary>
	public float MaxTravelDistance = 1.0f;
	
	
	#region ActionInterface implementation
	public IEnumerator Run(CombatContextInterface context)
	{	
		GameObject attacker = context.Attack.Attacker;
		GameObject target = context.Victim;
		if (target == null)
		{
			yield break;
		}

		// The victim is exempt from pushback while the attacker slides onto it.
		SingletonBehaviour<CharacterPositionMonitor>.Instance.AddIgnoreEnemy(target);	

		// initial time to attach to the target
		bool isAttached = false;
		float travelDistanceLeft = MaxTravelDistance;
		float timeLeft = InitialBlendTime;
		// A blend time of zero or less attaches right away and follows the target every frame.
		if (timeLeft <= 0) {
			isAttached = true;
		}

		// Once attached, the loop keeps snapping to the target and never exits on its own.
		while (isAttached || (timeLeft > 0 && travelDistanceLeft > 0))
		{
			float targetX = target.transform.position.x;
			float attackerX = attacker.transform.position.x;
			// Stand on the side the attacker is already on, DistanceFromVictim away from the
			// target.
			float destinationX = targetX + ((attackerX < targetX) ? -DistanceFromVictim : DistanceFromVictim);

			float toMove = destinationX - attackerX;
			float step = toMove;
			
			if (!isAttached) {
				// The step covers the fraction of the remaining gap due this frame, e.g. 0.016 of
				// 0.1 s left gives 16 %.
				step *= Mathf.Clamp01(Time.deltaTime / timeLeft);
				// The total travel per blend is capped at MaxTravelDistance.
				step = Mathf.Clamp(step, -travelDistanceLeft, travelDistanceLeft);
			}

			attacker.transform.Translate(step, 0, 0);

			// once our final movement is within a tollerance of the max range, we are attached.
			isAttached = Mathf.Approximately(attacker.transform.position.x, destinationX);
			timeLeft -= Time.deltaTime;
			travelDistanceLeft -= Mathf.Abs(step);
			yield return null;
		}
		
		SingletonBehaviour<CharacterPositionMonitor>.Instance.RemoveIgnoreEnemy(target);	
	}
	
	public void Finish(CombatContextInterface context, bool interrupted)
	{
		// Also releases pushback when the action is interrupted mid-loop.
		SingletonBehaviour<CharacterPositionMonitor>.Instance.RemoveIgnoreEnemy(context.Victim);	
	}
	#endregion
}
