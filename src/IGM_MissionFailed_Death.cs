public class IGM_MissionFailed_Death : IGMConditionEvent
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
		// A failure counts here only when it was not a timeout; the timed-out case is handled by
		// its own condition.
		return rewardMediator.GetReportCard().result == FrontendReportCard.Result.Failure && !rewardMediator.GetReportCard().isOutOfTime;
	}
}
