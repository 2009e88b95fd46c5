/// <summary>
/// What in-game messages ask of a shop screen: open it on an item, give an item away, and discount
/// an item. Item references are the catalogue references the messages carry.
/// </summary>
public interface IFrontendShopMediator
{
	/// <summary>
	/// Discounts are fractions of the price: 0.25 takes a quarter off.
	/// </summary>
	void ApplyDiscount(string itemReference, float goldDiscount, float coinDiscount);
	void PromptItem(string itemReference);
	void GiftItem(string itemReference);
	bool IsDiscountValid(string itemReference);
}
