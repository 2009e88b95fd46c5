using System.Collections;
using UnityEngine;

/// <summary>
/// Combat Action to move the attacker within a fixed distance from the target, takes a pre-determined amount
/// of time to travel.
/// The action assumes that the attacker is running his combat animation prior to executing this action.
/// 
/// Usage: ActionController.AddAction(new ScheduledCombatAction
///				{ Time = ABCTime, Action = new AttackerScaledMovement() {...} });
///
/// See ScheduledCombatAction for timer details (expected time from initiating the attack animation to the strike).
/// </summary>
public class AttackerScaledMovement : ScriptableObject, ActionInterface<CombatContextInterface>
{
	/// <summary>
	/// Time to move the enemy to destination. Default is 0.1f.
	/// </summary>
	public float Duration = 0.1f;

	/// <summary>
	/// Amount to adjust target's x to attach the attacker. Default is 1.0f.
	/// If attacker is to the right of the target, the value is treated as negative.
	/// Use a higher value to attach the enemy to their opponent from a farther distance.
	/// </summary>
	public float DistanceFromVictim = 1f;

	/// <summary>
	/// Maximum distance the enemy travels towards the victim while executing this action.
	/// Default is 0.1f.
	/// </summary>
	public float TravelDistance = 0.1f;

	/// <summary>
	/// Maximum distance the enemy can be from their target before this action can run.
	/// Default is 2.0f.
	/// </summary>
	public float MaxDistanceFromVictim = 2.0f;

	#region ActionInterface implementation
	public IEnumerator Run(CombatContextInterface context)
	{
		GameObject attacker = context.Attack.Attacker;
		GameObject target = context.Victim;
		if (target == null)
		{
			yield break;
		}
		
		float distance = Mathf.Abs(attacker.transform.position.x - target.transform.position.x);
		// Attackers too far from the victim do not move at all.
		if (distance > MaxDistanceFromVictim) {
			yield break;
		}
		
		float travelDistanceLeft = TravelDistance;
		float timeLeft = Duration;
		while(timeLeft > 0 && travelDistanceLeft > 0)
		{
			float targetX = target.transform.position.x;
			float attackerX = attacker.transform.position.x;
			float destinationX = targetX + ((attackerX < targetX) ? -DistanceFromVictim : DistanceFromVictim);

			float toMove = destinationX - attackerX;
			
			// The step stops once the attacker has reached the destination.
			if(Mathf.Approximately(toMove, 0f)) {
				yield break; // already at our ideal distance
			}
			
			// Spreads the gap over the remaining Duration, capped by TravelDistance.
			float step = toMove * Mathf.Clamp01(Time.deltaTime / timeLeft);
			step = Mathf.Clamp(step, -travelDistanceLeft, travelDistanceLeft);

			attacker.transform.Translate(step, 0, 0);

			timeLeft -= Time.deltaTime;
			travelDistanceLeft -= Mathf.Abs(step);
			yield return null;
		}
	}
	
	public void Finish(CombatContextInterface context, bool interrupted)
	{
	}
	#endregion
}
