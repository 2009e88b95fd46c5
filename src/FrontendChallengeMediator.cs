using UnityEngine;
	
public class FrontendChallengeMediator : MonoBehaviour
{
	CustomisationPlayer player;

	void Start()
	{
		player = CustomisationPlayer.GetPersistentInstance();
	}

	public bool RequestClaimChallenge(Challenge challenge)
	{
		//if its null
		if (challenge == null)
		{
			return false;
		}
		//if it has already been claimed
		if (challenge.Claimed)
		{
			return false;
		}
		//if it is not done
		if (!challenge.Completed)
		{
			return false;
		}

		// Money is only awarded if the manager accepts the claim, and the set is refreshed
		// afterwards.
		if (SingletonBehaviour<ChallengeMgr>.Instance.ClaimChallenge(challenge))
		{
			AwardChallengeMoney(challenge);
			SingletonBehaviour<ChallengeMgr>.Instance.RefreshChallengeSet();
			return true;
		}

		return false;
	}

	public void AwardChallengeMoney(Challenge challenge)
	{
		if (challenge == null)
		{
			return;
		}

		CustomisationMgr.ChallengeReward.RewardType typeOf = challenge.reward.type;
		int value = challenge.reward.rewardValue;

		// Reward types other than Cash and Gold award nothing here.
		if (typeOf == CustomisationMgr.ChallengeReward.RewardType.Cash)
		{
			player.AddCoinEarned(value);
		}
		else
			if (typeOf == CustomisationMgr.ChallengeReward.RewardType.Gold)
			{
				player.AddGoldEarned(value);
			}
	}
}
