/// <summary>
/// At main-menu entry, mirrors HasMadeWeaponPurchase; with no player it reports false, and other
/// trigger points stay false.
/// </summary>
public class IGMWeaponPurchased : IGMCondition
{
	public IGMWeaponPurchased()
	{
	}
	
	private bool DoMyTest()
	{
		CustomisationPlayer playerPersistentScript = CustomisationPlayer.GetPersistentInstance();
		return ( playerPersistentScript != null ) ? playerPersistentScript.HasMadeWeaponPurchase() : false;
	}
		
		public override void OnMainMenuEntry() { BaseDoMainMenuEntryUpdate(DoMyTest()); }
}
