/// <summary>
/// At floor completion, true when the player exists and HasMadeWeaponPurchase returns false; with
/// no player it reports false.
/// </summary>
public class IGMNoRecentWeaponPurchase : IGMCondition
{
	public IGMNoRecentWeaponPurchase()
	{
	}
	
	private bool DoMyTest()
	{
		CustomisationPlayer playerPersistentScript = CustomisationPlayer.GetPersistentInstance();
		return ( playerPersistentScript != null ) ? !(playerPersistentScript.HasMadeWeaponPurchase()) : false;
	}
	public override void OnFloorComplete() { BaseDoFloorUpdate(DoMyTest()); }
}
