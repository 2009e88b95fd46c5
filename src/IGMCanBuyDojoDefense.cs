/// <summary>
/// At floor completion, reports IGMUtils.CanBuyNextDojoIncrease for the Defense skill.
/// </summary>
public class IGMCanBuyDojoDefense : IGMCondition
{
	public IGMCanBuyDojoDefense()
	{
	}

	override public void OnFloorComplete() { BaseDoFloorUpdate( IGMUtils.CanBuyNextDojoIncrease( CustomisationMgr.DojoSkillData.SkillType.Defense ) ); }
}
