using UnityEngine;
using System.Collections.Generic;

public class ChallengeManager : MonoBehaviour {

    public GameObject hudPanel;




	public Camera UICamera;

	public List<GameObject> m_ChallengePrefabs;
	List<ChallengeController> m_Challenges;
	bool m_bComplete;
	// Use this for initialization
	void Start () {
		//instantiate all the challenges that we have
		m_Challenges = new List<ChallengeController>();
		// Each prefab is instantiated once; one object may carry both a challenge and a message
		// component.
		foreach(GameObject c in m_ChallengePrefabs)
		{
			GameObject newChallenge = (GameObject)Instantiate(c);

			//it's a challenge! register it and give it the HUD panel
			ChallengeController temp = newChallenge.GetComponent<ChallengeController>();
			if(temp != null)
			{
				m_Challenges.Add(temp);
                temp.setHudPanel(hudPanel);


			}
			mkMessage message = newChallenge.GetComponent<mkMessage>();
			if(message != null)
			{
                message.setHudPanel(hudPanel);

				message.setCamera(UICamera);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void addAttack(CombatAttack _attack)
	{
		if(!m_bComplete)
		{
			int completed = 0;
			// Stays null until Start has run, so earlier attacks are ignored.
			if(m_Challenges != null){
				foreach(ChallengeController c in m_Challenges)
				{
					if(c.addAttack(_attack))
					{
						completed++;
					}
				}
				// Needs every challenge to return true for this same attack. With no challenges,
				// the first attack completes it and later attacks are ignored.
				if (completed >= m_Challenges.Count){
					m_bComplete = true;
				}
			}
		}
	}
}
