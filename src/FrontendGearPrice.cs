/*
 * Shows the current item's coin, gold or star price with NGUI colour tags, rebuilding the label
 * only when the price changes.
 */
using UnityEngine;

public class FrontendGearPrice : MonoBehaviour 
{
	public enum MoneyType
	{
		Coins,
		Gold,
        Stars
	}

	public FrontendGearMediator 	mediator;
	public MoneyType				moneyType = MoneyType.Gold;
	int								price = -1;

	void Update()
	{
        bool isCoins = moneyType == MoneyType.Coins;
        bool isStars = moneyType == MoneyType.Stars;

		int refresh = mediator.GetMoneyPrice(isCoins, isStars);
		if(refresh != price)
		{
			UILabel label = GetComponent<UILabel>();
			label.text = (isCoins ? "[FFFFFF]{[-][D8D4D5]" : "[FFFFFF]^[-][FBC321]") + string.Format("{0:n0}", refresh) + "[-]";
            // For stars, this replaces the coin or gold text built on the line above.
            label.text = isStars ? "[FFFFFF]}[-][FBC321]" + string.Format("{0:n0}", refresh) + "[-]" : label.text;
			label.MarkAsChanged();
			price = refresh;
		}
	}
}
