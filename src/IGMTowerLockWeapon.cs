/// <summary>
/// On entering the matching tower, reports true when the player doesn't own myWeapon. Other towers
/// or a missing player give false. GetExtraID appends the weapon id as stored, for example
/// D1T2PISTOL.
/// </summary>
public class IGMTowerLockWeapon : IGMCondition
{
	private int myDistrictID;
	private int myTowerID;
	private string myWeapon;

	public IGMTowerLockWeapon( int districtID, int towerID, string weaponID )
	{
		myDistrictID = districtID;
		myTowerID = towerID;
		myWeapon = weaponID;
	}

	public override void OnTowerEntry( int districtID, int towerID )
	{
		bool isPlayerLockedOut = false;
		if( myDistrictID == districtID && myTowerID == towerID ) // Correct tower?
		{
			CustomisationPlayer playerPersistentScript = CustomisationPlayer.GetPersistentInstance();
			if( playerPersistentScript != null )
			{
				isPlayerLockedOut = !playerPersistentScript.IsWeaponOwned( myWeapon );
			}
		}
		
		BaseDoTowerEntryUpdate( isPlayerLockedOut );
	}

    public override string GetExtraID()
    {
        return "D" + myDistrictID.ToString() + "T" + myTowerID.ToString() + myWeapon;
    }
}
