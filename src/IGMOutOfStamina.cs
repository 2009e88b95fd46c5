/// <summary>
/// Reports true when the StaminaBridge singleton's CurrentStamina is exactly 0. This is judged at
/// floor completion and at tower, district, city, main-menu and supplies entry. Tower entry goes
/// through the floor update, so it also moves the streak and downtime.
/// </summary>
public class IGMOutOfStamina : IGMCondition
{
	public IGMOutOfStamina()
	{
	}
	
	private bool DoMyTest()
	{
		bool isOutOfStaminaTimeChecker = false;
		StaminaBridge protoTypeBridge = SingletonBehaviour<StaminaBridge>.Instance;
		if( protoTypeBridge.CurrentStamina == 0 ) isOutOfStaminaTimeChecker = true;
		return isOutOfStaminaTimeChecker;
	}
		
	public override void OnFloorComplete() { BaseDoFloorUpdate( DoMyTest() ); }
	public override void OnTowerEntry( int districtID, int towerID ) { BaseDoFloorUpdate( DoMyTest() ); }
	public override void OnDistrictEntry( int districtID ) { BaseDoDistrictEntryUpdate( DoMyTest() ); }
	public override void OnCityEntry() { BaseDoCityEntryUpdate( DoMyTest() ); }
	public override void OnMainMenuEntry() { BaseDoMainMenuEntryUpdate( DoMyTest() ); }
	public override void OnSuppliesMenuEntry() { BaseDoSuppliesMenuEntryUpdate( DoMyTest() ); }
}
