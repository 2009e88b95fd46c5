/// <summary>
/// At main-menu entry, mirrors HasMadeUpgradePurchase; with no player it reports false, and other
/// trigger points stay false.
/// </summary>
public class IGMUpgradePurchased : IGMCondition
{
	public IGMUpgradePurchased()
	{
	}
	
	private bool DoMyTest()
	{
		CustomisationPlayer playerPersistentScript = CustomisationPlayer.GetPersistentInstance();
		return ( playerPersistentScript != null ) ? playerPersistentScript.HasMadeUpgradePurchase() : false;
	}
		
		public override void OnMainMenuEntry() { BaseDoMainMenuEntryUpdate(DoMyTest()); }
}
