/// <summary>
/// Shop entry for one tattoo: ApplyItemIndex picks the gear item by index from the full tattoo
/// list, and every property reads that item, so none may be read before it runs.
/// </summary>
public class FrontendTattoo : FrontendItem
{
    CustomisationMgr.GearItem tattoo;

    public override string Sprite
    {
        get { return tattoo.iconName; }
    }

    public override string Name
    {
        get { return tattoo.name; }
    }

    public int SlotCount
    {
        get { return tattoo.maxSlots; }
    }

    public override string Description
    {
        get { return tattoo.description; }
    }

    protected override void ApplyItemIndex(int index)
    {
        tattoo = CustomisationMgr.GetFromCustomisationCentral().allTattooItemTypes[index];
    }
}
