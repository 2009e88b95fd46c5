/// <summary>
/// What an endless wave brings: nothing special, or one of the two kinds of vending machine.
/// </summary>
public enum EndlessWaveType
{
	None,
	Normal,
	VendingMachineTypeA,
	VendingMachineTypeB,
}
