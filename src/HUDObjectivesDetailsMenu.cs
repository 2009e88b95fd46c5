/*
 * Objectives panel that shows one row per current sub-objective. Each row has a description,
 * progress bar, success tick, combo guide and optional border. Challenges come from
 * ObjectiveManager at start and again on each OnObjectiveChange. RefreshDisplay rebuilds every row
 * then, and Update keeps visibility in step each frame. All row arrays are indexed together, so
 * they must be at least as long as progressBars and DescriptionLabels.
 */
using UnityEngine;
using System.Collections.Generic;

public class HUDObjectivesDetailsMenu : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{
		// The subscription is made before the first fetch, so a change raised right after start
		// still reaches SetChallenges.
		ObjectiveManager.Instance.OnObjectiveChange += SetChallenges;
		
		SetChallenges(ObjectiveManager.Instance.GetSubobjectives());
		
		RefreshDisplay ();
	}
	
	void Update()
	{
		for(int i = 0; i < progressBars.Length; i++)
		{
			if(i >= challenges.Count)
			{
				if(progressBars[i].gameObject.activeSelf)
				{
					progressBars[i].gameObject.SetActive(false);
				}
				if(successTicks[i].gameObject.activeSelf)
				{
					successTicks[i].gameObject.SetActive(false);
				}
				
				// Unlike the bar and tick above, these are deactivated every frame with no
				// activeSelf check.
				comboGuides[i].gameObject.SetActive(false);
				DescriptionLabels[i].gameObject.SetActive(false);
				
				// Borders are optional; an empty or null array skips them, but a non-empty one
				// must cover every row.
				if(borders != null && borders.Length != 0)
				{
					borders[i].gameObject.SetActive(false);
				}
			}
			else
			{
				// Progress bars only get the challenge again while LevelManager reports
				// PauseTimeinLevel.
				if(challenges[i] != null && LevelManager.Instance.PauseTimeinLevel)
				{
					progressBars[i].SetChallenge(challenges[i]);
				}
				
				int success = challenges[i].SuccessesRequired;
				// A challenge needing one success shows a tick instead of a bar.
				if(success == 1)
				{
					if(progressBars[i].gameObject.activeSelf)
					{
						progressBars[i].gameObject.SetActive(false);
					}
				}
				
				if(!RequiresTick(challenges[i]))
				{
					if(successTicks[i].gameObject.activeSelf)
					{
					successTicks[i].gameObject.SetActive(false);
					}
				}
				// A combo guide appears only when the first accepted event type is Combo and at
				// least one allowed combo exists; it shows the first combo.
				if(challenges[i].AcceptTypes.Count != 0 && challenges[i].AcceptTypes[0] == GameplayEvent.Type.Combo && challenges[i].AllowedCombos.Count != 0)
				{
					comboGuides[i].SetCombo(challenges[i].AllowedCombos[0]);
					comboGuides[i].gameObject.SetActive(true);
				}
				else
				{
					comboGuides[i].gameObject.SetActive(false);
				}
			}
		}
	}
	
	void RefreshDisplay()
	{
		
		// Rows beyond the challenge count get an empty label and have all parts hidden.
		for(int i = 0; i < DescriptionLabels.Length; i++)
		{
			if(i >= challenges.Count)
			{
				DescriptionLabels[i].text = string.Empty;
				progressBars[i].gameObject.SetActive(false);
                successTicks[i].gameObject.SetActive(false);
                comboGuides[i].gameObject.SetActive(false);
                
                if(borders != null && borders.Length != 0)
                {
                    borders[i].gameObject.SetActive(false);
                }
			}
			else
			{
				DescriptionLabels[i].text = challenges[i].Description.ToUpper();
				DescriptionLabels[i].gameObject.SetActive(true);
				if(borders != null && borders.Length != 0)
				{
					borders[i].gameObject.SetActive(true);
				}
				
				if(challenges[i] != null)
				{
					progressBars[i].SetChallenge(challenges[i]);
					progressBars[i].gameObject.SetActive(true);
					
					int success = challenges[i].SuccessesRequired;
					if(success == 1)
					{
						progressBars[i].gameObject.SetActive(false);
						// For example, a one-success challenge that is completed shows its tick;
						// one not yet completed hides it.
						successTicks[i].gameObject.SetActive(RequiresTick(challenges[i]));
					}
					if(challenges[i].AcceptTypes.Count != 0 && challenges[i].AcceptTypes[0] == GameplayEvent.Type.Combo && challenges[i].AllowedCombos.Count != 0)
					{
						comboGuides[i].gameObject.SetActive(true);
						comboGuides[i].SetCombo(challenges[i].AllowedCombos[0]);
					}
					else
					{
						comboGuides[i].gameObject.SetActive(false);
					}
				}
				else
				{
					progressBars[i].gameObject.SetActive(false);
				}
			}
		}
	}
	
	void SetChallenges(List<Challenge> _challenges)
	{
		// A null list becomes an empty one, so Count checks elsewhere stay valid and every row is
		// hidden.
		if(_challenges == null)
		{
			challenges = new List<Challenge>();
		}
		else
		{			
			challenges = _challenges;
		}
		
		RefreshDisplay();
	}
	
	void OnDestroy()
	{
		if(ObjectiveManager.Instance != null)
		{
			ObjectiveManager.Instance.OnObjectiveChange -= SetChallenges;
		}
	}
	
	/// <summary>
	/// Returns true only when exactly one success is required and the challenge is completed. A
	/// challenge needing 3 returns false even when complete.
	/// </summary>
	bool RequiresTick(Challenge challenge)
	{
		if(challenge.SuccessesRequired == 1)
		{
			if(challenge.Completed)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		
		return false;
	}

	public UILabel[] DescriptionLabels;
	public HUDObjectiveProgressBar[] progressBars;
	public UISprite[] successTicks;
	public HUDComboGuide[] comboGuides;
	public UISprite[] borders;
	
	
	//assigned by objective manager
	List<Challenge> challenges;
}
