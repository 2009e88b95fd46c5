/*
 * Tests a StateContext with a StateEvent, answering through IsValid's boolean.
 */
namespace DortaRa
{
  public interface StateTransitionCondition
  {
    bool IsValid(StateContext context, StateEvent evt);
  }
}
