public class IGM_MissionFailed_TimedOut : IGMConditionEvent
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
		// This is the counterpart of the death check: a failure that was caused by running out of
		// time.
		return rewardMediator.GetReportCard().result == FrontendReportCard.Result.Failure && rewardMediator.GetReportCard().isOutOfTime;
	}
}
