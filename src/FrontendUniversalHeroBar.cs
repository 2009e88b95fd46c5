/*
 * Shows the player's attack or defense dojo skill as two fill bars and a label. RefreshDisplay
 * reads the current multiplier, next multiplier and display value for the chosen skill from the
 * persistent player. It divides both multipliers by the skill's maximum to get the fill amounts
 * and writes the truncated display value to the label. The position properties turn bar widths and
 * fill amounts into horizontal distances from the bars' left end. Awake gathers references and
 * refreshes, so the properties reflect the most recent refresh.
 */
using UnityEngine;


public class FrontendUniversalHeroBar : MonoBehaviour
{
    public CustomisationMgr.DojoSkillData.SkillType skillType;
    public UISprite currentFillBar;
    public UISprite modifiedFillBar;
    public UILabel progressLabel;
    public UILabel nextLabel;
    
    private CustomisationPlayer player;
    private CustomisationMgr cMgr;
    private FrontendGearMediator gearMediator;
    /// <summary>
    /// Current multiplier for the selected skill; it is reset to 1 at each refresh.
    /// </summary>
    private float dojoMultiplier;
    private float fullDojoMultiplier;
    private float nextDojoMultiplier;
    /// <summary>
    /// Divisor for both fill amounts; it is set only for the Attack and Defense skill types.
    /// </summary>
    private float max;
    public PlayMakerFSM fsm;

    public string CurrentDojoValueString
    {
        get{
            return FormatProgress();
        }
    }
    public string NextDojoValueString
    {
        get
        {
            // The cast truncates toward zero: a current value of 3.0 and a next value of 5.7 give
            // "+ 2".
            int nextDifference = (int)((nextDojoMultiplier - dojoMultiplier));
            return "+ " + nextDifference;
        }
    }
    
    public bool ShouldDisplayNextDojoValue
    {
        get
        {
            return nextDojoMultiplier > dojoMultiplier;
        }
    }

    public float CentreOfCurrentBarPosition
    {
        get
        {
            // Bar width (x scale) times fill gives the filled length, and halving gives its
            // midpoint. For example, width 200 at fill 0.4 gives 80, then 40.
            float currentPositionFromLeft = currentFillBar.transform.localScale.x * currentFillBar.fillAmount;
            currentPositionFromLeft = currentPositionFromLeft / 2.0f;
            return currentPositionFromLeft;
        }
    }

    public float RightOfCurrentBarPosition
    {
        get
        {
            return currentFillBar.transform.localScale.x * currentFillBar.fillAmount;
        }
    }

    public float CentreOfModifiedBarPosition
    {
        get
        {
            // Finds the midpoint of the extra segment between the current and modified fill ends.
            // For example, ends at 80 and 120 give 80 + 20 = 100.
            float currentPositionFromLeft = currentFillBar.transform.localScale.x * currentFillBar.fillAmount;
            float modifiedPositionFromLeft = modifiedFillBar.transform.localScale.x * modifiedFillBar.fillAmount;
            float difference = modifiedPositionFromLeft - currentPositionFromLeft;
            float halfDifference = difference / 2;
            float modifiedPositionFromTheRealModifiedLeftEdgeToTheActualDifference = currentPositionFromLeft + halfDifference;
            return modifiedPositionFromTheRealModifiedLeftEdgeToTheActualDifference;
        }
    }
    public bool CurrentBarIsEmpty
    {
        get
        {
            float currentPositionFromLeft = currentFillBar.transform.localScale.x * currentFillBar.fillAmount;
            float currentLabelWidth = progressLabel.transform.localScale.x;
            // The bar counts as empty when the multiplier is exactly 1, or when the filled length
            // is shorter than the label width plus 10. For example, a label 60 wide with a fill of
            // 65 gives 70 > 65, so it is empty.
            return dojoMultiplier == 1 || 
                   currentLabelWidth + 10 > currentPositionFromLeft;
        }
    }
	
	private void Awake()
	{
        player = CustomisationPlayer.GetPersistentInstance();
        cMgr = CustomisationMgr.GetFromCustomisationCentral();
        gearMediator = FrontendGearMediator.GetFromCustomisationCentral();
        CalculateMax();
		RefreshDisplay();
	}

    public void RefreshDisplay()
    {
        // These defaults of 1 remain for a skill type that is neither Defense nor Attack.
        dojoMultiplier = 1.0f;
        nextDojoMultiplier = 1.0f;
        // The maximum is read again on each refresh, so the fills follow any change in the
        // player's maximum.
        CalculateMax();
        if (skillType == CustomisationMgr.DojoSkillData.SkillType.Defense)
        {
            dojoMultiplier = player.GetDojoSkillsDisplayDefenseMultiplier();            
            nextDojoMultiplier = player.GetDojoSkillsNextDefenseMultiplier();
            fullDojoMultiplier = player.GetDojoSkillsDefenseDisplayValue();
        }
        else if (skillType == CustomisationMgr.DojoSkillData.SkillType.Attack)
        {
            dojoMultiplier = player.GetDojoSkillsDisplayAttackMultiplier();
            nextDojoMultiplier = player.GetDojoSkillsNextAttackMultiplier();
            fullDojoMultiplier = player.GetDojoSkillsAttackDisplayValue();
        }
        // For example, current 3 and next 4 with a maximum of 10 give fills of 0.3 and 0.4.
        float normalizedPercentage = dojoMultiplier / max;
        float normalizedNextPercentage = nextDojoMultiplier / max;

        // Keeps the modified bar from ending before the current bar: a next value of 2 below a
        // current 3 leaves both bars at 0.3.
        if (normalizedPercentage > normalizedNextPercentage)
        {
            normalizedNextPercentage = normalizedPercentage;
        }
        currentFillBar.fillAmount = normalizedPercentage;
        // MarkAsChanged makes NGUI rebuild the sprite with the new fill.
        currentFillBar.MarkAsChanged();
        modifiedFillBar.fillAmount = normalizedNextPercentage;
        modifiedFillBar.MarkAsChanged();
        
        if (progressLabel != null)
        {
            progressLabel.text = FormatProgress();
            progressLabel.MarkAsChanged();
        }
    }

    private void CalculateMax()
    {
        if (skillType == CustomisationMgr.DojoSkillData.SkillType.Defense)
        {
            max = player.GetDojoSkillsMaxDefenseMultiplier();
        }
        else if (skillType == CustomisationMgr.DojoSkillData.SkillType.Attack)
        {
            max = player.GetDojoSkillsMaxAttackMultiplier();
        }
    }

    private string FormatProgress()
    {
        // The cast truncates toward zero, so 12.9 displays as "12".
        int fullMultiplier = (int)fullDojoMultiplier;
        return fullMultiplier.ToString();
    }
}
