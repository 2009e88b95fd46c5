using System;

/// <summary>
/// A street of the endless mode, numbered by the wave reached.
/// </summary>
public class OpenGraphStreet : OpenGraphObject
{
  private const string GetToAction = "get_to";
  private const string StreetType = "street";
  private const string StreetUrlTemplate = BasePublishUrl + "streetNumber={0}";

  public OpenGraphStreet(int street)
  {
    Street = street;
  }

  public int Street { get; private set; }

  public void GetTo(bool explicitlyShared = false, Action<bool, string> onCompleted = null)
  {
    string objectUrl = string.Format(StreetUrlTemplate, Street);
    Publish(GetToAction, StreetType, objectUrl, explicitlyShared, onCompleted);
  }
}
