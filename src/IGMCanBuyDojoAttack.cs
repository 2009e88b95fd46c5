/// <summary>
/// At floor completion, reports IGMUtils.CanBuyNextDojoIncrease for the Attack skill.
/// </summary>
public class IGMCanBuyDojoAttack : IGMCondition
{
	public IGMCanBuyDojoAttack()
	{
	}

	override public void OnFloorComplete() { BaseDoFloorUpdate( IGMUtils.CanBuyNextDojoIncrease( CustomisationMgr.DojoSkillData.SkillType.Attack ) ); }
}
