/// <summary>
/// Holds a district, tower, floor and expected outcome, and at floor completion reports true when
/// the report card matches all three ids and its Success result equals myResult. So an instance
/// built with false fires on failure there. GetExtraID gives ids such as D1T2F3True.
/// </summary>
public class IGMFloorComplete : IGMCondition
{
	private int myDistrictID;
	private int myTowerID;
	private int myFloorID;
	private bool myResult;
	
	public IGMFloorComplete( int districtID, int towerID, int floorID, bool result )
	{
		myDistrictID = districtID;
		myTowerID = towerID;
		myFloorID = floorID;
		myResult = result;
	}

	public override void OnFloorComplete()
	{
		bool isCompleteTowerFloor = false;
		FrontendRewardMediator frontend = FrontendRewardMediator.GetFromCustomisationCentral();
		if( frontend )
		{
			FrontendReportCard reports = frontend.GetReportCard();
			bool isPlayerComplete = ( reports.result == FrontendReportCard.Result.Success );
			isCompleteTowerFloor = ( reports.district == myDistrictID && reports.tower == myTowerID && reports.floor == myFloorID
			                        && isPlayerComplete == myResult );
		}
		
		BaseDoFloorUpdate( isCompleteTowerFloor );
	}
	
    public override string GetExtraID()
    {
        return "D" + myDistrictID.ToString() + "T" + myTowerID.ToString() + "F" + myFloorID.ToString() + myResult.ToString();
    }
}
