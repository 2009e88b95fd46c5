using UnityEngine;

/// <summary>
/// Intervals in wave numbers; see GetVendingMachineWaveType for how ties and zero behave.
/// </summary>
public class VendingMachineWaveIdentifierParameters : ScriptableObject {
	
	public int vendingMachineTypeAOnWaves = 5;

	public int vendingMachineTypeBOnWaves = 10;

	public int referenced_VendingMachineTypeAOnWaves
	{
		get
		{
			return vendingMachineTypeAOnWaves;
		}
		// Writes are dropped, so the interval can only come from the serialized field.
		set
		{
			//NOTE: this is here to please the freakin' FSM
		}
	}
	
	public int referenced_VendingMachineTypeBOnWaves
	{
		get
		{
			return vendingMachineTypeBOnWaves;
		}
		set
		{
			//NOTE: this is here to please the freakin' FSM
		}
	}
}
