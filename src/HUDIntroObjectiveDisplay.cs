/*
 * Shows a pausing intro panel that lists a level's sub-objectives. On Start it registers with
 * ObjectiveManager. FirePanel shows the panel and its click collider, sets timeScale to 0,
 * disables input, fills the rows and sends a pause-start analytics event. DeactivatePanel hides
 * both, sets timeScale back to 1, enables input and invokes OnPanelDeactivate. Each row pairs a
 * name label, a reward label, an optional box sprite and a combo guide button.
 */
using UnityEngine;
using System.Collections.Generic;

public class HUDIntroObjectiveDisplay : MonoBehaviour {	
	
	public GameObject objectiveDisplayPanel;
    public GameObject objectiveCollider;
	
	public UILabel MainObjectiveNameLabel;
	public UILabel[] SubObjectiveNameLabel;
    public UILabel[] SubObjectiveRewardLabel;
    
    public UISprite[] SubObjectiveBox;
    
    public HUDComboGuide[] comboDetailButtons;
	
    public delegate void OnPanelDeactivateDel();
    /// <summary>
    /// Invoked at the end of DeactivatePanel when anything is subscribed.
    /// </summary>
    public OnPanelDeactivateDel OnPanelDeactivate;
	
    /// <summary>
    /// Number of rows to manage; the label and button arrays, and the box array when not empty,
    /// need at least this many entries.
    /// </summary>
    public int NumSubobjectives;
    
    private List<Challenge> mySubObjectives;
	
	// Use this for initialization
	void Start () {
		SingletonBehaviour<ObjectiveManager>.Instance.RegisterIntroDisplay(this);
	}
	
	// Update is called once per frame
	void Update ()
    {
    }
    
    public void DeactivatePanel ()
    {
        objectiveDisplayPanel.SetActive(false);
        objectiveCollider.SetActive(false);
        // Sets timeScale to 1 rather than restoring an earlier value.
        Time.timeScale = 1;
        SingletonBehaviour<InputFacade>.Instance.InputDisabled = false;
        if(OnPanelDeactivate != null)
        {
            OnPanelDeactivate();
        }
    }
	
    public void FirePanel (List<Challenge> subObjectives, int district, int tower, int floor)
	{
        mySubObjectives = subObjectives;
		objectiveDisplayPanel.SetActive(true);
        objectiveCollider.SetActive(true);
		Time.timeScale = 0;
		SingletonBehaviour<InputFacade>.Instance.InputDisabled = true;
		RefreshDisplay(mySubObjectives);
		AnalyticsSubmitter.Instance.TriggerPauseEvent(FrontendSendAnalyticsEvent.PauseEventType.StartPause, true);
	}
    
    public void RefreshDisplay (List<Challenge> subObjectives)
    {
        // A null list leaves every row as it was.
        if(subObjectives != null)
        {
            for(int sobj = 0; sobj < NumSubobjectives; sobj++)
            {
                // Rows past the challenge count are hidden: with four rows and two challenges,
                // rows 2 and 3 are hidden.
                if(sobj < subObjectives.Count)
                {
                    Challenge challenge = subObjectives[sobj];
                    SubObjectiveNameLabel[sobj].text = challenge.Description.ToUpper();
                    SubObjectiveNameLabel[sobj].MarkAsChanged();
                    NGUITools.SetActive(SubObjectiveNameLabel[sobj].gameObject, true);
                    
                    SubObjectiveRewardLabel[sobj].text = FormatReward(challenge.reward.rewardValue);
                    SubObjectiveRewardLabel[sobj].MarkAsChanged();
                    NGUITools.SetActive(SubObjectiveRewardLabel[sobj].gameObject, true);
                    if(SubObjectiveBox != null && SubObjectiveBox.Length > 0)
                    {
                        NGUITools.SetActive(SubObjectiveBox[sobj].gameObject, true);
                    }
                    // The combo button appears only when the first accepted event type is Combo
                    // and at least one combo is allowed; it shows the first allowed combo.
                    if(challenge.AcceptTypes.Count > 0 &&
                       challenge.AcceptTypes[0] == GameplayEvent.Type.Combo &&
                       challenge.AllowedCombos.Count > 0)
                    {
                        comboDetailButtons[sobj].SetCombo(challenge.AllowedCombos[0]);
                        NGUITools.SetActive(comboDetailButtons[sobj].gameObject, true);
                    }
                    else
                    {
                        NGUITools.SetActive(comboDetailButtons[sobj].gameObject, false);
                    }
                }
                else
                {
                    NGUITools.SetActive(SubObjectiveNameLabel[sobj].gameObject, false);
                    NGUITools.SetActive(SubObjectiveRewardLabel[sobj].gameObject, false);
                    NGUITools.SetActive(comboDetailButtons[sobj].gameObject, false);
                    if(SubObjectiveBox != null && SubObjectiveBox.Length > 0)
                    {
                        NGUITools.SetActive(SubObjectiveBox[sobj].gameObject, false);
                    }
                }
            }
        }
    }
	
	public bool IsPanelActive ()
	{
		// activeSelf reads the panel's own flag and ignores whether its parents are active.
		return objectiveDisplayPanel.activeSelf;
	}
	
	private string FormatReward (int rewardAmount)
	{
		// For 250 this returns "+ 250".
		return "+ "+rewardAmount.ToString();
	}
}
