/*
 * Publishes a complete action on a district object whose URL carries the district number, passing
 * on the optional share flag and callback.
 */
using System;

public class OpenGraphDistrict : OpenGraphObject
{
  private const string CompleteAction = "complete";
  private const string DistrictType = "district";
  private const string DistrictUrlTemplate = BasePublishUrl + "districtNumber={0}";

  public OpenGraphDistrict(int district)
  {
    District = district;
  }

  public int District { get; private set; }

  public void Complete(bool explicitlyShared = false, Action<bool, string> onCompleted = null)
  {
    // Example: district 3 appends districtNumber=3 to BasePublishUrl.
    string objectUrl = string.Format(DistrictUrlTemplate, District);
    Publish(CompleteAction, DistrictType, objectUrl, explicitlyShared, onCompleted);
  }
}
