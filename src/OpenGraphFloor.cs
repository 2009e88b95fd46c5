/*
 * Publishes a complete action on a floor object whose URL names its district, tower and floor,
 * passing on the optional share flag and callback.
 */
using System;

public class OpenGraphFloor : OpenGraphObject
{
  private const string CompleteAction = "complete";
  private const string FloorType = "floor";
  private const string FloorUrlTemplate = BasePublishUrl + "districtNumber={0}&towerNumber={1}&floorNumber={2}";

  public OpenGraphFloor(int district, int tower, int floor)
  {
    District = district;
    Tower = tower;
    Floor = floor;
  }

  public int District { get; private set; }

  public int Tower { get; private set; }

  public int Floor { get; private set; }

  public void Complete(bool explicitlyShared = false, Action<bool, string> onCompleted = null)
  {
    // Example: district 2, tower 1, floor 5 gives districtNumber=2&towerNumber=1&floorNumber=5
    // after BasePublishUrl. The arguments follow {0}, {1}, {2}.
    string objectUrl = string.Format(FloorUrlTemplate, District, Tower, Floor);
    Publish(CompleteAction, FloorType, objectUrl, explicitlyShared, onCompleted);
  }
}
