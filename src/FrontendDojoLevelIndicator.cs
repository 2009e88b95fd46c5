/*
 * Fills this sprite with the current skill level's share of the maximum level, and fills the
 * optional shade sprite with the previous level's share, floored at zero.
 */
using UnityEngine;

public class FrontendDojoLevelIndicator : MonoBehaviour 
{
	FrontendDojoMediator myMediator;
	UISprite myFilledSprite;
	public UISprite shadeSprite;
	public CustomisationMgr.DojoSkillData.SkillType whichStat;

	void Awake()
	{
		myMediator = FrontendDojoMediator.GetFromCustomisationCentral();
		myFilledSprite = GetComponent<UISprite>();
	}
	
	public void RefreshDisplay()
	{
		myFilledSprite.fillAmount = myMediator.GetLevelProgress(whichStat);
		if(shadeSprite != null)
		{
			shadeSprite.fillAmount = myMediator.GetLastLevelProgress(whichStat);
		}
    }
}
