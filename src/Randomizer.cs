/// <summary>
/// Abstract float source; policies multiply GetValue by bag size.
/// </summary>
public abstract class Randomizer
{
    public abstract float GetValue();
}
