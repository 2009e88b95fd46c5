/// <summary>
/// At floor completion, true when the player exists, has a non-empty equipped weapon tag and
/// WasWeaponUsed returns false. Otherwise it reports false.
/// </summary>
public class IGMWeaponNotUsed : IGMCondition
{
	public IGMWeaponNotUsed()
	{
	}
	
	private bool DoMyTest()
	{
		CustomisationPlayer playerPersistentScript = CustomisationPlayer.GetPersistentInstance();
		if( playerPersistentScript != null && playerPersistentScript.GetEquippedWeaponTag() != string.Empty )
		{
			return !playerPersistentScript.WasWeaponUsed();
		}
		else
		{
			return false;
		}
	}
	public override void OnFloorComplete() { BaseDoFloorUpdate( DoMyTest() ); }
}
