/// <summary>
/// Returns the same number on every spin, so each reel lands on a predictable position.
/// </summary>
public class SlotTestNumberProvider : SlotNumberProvider
{
    int number;

    public SlotTestNumberProvider(int number)
    {
        this.number = number;
    }

    public override int GetNumber()
    {
        return number;
    }
}
