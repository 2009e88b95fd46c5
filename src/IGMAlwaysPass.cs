/// <summary>
/// Reports true at every trigger point it overrides: floor completion, entry to a tower, district,
/// city, main menu, gears, weapons, dojo or supplies, and skill power purchase. Endless completion
/// keeps the base default of false, and firing is still gated by IsTrue.
/// </summary>
public class IGMAlwaysPass : IGMCondition
{
	public IGMAlwaysPass()
	{
	}

	public override void OnFloorComplete() { BaseDoFloorUpdate(true); }
	public override void OnTowerEntry( int districtID, int towerID ) { BaseDoTowerEntryUpdate(true); }
	public override void OnDistrictEntry( int districtID ) { BaseDoDistrictEntryUpdate(true); }
	public override void OnCityEntry() { BaseDoCityEntryUpdate(true); }
	public override void OnMainMenuEntry() { BaseDoMainMenuEntryUpdate(true); }
	public override void OnGearsMenuEntry() { BaseDoGearsMenuEntryUpdate(true); }
	public override void OnWeaponsMenuEntry() { BaseDoWeaponsMenuEntryUpdate(true); }
	public override void OnDojoMenuEntry() { BaseDoDojoMenuEntryUpdate(true); }
	public override void OnSuppliesMenuEntry() { BaseDoSuppliesMenuEntryUpdate(true); }
    public override void OnSkillPowerPurchase() { BaseDoSkillPowerPurchaseUpdate(true); }
}
