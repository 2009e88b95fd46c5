/*
 * On click, adds moneyCount (ten by default) of the chosen currency to the persistent player, gold
 * through AddGoldEarned and coins through AddCoinEarned.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Earn Money")]
public class FrontendEarnMoney : MonoBehaviour {

	public enum MoneyType
	{
		Gold,
		Coin,
	}
	
	public int moneyCount = 10;
	public MoneyType moneyType;
	private CustomisationPlayer player;
	
	void Start()
	{
		player = CustomisationPlayer.GetPersistentInstance();
	}
	
	void OnClick() {
		if(moneyType == MoneyType.Gold)
		{
			player.AddGoldEarned(moneyCount);
		}
		else if(moneyType == MoneyType.Coin)
		{
			player.AddCoinEarned(moneyCount);
		}
	}
}
