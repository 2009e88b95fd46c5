/// <summary>
/// At floor completion, mirrors the player's WasWeaponUsed; with no player it reports false.
/// </summary>
public class IGMWeaponUsed : IGMCondition
{
	public IGMWeaponUsed()
	{
	}
	
	private bool DoMyTest()
	{
		CustomisationPlayer playerPersistentScript = CustomisationPlayer.GetPersistentInstance();
		return ( playerPersistentScript != null ) ? playerPersistentScript.WasWeaponUsed() : false;
	}
	public override void OnFloorComplete() { BaseDoFloorUpdate( DoMyTest() ); }
}
