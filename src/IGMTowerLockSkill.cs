/// <summary>
/// On entering the matching tower, reports true (locked out) unless the player's skill level is
/// above myRequiredLevel, or equal to it with pip 10. With required level 3: level 3 with pip 9 is
/// locked, level 3 with pip 10 or level 4 passes. A failed GetCurrentSkill also locks. Other towers
/// or a missing player give false. GetExtraID looks like D1T2L3Attack.
/// </summary>
public class IGMTowerLockSkill : IGMCondition
{
	private int myDistrictID;
	private int myTowerID;
	private int myRequiredLevel;
	CustomisationMgr.DojoSkillData.SkillType mySkill;

	public IGMTowerLockSkill( int districtID, int towerID, int requiredLevel, CustomisationMgr.DojoSkillData.SkillType skill )
	{
		myDistrictID = districtID;
		myTowerID = towerID;
		myRequiredLevel = requiredLevel;
		mySkill = skill;
	}

	public override void OnTowerEntry( int districtID, int towerID )
	{
		bool isPlayerLockedOut = false;
		if( myDistrictID == districtID && myTowerID == towerID ) // Correct tower?
		{
			CustomisationPlayer playerPersistentScript = CustomisationPlayer.GetPersistentInstance();
			if( playerPersistentScript != null )
			{
				int researchLvl, researchPip;
				if( playerPersistentScript.GetCurrentSkill( out researchLvl, out researchPip, mySkill ) )
				{
					if( researchLvl > myRequiredLevel || (researchLvl == myRequiredLevel && researchPip == 10) )
					{
						isPlayerLockedOut = false;
					}
					else
					{
						isPlayerLockedOut = true; // But we don't have that high!
					}
				}
				else
				{
					isPlayerLockedOut = true; // But we don't have that amount of research!
				}
			}
		}
		
		BaseDoTowerEntryUpdate( isPlayerLockedOut );
	}

    public override string GetExtraID()
    {
        return "D" + myDistrictID.ToString() + "T" + myTowerID.ToString() + "L" + myRequiredLevel.ToString() + mySkill.ToString();
    }
}
