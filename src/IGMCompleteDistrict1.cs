/// <summary>
/// At floor completion, true when the report card shows Success, the district-complete flag is set
/// and the district is 1. With no reward mediator it reports false.
/// </summary>
public class IGMCompleteDistrict1 : IGMCondition
{
	public IGMCompleteDistrict1()
	{
	}
	
	public override void OnFloorComplete()
	{
		bool isPlayerComplete = false;
		FrontendRewardMediator frontend = FrontendRewardMediator.GetFromCustomisationCentral();
		if( frontend )
		{
			FrontendReportCard reports = frontend.GetReportCard();
			isPlayerComplete = ( reports.result == FrontendReportCard.Result.Success
			                    && reports.isDistrictComplete == true
			                    && reports.district == 1 );
		}
		
		BaseDoFloorUpdate( isPlayerComplete );
	}
}
