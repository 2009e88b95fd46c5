/// <summary>
/// Reports true on entering the tower whose district and tower ids match the constructor's.
/// GetExtraID, for example D1T2, tells instances for different towers apart.
/// </summary>
public class IGMTowerEntry : IGMCondition
{
	private int myDistrictID;
	private int myTowerID;

	public IGMTowerEntry( int districtID, int towerID )
	{
		myDistrictID = districtID;
		myTowerID = towerID;
	}

	public override void OnTowerEntry( int districtID, int towerID )
	{
		bool isCorrectTower = ( myDistrictID == districtID && myTowerID == towerID );
		
		BaseDoTowerEntryUpdate( isCorrectTower );
	}

    public override string GetExtraID()
    {
        return "D" + myDistrictID.ToString() + "T" + myTowerID.ToString();
    }
}
