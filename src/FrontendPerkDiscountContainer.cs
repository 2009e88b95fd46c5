/*
 * Keeps a list of perk discounts and answers whether a consumable has one and how large it is. An
 * entry with an empty perk ID matches every consumable. Lookups return the first match in
 * insertion order, so an earlier blanket discount hides a later specific one. A result of 0 means
 * no match.
 */
using UnityEngine;
using System.Collections.Generic;

public class FrontendPerkDiscountContainer
{
	public class Discount
	{
		public string	perkID;
		public float 	discount;
	}
	
	private List<Discount> discounts = new List<Discount>();

	public void AddDiscount(string perkID, float discount)
	{
		Discount d = new Discount();
		d.perkID = perkID;
		d.discount = discount;
		discounts.Add(d);
	}
	
	public void ClearDiscounts()
	{
		discounts.Clear();
	}
	
	public bool HasDiscounts()
	{
		return (discounts.Count > 0);
	}
	
	public bool HasDiscount( CustomisationMgr.ConsumableType type)
	{
		foreach(Discount d in discounts)
		{
			if( d.perkID == string.Empty || d.perkID == type.uniqueTag ) return true;
		}
		return false;
	}
	
	public float GetDiscountModifier( CustomisationMgr.ConsumableType type)
	{
		foreach(Discount d in discounts)
		{
			if (d.perkID == string.Empty || d.perkID == type.uniqueTag) return d.discount;
		}
		return 0;
	}
}
