using UnityEngine;

public class IGM_DidUseWeaponLastFloor : IGMConditionEvent
{
	public override bool Evaluate( UnityEngine.GameObject owner )
	{
		LevelAnalytics levelAnalytics = SingletonBehaviour<LevelManager>.Instance.Analytics;
		if (levelAnalytics == null) {
			return false;
		}
		
		// Any smart bomb used in the last floor's analytics counts as using the weapon.
		return levelAnalytics.PlayerSmartBombs > 0;
	}
}
