/// <summary>
/// Definition that creates a new IPickup instance.
/// </summary>
public interface IPickupDef
{
	IPickup Create();
}
