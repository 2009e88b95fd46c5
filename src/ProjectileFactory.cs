/*
 * Builds projectiles from ProjectileParameters assets. It instantiates the prefab at the given
 * transform, ensures a ProjectileBridge exists and constructs a Projectile, which calls back into
 * this factory for its mover and strike receiver. Movers and receivers are chosen by the runtime
 * type of their parameter object, and an unrecognised type throws.
 */
using UnityEngine;

public class ProjectileFactory
{
	public ProjectileFactory() {
	}

	public Projectile ConstructProjectile(ProjectileParameters parameters, Transform transform, AnalyticsAttributes.EnemyTypeHit.EnemyType throwerType) {
        GameObject projectileGameObject = Object.Instantiate(parameters.Prefab, transform.position, transform.rotation) as GameObject;
		ProjectileBridge bridge = projectileGameObject.GetOrCreateComponent<ProjectileBridge>();
        // The multiplier is read once here from the current scale-up, so a later change does not
        // affect projectiles already built.
        float damageMultiplier = SingletonBehaviour<EnemyScaleUpManager>.Instance.CurrentScaleUp.damageMultiplier;
        Projectile projectile = new Projectile(this, parameters.ProjectileMoverParameters, parameters.ProjectileStrikeReceiverParameters, bridge, parameters.StrikeDistance, parameters.AttackParameters, parameters.StopsOnImpact, parameters.TrailEffects, throwerType, damageMultiplier);
		// Tagging the object lets the player target it. The looping audio is only stored here; it
		// starts when LaunchTowards creates the effects.
		bridge.MakePlayerTargetable ();


		if (parameters.LoopingProjectileAudio != null) {
			bridge.audioCue = parameters.LoopingProjectileAudio;
		}


		return projectile;

	}
	
	public ProjectileMover ConstructProjectileMover(ProjectileMoverParameters parameters, Transform transform) {
		// Each branch is a type test on the parameter asset. A null parameter, or an asset of an
		// unlisted type, reaches the throw.
		if (parameters is ProjectileMover_StraightLineParameters) {
			return ConstructProjectileMover_StraightLine(parameters as ProjectileMover_StraightLineParameters, transform);
		} else if (parameters is ProjectileMover_ArcToTargetParameters) {
			return ConstructProjectileMover_ArcToTarget(parameters as ProjectileMover_ArcToTargetParameters, transform);
		} else if (parameters is ProjectileMover_DropDownParameters) {
			return ConstructProjectileMover_DropDown(parameters as ProjectileMover_DropDownParameters, transform);
		} else {
			throw new System.Exception("Don't know how to construct projectile mover from "+parameters);
		}
	}

	private ProjectileMover ConstructProjectileMover_StraightLine(ProjectileMover_StraightLineParameters parameters, Transform transform) {
		return new ProjectileMover_StraightLine(transform, parameters.Speed, parameters.VisualHeight);
	}

	private ProjectileMover ConstructProjectileMover_ArcToTarget(ProjectileMover_ArcToTargetParameters parameters, Transform transform) {
		return new ProjectileMover_ArcToTarget(transform, parameters.Speed, parameters.InitialUpwardsSpeed, parameters.TargetHeight);
	}

	private ProjectileMover ConstructProjectileMover_DropDown(ProjectileMover_DropDownParameters parameters, Transform transform) {
		return new ProjectileMover_DropDown(transform, parameters.Speed);
	}
	
	public ProjectileStrikeReceiver ConstructProjectileStrikeReceiver(ProjectileStrikeReceiverParameters parameters, Projectile projectile, ProjectileBridge bridge) {
		if (parameters is ProjectileStrikeReceiver_NoResponseParameters) {
			return ConstructProjectileStrikeReceiver_NoResponse(parameters as ProjectileStrikeReceiver_NoResponseParameters);
		} else if (parameters is ProjectileStrikeReceiver_BreakOnHitParameters) {
			return ConstructProjectileStrikeReceiver_BreakOnHit(parameters as ProjectileStrikeReceiver_BreakOnHitParameters, projectile, bridge);
		} else {
			throw new System.Exception("Don't know how to construct projectile strike receiver from "+parameters);
		}
	}

	private ProjectileStrikeReceiver ConstructProjectileStrikeReceiver_NoResponse(ProjectileStrikeReceiver_NoResponseParameters parameters) {
		return new ProjectileStrikeReceiver_NoResponse();
	}

	private ProjectileStrikeReceiver ConstructProjectileStrikeReceiver_BreakOnHit(ProjectileStrikeReceiver_BreakOnHitParameters parameters, Projectile projectile, ProjectileBridge bridge) {
		// The break mover is built now, on the bridge's transform, so the receiver can swap it in
		// later without calling the factory again.
		return new ProjectileStrikeReceiver_BreakOnHit(projectile, bridge, parameters.BreakTags, parameters.BreakActions,
		                                               ConstructProjectileMover(parameters.ProjectileMoverParameters, bridge.Transform));
	}
}
