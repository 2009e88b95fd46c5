/*
 * Strike receiver that ignores every strike and never reports an impact.
 */
using UnityEngine;

public class ProjectileStrikeReceiver_NoResponse : ProjectileStrikeReceiver
{
	public ProjectileStrikeReceiver_NoResponse() {
	}

	public void ReceiveStrike(CombatContact contact) {
	}

	public bool WillImpact(CombatContact contact) {
		return false;
	}
}
