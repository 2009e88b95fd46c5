/*
 * Publishes a complete action for a tower, identified by district and tower number in the object
 * URL.
 */
using System;

public class OpenGraphTower : OpenGraphObject
{
  private const string CompleteAction = "complete";
  private const string TowerType = "tower";
  private const string TowerUrlTemplate = "https://play.sharing.example/api/og?districtNumber={0}&towerNumber={1}";

  public OpenGraphTower(int district, int tower)
  {
    District = district;
    Tower = tower;
  }

  public int District { get; private set; }

  public int Tower { get; private set; }

  public void Complete(bool explicitlyShared = false, Action<bool, string> onCompleted = null)
  {
    // District 3, tower 7 ends the URL with "districtNumber=3&towerNumber=7".
    string objectUrl = string.Format(TowerUrlTemplate, District, Tower);
    Publish(CompleteAction, TowerType, objectUrl, explicitlyShared, onCompleted);
  }
}
