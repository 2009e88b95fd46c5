using UnityEngine;

public abstract class FrontendItem : MonoBehaviour
{
	private string swrveId;

	public FrontendPurchaseButton purchaseButton;

	public abstract bool IsPurchasable { get; }

	public abstract string Sprite { get; }

	public abstract string Name { get; }

	public abstract string Description { get; }

	public abstract float Price { get; }

	public abstract float OriginalPrice { get; }

	public abstract float StarPrice { get; }

	public abstract bool StarLocked { get; }

	public abstract int TypeOfCurrency { get; }

	public abstract string OriginalPriceString { get; }

	public abstract string DiscountPriceString { get; }

	public virtual float Discount => CustomisationPlayer.GetPersistentInstance().GetDiscountContainer().GetDiscountModifier(swrveId);

	public virtual bool HasDiscount => Discount > 0f;

	/// <summary>
	/// Write-only: loads the item's data, then links the purchase button back to this item.
	/// </summary>
	public int SetItemIndex
	{
		set
		{
			ApplyItemIndex(value);
			if ((bool)purchaseButton)
			{
				purchaseButton.item = this;
			}
		}
	}

	protected abstract void ApplyItemIndex(int index);

	public abstract bool Buy();
}
