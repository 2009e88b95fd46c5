public class IGM_MissionSuccess : IGMConditionEvent
{
	public override bool Evaluate( UnityEngine.GameObject owner )
	{
		// Without the customisation scene object there is no report card to read, so this answers
		// false.
		UnityEngine.GameObject goCustomisation = UnityEngine.GameObject.Find("CustomisationCentral");
		if (!goCustomisation) {
			return false;
		}
		
		FrontendRewardMediator rewardMediator = FrontendRewardMediator.GetFromCustomisationCentral();
		// Timeouts are not checked here, so only the result field decides.
		return rewardMediator.GetReportCard().result == FrontendReportCard.Result.Success;
	}
}
