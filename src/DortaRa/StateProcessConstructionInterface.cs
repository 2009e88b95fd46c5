/*
 * Lets a State name its process; Construct builds it against a context.
 */
namespace DortaRa
{
  public interface StateProcessConstructionInterface
  {
    StateProcess Construct(StateContext context);
  }
}
