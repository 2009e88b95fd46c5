/*
 * Keeps a UILabel showing the mediator's consumable price in the chosen currency. The text is
 * rebuilt only when the price differs from the cached one, and price starts at -1 so the first
 * Update writes it.
 */
using UnityEngine;


[AddComponentMenu("Frontend/Consumables Price")]
public class FrontendConsumablesPrice : MonoBehaviour
{
	FrontendConsumablesMediator mediator;
	public enum MoneyType
	{
		Coins,
		Gold,
		Stars,
	}
	
	public MoneyType moneyType = MoneyType.Gold;
	
	int price = -1;
	void Start ()
	{
		mediator = FrontendConsumablesMediator.GetFromCustomisationCentral();
	}

	void Update()
	{
		bool isCoins = moneyType == MoneyType.Coins;
		bool isStars = (moneyType == MoneyType.Stars);
		int newPrice = mediator.GetMoneyPrice(isCoins, -1, moneyType == MoneyType.Stars);
		if (newPrice != price)
		{
			UILabel ourLabel = GetComponent<UILabel>();
			if (newPrice != 0)
			{
				// The coin prefix is chosen first, then replaced for stars. The prefix uses NGUI
				// colour markup closed by [-]. The number is formatted with the current culture's
				// group separators; for example, 12500 becomes "12,500".
				ourLabel.text = isCoins ?  "[FFFFFF]{[-][D8D4D5]" : "[FFFFFF]^[-][FBC321]";
				ourLabel.text = isStars ? "[FFFFFF]}[-][FBC321]" : ourLabel.text;
				
				ourLabel.text += string.Format("{0:n0}", newPrice) + "[-]";
			}
			else
			{
				// A price of exactly zero, for instance an already found upgrade, shows the
				// localised "Free" text.
				ourLabel.text = Localization.instance.Get("Free");
			}

			ourLabel.MarkAsChanged();
			price = newPrice;
		}
	}
}
