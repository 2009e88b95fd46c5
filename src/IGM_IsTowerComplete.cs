public class IGM_IsTowerComplete : IGMConditionEvent
{
	public override bool Evaluate( UnityEngine.GameObject owner )
	{
		// Bail out when the customisation scene object is absent, since the mediator lookups below
		// depend on it.
		UnityEngine.GameObject goCustomisation = UnityEngine.GameObject.Find("CustomisationCentral");
		if (!goCustomisation) {
			return false;
		}
		
		FrontendRewardMediator rewardMediator = FrontendRewardMediator.GetFromCustomisationCentral();
		FrontendReportCard reportCard = rewardMediator.GetReportCard();
		// True only when the current report card flags the tower as finished.
		return reportCard.isTowerComplete;
	}
}
