namespace DortaRa
{
  /// <summary>
  /// Data that StateFactory turns into a State.
  /// </summary>
  public interface StateConstructionInterface
  {
  }
}
