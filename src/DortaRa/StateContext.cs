namespace DortaRa
{
  /// <summary>
  /// What a StateMachine runs on; processes and conditions cast it to the interfaces they need.
  /// </summary>
  public interface StateContext
  {
  }
}
