/// <summary>
/// At floor completion, true when the report card shows Failure and the out-of-time flag is set.
/// With no reward mediator it reports false.
/// </summary>
public class IGMFailOutOfTime : IGMCondition
{
	public IGMFailOutOfTime()
	{
	}
	
	public override void OnFloorComplete()
	{
		bool isPlayerOutOfTime = false;
		FrontendRewardMediator frontend = FrontendRewardMediator.GetFromCustomisationCentral();
		if( frontend )
		{
			FrontendReportCard reports = frontend.GetReportCard();
			isPlayerOutOfTime = ( reports.result == FrontendReportCard.Result.Failure
			                    && reports.isOutOfTime == true );
		}
		
		BaseDoFloorUpdate( isPlayerOutOfTime );
	}
}
