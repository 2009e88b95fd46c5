/*
 * Tracks a combat challenge made of ChallengeObject steps, fed one attack at a time through
 * addAttack. In ordered mode each attack is checked against the current step only; in unordered
 * mode it is checked against every step. Each success restarts a countdown of m_fDelay seconds in
 * Update, and if it runs out first all progress resets. Floating Good, bad and Winner messages go
 * through an mkMessage component on the same object. Once every step finishes m_iNumRepeats times,
 * the win object is parented to the HUD panel given to setHudPanel and shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChallengeController : MonoBehaviour {
    public List<ChallengeObject> Challenges;

    public bool m_bOrdered = true;
    public bool m_bMistakeAllowed = false;
    public float m_fDelay = 0.5f;
    /// <summary>
    /// Seconds left before partial progress is wiped; it only counts while above zero, so zero
    /// means idle.
    /// </summary>
    private float m_fCountdown = 0f;

    /// <summary>
    /// Count of finished steps; in ordered mode it is also the index of the step being checked.
    /// </summary>
    private int m_iComplete = 0;

    private bool m_bComplete = false;

    /// <summary>
    /// Full completions still needed. Starting at 3, the first two completions show the remaining
    /// count (2, then 1) and reset; the third wins.
    /// </summary>
    public float m_iNumRepeats = 1;

	// Use this for initialization
	void Start () 
    {

	}

    private GameObject hudPanel;
    public GameObject ChallengeWinObject;

    public void setHudPanel(GameObject pPanel)
    {
        hudPanel = pPanel;
    }

    private void reset()
    {
        m_iComplete = 0;
        foreach (ChallengeObject item in Challenges)
        {
            item.resetNum(); 
        }
    }
	// Update is called once per frame
	void Update () 
    {
        // Frozen after the win. Crossing zero resets every step, so the player must keep
        // succeeding within m_fDelay of the last success.
        if( !m_bComplete && m_fCountdown > 0f)
        {
            m_fCountdown -= Time.deltaTime;
            if (m_fCountdown < 0f) 
            {
                reset();
            }
        }
	}
    void OnChallengeWin()
    {
        if (ChallengeWinObject != null)
        {
            // Needs setHudPanel to have been called before the win.
            ChallengeWinObject.transform.parent = hudPanel.transform;
            ChallengeWinObject.SetActive(true);
        }
    }
    public void OnChallengeMessage(string sText, bool bGood, Vector3 location)
    {
        mkMessage pMessage = base.GetComponent<mkMessage>();

        if (pMessage != null)
        {
            // Messages spawn 0.15 units above the given position.
            Vector3 aboveTower = new Vector3(0.0f, 0.15f, 0.0f);
            if (bGood)
            {
                Color goodColour = new Color(0, 1, 0, 1);
				pMessage.SpawnMessage(sText, aboveTower + location, goodColour);
            }
            else
            {
                Color badColour = new Color(1, 0, 0, 1);
                pMessage.SpawnMessage(sText, aboveTower + location, badColour);
            }
        }
    }

    public bool addAttack(CombatAttack _attack)
    {
       

        int iStatus = 0;
        if(m_bComplete)
        {
            // Once won, every later attack reports true without changing any state.
            return true;
        }




        if(m_bOrdered)
        {
            ChallengeObject first = Challenges[m_iComplete];


            int iCheck = first.checkComplete(_attack);    

            
            // 1 or 2 means the attack matched this step, so the reset countdown restarts.
            if(iCheck >= 1 )//complete or completing
            {
                m_fCountdown = m_fDelay;

                if(iCheck == 2)//complete
                {
                    m_iComplete++;
                }
                
                        
                
                iStatus = 1;
                
            }
            else if(iCheck == -1 && !m_bMistakeAllowed)
            {
                // A wrong move (-1) restarts all steps unless mistakes are allowed; a 0 (step
                // already done) changes nothing.
                iStatus = 2;
                reset();
                
            }           
 
        }
        else //no order
        {
            // Unordered: one attack can advance several steps that share its tag. Wrong moves
            // never reset here and iStatus stays 0, so no Good or bad message is shown.
            foreach( ChallengeObject item in Challenges)
            {
                int iCheck = item.checkComplete(_attack);    

            
                if(iCheck >= 1  )//complete or completing
                {
                    m_fCountdown = m_fDelay;

                    if(iCheck == 2)//complete
                    {
                        m_iComplete++;
                    }
                          
                
                    
                
                }
                
                
            }
        }


        // Every step is done; one repeat is used up.
        if (m_iComplete >= Challenges.Count )//complete
        {
            m_iNumRepeats -= 1;

            if (m_iNumRepeats <= 0)
            {
                OnChallengeMessage("Winner", true,_attack.Victim.transform.position);
                OnChallengeWin();
                m_bComplete = true;
                return true; //complete

            }
            //Completed a repeat, it is not over yet.

                string sMsg = string.Format(Localization.instance.Get("NMoreTimes"), m_iNumRepeats);
                // Shows the localized remaining count, then resets the steps for the next round.
                OnChallengeMessage(sMsg, true, _attack.Victim.transform.position);
                reset();

            

            
        }
        else if (iStatus > 0 )
        {

            if(iStatus == 1)
            {

                OnChallengeMessage("Good", true, _attack.Victim.transform.position);
            }
            else if(iStatus == 2)
            {

                OnChallengeMessage("bad", false, _attack.Victim.transform.position);
            }


        }

      

        // False means not yet won, including right after a finished repeat.
        return false;
    } 

}
