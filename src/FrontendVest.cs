/// <summary>
/// Shop entry for one clothing item, picked by index from the central clothing list, exposing its
/// shield, durability, star price and display keys.
/// </summary>
public class FrontendVest : FrontendItem
{
    CustomisationMgr.GearItem vest;

    public int MaxShield
    {
        get { return vest.shieldProtection; }
    }

    public int Durability
    {
        get { return vest.durability; }
    }

    public override bool IsPurchasable
    {
        get { return CustomisationPlayer.GetPersistentInstance().IsGearOwned( vest.uniqueTag, CustomisationPlayer.GearType.Clothing); }
    }

    public override string Sprite
    {
        get { return this.vest.iconName; }
    }

    public override string Name
    {
        get { return this.vest.localisationKey; }
    }

    public override string Description
    {
        get { return this.vest.description; }
    }

    public override float StarPrice
    {
        get { return this.vest.starPrice; }
    }

    protected override void ApplyItemIndex(int index)
    {
        // The index must be a valid position in allClothingItemTypes; every other property reads
        // the item stored here.
        vest = CustomisationMgr.GetFromCustomisationCentral().allClothingItemTypes[index];
    }
}
