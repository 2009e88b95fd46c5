using UnityEngine;

public class FrontendDojoPurchaseTutorialTrigger : MonoBehaviour, IIGMCustomUIActionConditioner
{

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public bool IsActionValid()
	{
		// Check whether the power up is level 1 or not. Also check active...
		CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
		if (player != null)
		{
			int skillLevel, skillPart;
			bool isEnabled;
			isEnabled = player.GetCurrentSkill(out skillLevel, out skillPart, CustomisationMgr.DojoSkillData.SkillType.Attack);
			if (isEnabled)
			{
				// Valid only at the very start: attack at level 1, part 0, and only when
				// GetCurrentSkill returns true.
				return (skillLevel == 1) && (skillPart == 0);
			}
		}
		return false;
	}
	
	public void OnFailureFallback()
	{
		// Load the selected level...
		AnalyticsSubmitter.UpdateItemSwrveIDs();
		AnalyticsSubmitter.UpdatePerkSwrveIDs();
		AnalyticsSubmitter.UpdateDojoSwrveIDs();
		// The analytics IDs are updated before the level load starts.
		LevelManager.Instance.LoadLatestLevel();
	}

	void OnClick()
	{
		// Check whether they have enough coins...
		CustomisationPlayer customPlayer = CustomisationPlayer.GetPersistentInstance();
		FrontendDojoMediator meditor = FrontendDojoMediator.GetFromCustomisationCentral();
		int cost = meditor.GetMoneyPrice (CustomisationMgr.DojoSkillData.SkillType.Attack, true);
		int coins = customPlayer.GetCurrentCoins ();

		// A zero or -1 price leaves nothing to cover.
		if (cost <= 0)
		{
			// No cost for this level...
			return;
		}

		// Authorise the purchase...
		if (coins < cost)
		{
			// Grants the full cost rather than the shortfall. With 30 coins and a cost of 50, the
			// player ends up with 80.
			customPlayer.AddCoinEarned(cost);
		}
	}
}
