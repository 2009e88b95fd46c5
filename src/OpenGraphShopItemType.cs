/// <summary>
/// Shop item categories: weapon, vest, tattoo and perk, with Unknown first and Invalid last.
/// </summary>
public enum OpenGraphShopItemType{
	Unknown,
	Weapon,
	Vest,
	Tattoo,
	Perk,
	Invalid
};
