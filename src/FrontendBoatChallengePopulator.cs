/*
 * Holds label references for easy, medium and hard challenge tiers, plus private helpers that
 * format a reward amount and a time bonus as label text.
 */
using UnityEngine;

public class FrontendBoatChallengePopulator : MonoBehaviour
{
	public UILabel easyDescription;
	public UILabel easyTimeBonus;
	public UILabel easyRewardAmount;
	public UILabel mediumDescription;
	public UILabel mediumTimeBonus;
	public UILabel mediumRewardAmount;
	public UILabel hardDescription;
	public UILabel hardTimeBonus;
	public UILabel hardRewardAmount;
	
	// Use this for initialization
	void Start()
	{
	}
	
	private string FormatMoney(int amount)
	{
		return string.Concat("[FFFFFF]{[-][D8D4D5]",amount);
	}
	
	private string FormatTime(int amount)
	{
		// For example, 15 becomes "+15s".
		return string.Format("+{0}s",amount);
	}
	
	// Update is called once per frame
	void Update()
	{
	}
}
