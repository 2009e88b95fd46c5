/*
 * Publishes a reach action on a level object whose URL carries the level number, passing on the
 * optional share flag and callback.
 */
using System;

public class OpenGraphLevel : OpenGraphObject
{
  private const string ReachAction = "reach";
  private const string LevelType = "level";
  private const string LevelUrlTemplate = BasePublishUrl + "levelNumber={0}";

  public OpenGraphLevel(int level)
  {
    Level = level;
  }

  public int Level { get; private set; }

  public void Reach(bool explicitlyShared = false, Action<bool, string> onCompleted = null)
  {
    // Example: level 7 appends levelNumber=7 to BasePublishUrl.
    string objectUrl = string.Format(LevelUrlTemplate, Level);
    Publish(ReachAction, LevelType, objectUrl, explicitlyShared, onCompleted);
  }
}
