/// <summary>
/// At floor completion, true when the report card shows Failure and the out-of-time flag is clear.
/// With no reward mediator it reports false.
/// </summary>
public class IGMFailOutOfHealth : IGMCondition
{
	public IGMFailOutOfHealth()
	{
	}
	
	public override void OnFloorComplete()
	{
		bool isPlayerOutOfHealth = false;
		FrontendRewardMediator frontend = FrontendRewardMediator.GetFromCustomisationCentral();
		if( frontend )
		{
			FrontendReportCard reports = frontend.GetReportCard();
			isPlayerOutOfHealth = ( reports.result == FrontendReportCard.Result.Failure
			                    && reports.isOutOfTime == false );
		}
		
		BaseDoFloorUpdate( isPlayerOutOfHealth );
	}
}
