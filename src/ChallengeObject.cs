/*
 * One challenge step. It needs m_Num attacks whose first tag is in m_AllowedAttackTags, and it
 * counts them down in m_AttacksLeft, which OnEnable and resetNum refill from m_Num.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChallengeObject : ScriptableObject
{
    public List<AttackTag> m_AllowedAttackTags;

    public int m_Num;

    private int m_AttacksLeft;
    	
    void OnEnable()
    {
        m_AttacksLeft = m_Num;
    }

    public void resetNum()
    {
        m_AttacksLeft = m_Num;
    }
	/// <returns>
    /// -1 wrong move
    /// 0 challenge already complete
    /// 1 partial complete
    /// 2 complete
	/// </returns>
	public int checkComplete(CombatAttack _attack) 
    {
        int iLast = m_AttacksLeft;

		if (m_AttacksLeft <= 0)
        {
            return 0; 
        }

        AttackTag pTag = _attack.AttackParameters.TagsNew[0];

		
		// If a tag is listed twice, one attack counts twice; for example, a step with m_Num 2
		// finishes in a single hit.
		foreach (AttackTag Item in m_AllowedAttackTags)
		{
            if(pTag == Item)
            {
                m_AttacksLeft--;
            }
			
		}

        if (m_AttacksLeft <= 0)
        {
            return 2;
        }
        else if (m_AttacksLeft < iLast)
        {
            return 1;
        }

        return -1;
	}

}
