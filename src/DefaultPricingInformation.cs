using System.Collections.Generic;

/// <summary>
/// Store price tiers by country, for items that give a PriceTier instead of their own prices.
/// </summary>
public static class DefaultPricingInformation
{
	/// <summary>
	/// The price of each tier, tier 1 first. Only the US dollar tiers are known here; other
	/// countries fall back to them (IAPItem.TryGetPrice).
	/// </summary>
	public static readonly Dictionary<NTCountry, decimal[]> PriceTierTable = new Dictionary<NTCountry, decimal[]>
	{
		{
			NTCountry.USA, new decimal[]
			{
				0.99m, 1.99m, 2.99m, 3.99m, 4.99m, 5.99m, 6.99m, 7.99m, 8.99m, 9.99m,
				10.99m, 11.99m, 12.99m, 13.99m, 14.99m, 15.99m, 16.99m, 17.99m, 18.99m, 19.99m,
				20.99m, 21.99m, 22.99m, 23.99m, 24.99m, 25.99m, 26.99m, 27.99m, 28.99m, 29.99m,
				30.99m, 31.99m, 32.99m, 33.99m, 34.99m, 35.99m, 36.99m, 37.99m, 38.99m, 39.99m,
				40.99m, 41.99m, 42.99m, 43.99m, 44.99m, 45.99m, 46.99m, 47.99m, 48.99m, 49.99m,
				54.99m, 59.99m, 64.99m, 69.99m, 74.99m, 79.99m, 84.99m, 89.99m, 94.99m, 99.99m,
				109.99m, 119.99m, 124.99m, 129.99m, 139.99m, 149.99m, 159.99m, 169.99m, 174.99m, 179.99m,
				189.99m, 199.99m, 209.99m, 219.99m, 229.99m, 239.99m, 249.99m, 299.99m, 349.99m, 399.99m,
				449.99m, 499.99m, 599.99m, 699.99m, 799.99m, 899.99m, 999.99m
			}
		},
	};
}
