/*
 * Maps customisation gear types to shop item types and publishes a buy action for an item
 * identified by its SwrveId and type.
 */
using System;

public static class OpenGraphShopItemTypeExtensions
{
  /// <summary>
  /// Tattoos map to Tattoo and Clothing to Vest, and every other gear type becomes Unknown, which
  /// Buy refuses to publish.
  /// </summary>
  public static OpenGraphShopItemType ToOpenGraphShopItemType(this CustomisationPlayer.GearType gearType)
  {
    switch (gearType)
    {
      case CustomisationPlayer.GearType.Tattoos:
        return OpenGraphShopItemType.Tattoo;
      case CustomisationPlayer.GearType.Clothing:
        return OpenGraphShopItemType.Vest;
      default:
        return OpenGraphShopItemType.Unknown;
    }
  }

  public static string ToTypeId(this OpenGraphShopItemType type)
  {
    // The type id is the lowercased enum name, so Vest gives "vest".
    return type.ToString().ToLower();
  }
}

public class OpenGraphShopItem : OpenGraphObject
{
  private const string BuyAction = "buy";
  private const string ShopItemUrlTemplate = "https://play.sharing.example/api/og?{0}={1}";

  public OpenGraphShopItem(string swrveId, OpenGraphShopItemType itemType)
  {
    SwrveId = swrveId;
    OpenGraphShopItemType = itemType;
  }

  public string SwrveId { get; private set; }

  public OpenGraphShopItemType OpenGraphShopItemType { get; private set; }

  public void Buy(bool explicitlyShared = false, Action<bool, string> onCompleted = null)
  {
    // Unknown items return without publishing or calling onCompleted.
    if (OpenGraphShopItemType == OpenGraphShopItemType.Unknown)
    {
      return;
    }

    // The type id is the query key and SwrveId its value, so a Tattoo with id 12 ends in
    // "tattoo=12".
    string objectUrl = string.Format(ShopItemUrlTemplate, OpenGraphShopItemType.ToTypeId(), SwrveId);
    Publish(BuyAction, OpenGraphShopItemType.ToTypeId(), objectUrl, explicitlyShared, onCompleted);
  }
}
