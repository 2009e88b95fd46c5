/*
 * Strike receiver that breaks a projectile when it is hit by an attack carrying any of its break
 * tags. On such a hit it marks the contact as impacted, replaces the projectile's mover, stops it
 * impacting and schedules the break actions on the bridge.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

public class ProjectileStrikeReceiver_BreakOnHit : ProjectileStrikeReceiver
{
	private Projectile Projectile;
	private ProjectileBridge Bridge;
	private IEnumerable<AttackTag> BreakTags;
	private IEnumerable<ScheduledGameObjectAction> Actions;
	private ProjectileMover Mover;

	public ProjectileStrikeReceiver_BreakOnHit(Projectile projectile,
	                                           ProjectileBridge bridge,
	                                           IEnumerable<AttackTag> breakTags,
	                                           IEnumerable<ScheduledGameObjectAction> actions,
	                                           ProjectileMover mover) {
		Projectile = projectile;
		Bridge = bridge;
		BreakTags = breakTags;
		Actions = actions;
		Mover = mover;
	}

	public void ReceiveStrike(CombatContact contact) {
		if (WillImpact(contact)) {
	        contact.Impacted = true;
			Projectile.ReplaceMover(Mover);
	        Projectile.StopImpacting();
			Bridge.ScheduleGameObjectActions(Actions);
		}
	}

	public bool WillImpact(CombatContact contact) {
		// An empty break tag list never matches, so that projectile cannot be broken.
		return BreakTags.Any(tag => contact.Attack.AttackParameters.TagsNew.Contains(tag));
	}
}
