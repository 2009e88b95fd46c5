/*
 * Mirrors one mediator money value onto this object's UILabel every frame, with a colour-markup
 * prefix. The text is rewritten only when the value differs from the last one written.
 */
using UnityEngine;

public class FrontendRewardMoneyValue : MonoBehaviour 
{
	public enum RewardValue
	{
		TowerCompleteGold,
		DistrictCompleteGold,
	}
	
	public RewardValue							moneyValue;

	private FrontendRewardMediator				myMediator=null;
	private UILabel								myLabel=null;
	/// <summary>
	/// Starts at -1 so the first non-negative value from the mediator is always written.
	/// </summary>
	private int									writtenValue = -1;
	
	private void Start()
	{
		myMediator = FrontendRewardMediator.GetFromCustomisationCentral();
		myLabel = GetComponent<UILabel>();
	}

	private void Update()
	{
		int result = myMediator.GetDisplayMoneyValue(moneyValue);
		
		if(result != writtenValue)
		{
			if(moneyValue == RewardValue.DistrictCompleteGold || moneyValue == RewardValue.TowerCompleteGold)
			{
                myLabel.text = "[FFFFFF]^[-]" + result.ToString();

                myLabel.MarkAsChanged();
				writtenValue = result;
			}
		}
	}
}
