/// <summary>
/// At floor completion, true when the player exists and HasMadeUpgradePurchase returns false; with
/// no player it reports false.
/// </summary>
public class IGMNoRecentUpgradePurchase : IGMCondition
{
	public IGMNoRecentUpgradePurchase()
	{
	}
	
	private bool DoMyTest()
	{
		CustomisationPlayer playerPersistentScript = CustomisationPlayer.GetPersistentInstance();
		return ( playerPersistentScript != null ) ? !(playerPersistentScript.HasMadeUpgradePurchase()) : false;
	}
	public override void OnFloorComplete() { BaseDoFloorUpdate(DoMyTest()); }
}
