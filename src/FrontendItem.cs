/*
 * Abstract base for a shop item shown in the frontend. Subclasses supply the name and sprite and
 * load their data in ApplyItemIndex; the base gives zero prices, no purchase and a discount looked
 * up by id. Setting SetItemIndex loads the data first and then points any linked purchase button
 * at this item.
 */
using UnityEngine;

public abstract class FrontendItem : MonoBehaviour
{
	private string swrveId;

	public FrontendPurchaseButton purchaseButton;

	public virtual bool IsPurchasable => false;

	public abstract string Sprite { get; }

	public abstract string Name { get; }

	public virtual string Description => string.Empty;

	public virtual float Price => 0f;

	public virtual float OriginalPrice => 0f;

	public virtual float StarPrice => 0f;

	public virtual bool StarLocked => false;

	public virtual int TypeOfCurrency => 0;

	public virtual string OriginalPriceString => string.Empty;

	public virtual string DiscountPriceString => string.Empty;

	/// <summary>
	/// Returns the modifier stored under swrveId in the player's discount container, or 0 when no
	/// entry matches, which makes HasDiscount false.
	/// </summary>
	public virtual float Discount => CustomisationPlayer.GetPersistentInstance().GetDiscountContainer().GetDiscountModifier(swrveId);

	public virtual bool HasDiscount => Discount > 0f;

	public int SetItemIndex
	{
		set
		{
			ApplyItemIndex(value);
			// The button link is made after ApplyItemIndex, so the button never sees an item whose
			// data is not yet loaded.
			if ((bool)purchaseButton)
			{
				purchaseButton.item = this;
			}
		}
	}

	protected abstract void ApplyItemIndex(int index);

	public virtual bool Buy() => false;
}
