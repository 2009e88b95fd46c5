/*
 * Settings for the break-on-hit receiver. The break mover cast gives null for an asset that is not
 * mover parameters, and the factory then throws.
 */
using UnityEngine;

public class ProjectileStrikeReceiver_BreakOnHitParameters : ScriptableObject, ProjectileStrikeReceiverParameters {
	public AttackTag[] BreakTags;
    public ScheduledGameObjectAction[] BreakActions;
	[EditInlineNew(typeof(ProjectileMoverParameters))]
	[SerializeField] private ScriptableObject BreakMover;

	public ProjectileMoverParameters ProjectileMoverParameters {
		get {
			return BreakMover as ProjectileMoverParameters;
		}
	}
}
