/*
 * Mirrors the player's vest on a filled sprite on this object. Awake finds the Player-tagged
 * object, subscribes to its vest-damage event and shows the current condition without sound or
 * effects. Each later damage event updates the bar, plays a clip and spawns a particle effect,
 * both chosen by the remaining health.
 */
using UnityEngine;

public class HUDShieldNotifier : MonoBehaviour
{
	PlayerStrikeReceiver watchedStrikeReceiver;

	UISprite targetShieldBar_FilledSprite;

	public AudioClip[] damageTakenClips;
	public GameObject[] pfxAnchors;
	public GameObject pfxPrefab;
	
	void Awake()
	{
		GameObject player = GameObject.FindGameObjectWithTag("Player");

		watchedStrikeReceiver = player.GetComponent<PlayerStrikeReceiver>();

		if (watchedStrikeReceiver != null)
		{
			watchedStrikeReceiver.VestDamaged += DamageTaken;
			targetShieldBar_FilledSprite = this.gameObject.GetComponent<UISprite>();
			int vestHealth, vestDurability;
			watchedStrikeReceiver.GetLiveVestCondition(out vestHealth, out vestDurability);
			NotifyVestValue(vestHealth, vestDurability, false);
		}
		
	}

	void DamageTaken( int vestHealth, int vestDurability )
	{
		NotifyVestValue( vestHealth, vestDurability, true );
	}
	
	void NotifyVestValue( int vestHealth, int vestDurability, bool audioandFxRequired )
	{
        if (targetShieldBar_FilledSprite != null)
        {
            // Health 1, 2 and 3 map to about a third, two thirds and all of the bar. Any other
            // value, including 0 and negatives, empties it.
            switch (vestHealth)
            {
                case 1:
                    targetShieldBar_FilledSprite.fillAmount = 0.32f;
                    break;
                case 2:
                    targetShieldBar_FilledSprite.fillAmount = 0.64f;
                    break;
                case 3:
                    targetShieldBar_FilledSprite.fillAmount = 1.0f;
                    break;
                default:
                    targetShieldBar_FilledSprite.fillAmount = 0.0f;
                    break;
            }
        }

		if( audioandFxRequired && vestHealth >= 0 )
		{
			if( damageTakenClips.Length > 0 )
			{
				// The clip index is the remaining health, falling back to the last clip when
				// health runs past the array. For example, health 5 with 3 clips plays clip 2.
				FrontendUtils.PlayAdditionalOneShotSound( vestHealth < damageTakenClips.Length ? damageTakenClips[vestHealth] : damageTakenClips[damageTakenClips.Length - 1] );

				// An effect spawns only when an anchor exists at that health index. It is parented
				// to the anchor so it follows it.
				if( pfxAnchors != null && pfxAnchors.Length > 0 && vestHealth < pfxAnchors.Length && vestHealth >= 0 )
				{
					GameObject pfxAnchor = pfxAnchors[vestHealth];
					GameObject pfx = Instantiate(pfxPrefab) as GameObject;
					pfx.transform.position = pfxAnchor.transform.position;
					pfx.transform.rotation = pfxAnchor.transform.rotation;
					pfx.transform.parent = pfxAnchor.transform;
				}
			}
		}
	}

}
