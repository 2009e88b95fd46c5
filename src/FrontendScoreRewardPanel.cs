/*
 * Shows a floor's score cut-off on every live panel. Panels add themselves to a static list in
 * Awake and leave it in OnDestroy. SetUI stores its arguments in statics and pushes them to each
 * panel whose labels are already found. A panel that reaches Start later applies the stored
 * values, so SetUI and Start can come in either order. With map data present but no floor data,
 * all six labels read "MISSING".
 */
using UnityEngine;
using System.Collections.Generic;

public class FrontendScoreRewardPanel : MonoBehaviour 
{
	private const string greatScoreStr = "Label_BestScore_1";
	private const string goodScoreStr  = "Label_BestScore_2";
	private const string badScoreStr   = "Label_BestScore_3";
	
	private const string greatRewardStr = "Label_RewardScore_1";
	private const string goodRewardStr  = "Label_RewardScore_2";
	private const string badRewardStr   = "Label_RewardScore_3";
	
	private UILabel greatScoreLabel;
	private UILabel  goodScoreLabel;
	private UILabel   badScoreLabel;
	
	private UILabel greatRewardLabel;
	private UILabel  goodRewardLabel;
	private UILabel   badRewardLabel;

    /// <summary>
    /// Shared by all panels; these hold the last SetUI arguments for panels that initialise later.
    /// </summary>
    private static int lastDistrict;
    private static int lastTower;
    private static int lastFloor;
    private static bool lastIsReplay;
    private bool isInitalised = false;
    
	
	private void Start()
	{
	
		Transform trans = this.transform;
		greatScoreLabel = SetupLabel(greatScoreStr, trans);
		goodScoreLabel  = SetupLabel( goodScoreStr, trans);
		badScoreLabel   = SetupLabel(  badScoreStr, trans);
		
		greatRewardLabel = SetupLabel(greatRewardStr, trans);
		goodRewardLabel  = SetupLabel( goodRewardStr, trans);
		badRewardLabel   = SetupLabel(  badRewardStr, trans);
        this.isInitalised = true;

        // True only if SetUI has been called at least once.
        if (wasLast)
        {
            this.SetUIElements(lastDistrict, lastTower, lastFloor, lastIsReplay);
        }
	}


    private static bool wasLast = false;
    private static List<FrontendScoreRewardPanel> these = new List<FrontendScoreRewardPanel>();
    /// <summary>
    /// The list check stops the same panel being added twice.
    /// </summary>
    private void Awake()
    {
        foreach (FrontendScoreRewardPanel panel in these)
        {
            if (panel == this)
            {
                return;
            }
        }
        these.Add(this);
    }
    private void OnDestroy()
    {
        these.Remove(this);
    }
    /// <summary>
    /// Panels not yet initialised are skipped here and catch up in their own Start.
    /// </summary>
    public static void SetUI(int district, int tower, int floor, bool isReplay)
    {
        lastDistrict = district;
        lastTower = tower;
        lastFloor = floor;
        lastIsReplay = isReplay;
        wasLast = true;

        foreach (FrontendScoreRewardPanel panel in these)
        {
            if (panel.isInitalised)
            {
                panel.SetUIElements(district, tower, floor, isReplay);
            }
        }
    }

    private void SetUIElements(int district, int tower, int floor, bool replay)
    {
        CustomisationMapData mapData = CustomisationMapData.GetPersistentInstance();
        // With no persistent map data, the labels are left untouched.
        if (mapData != null)
        {
            CustomisationMapData.MapFloor floorData = mapData.GetFloorData(district, tower, floor);
            if (floorData != null)
            {
                // Only the great-score label comes from floor data, and isMoney is false, so no
                // prefix is added. Under an English culture, 12345 shows as "12,345".
                SetLabel(greatScoreLabel, floorData.floorData.greatScoreCutoff, false);
            }
            else
            {
                SetLabel(greatScoreLabel, "MISSING");
                SetLabel(goodScoreLabel , "MISSING");
                SetLabel(badScoreLabel  , "MISSING");

                SetLabel(greatRewardLabel, "MISSING");
                SetLabel(goodRewardLabel , "MISSING");
                SetLabel(badRewardLabel  , "MISSING");
            }
        }
    }

	
	/// <summary>
	/// Returns null when the child or its UILabel is missing. Both SetLabel overloads ignore null
	/// labels, so missing children are tolerated.
	/// </summary>
	private static UILabel SetupLabel(string labelStr, Transform parentTrans)
	{
		Transform child = parentTrans.FindChild(labelStr);
		
		if(child != null)
		{
			UILabel label = child.GetComponent<UILabel>();
			
			if(label != null)
			{					
				return label;
			}
			else
			{
				return null;
			}
		}
		else
		{
			return null;
		}
	}
	
	/// <summary>
	/// isMoney adds a colour-markup prefix; the number is formatted with group separators and no
	/// decimals.
	/// </summary>
	private static void SetLabel(UILabel label, int integerValue, bool isMoney)
	{
		if(label == null)
		{
			return;	
		}
		
		label.text = (isMoney ? "[FFFFFF]{[-]" : string.Empty) + string.Format( "{0:n0}", integerValue );			
		label.MarkAsChanged();
	}
	
	private static void SetLabel(UILabel label, string dataStr)
	{
		if(label == null)
		{
			return;	
		}
		
		label.text = dataStr;			
		label.MarkAsChanged();
	}
}
