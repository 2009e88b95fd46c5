/*
 * Stores price discounts keyed by a string id in insertion order, without checking for duplicates.
 * Lookups scan the list linearly and stop at the first match.
 */
using System.Collections.Generic;

public class FrontendDiscountContainer
{
	public class Discount
	{
		public string swrveId;

		public float discount;
	}

	private List<Discount> discounts = new List<Discount>();

	public void AddDiscount(string swrveId, float discount)
	{
		Discount newDiscount = new Discount();
		newDiscount.swrveId = swrveId;
		newDiscount.discount = discount;
		discounts.Add(newDiscount);
	}

	public void ClearDiscounts()
	{
		discounts.Clear();
	}

	/// <summary>
	/// Only checks for presence, so an entry added with discount 0 still counts as a discount here.
	/// </summary>
	public bool HasDiscount(string swerveId)
	{
		foreach (Discount discount in discounts)
		{
			if (discount.swrveId == swerveId)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// An unknown id gives 0, the same as an entry stored with 0. With duplicates, the earliest
	/// added value wins.
	/// </summary>
	public float GetDiscountModifier(string swrveId)
	{
		foreach (Discount discount in discounts)
		{
			if (discount.swrveId == swrveId)
			{
				return discount.discount;
			}
		}
		return 0f;
	}
}
