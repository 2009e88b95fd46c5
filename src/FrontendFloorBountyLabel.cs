/*
 * Keeps floor-bounty labels in sync with the most recently selected floor. A static list tracks
 * live instances. SetUI stores the selection in static fields and pushes it to each instance that
 * has already started. Instances that start later apply the stored selection in Start.
 */
using UnityEngine;
using System.Collections.Generic;

//Sets the text on the UILabel to show the bounty of the selected floor, in coins.
public class FrontendFloorBountyLabel : MonoBehaviour 
{
	private static int				lastDistrict;
	private static int				lastTower;
	private static int				lastFloor;
	private static bool				lastIsReplay;
	
	private static bool				wasLast				= false;
	
	private UILabel					myLabel;
	
	private static List<FrontendFloorBountyLabel>	these	= new List<FrontendFloorBountyLabel>();
	
	private bool					isInitalised			= false;
	
	private void Awake()
	{
		// An instance that is already listed is not added again.
		foreach(FrontendFloorBountyLabel other in these)
		{
			if(other == this)
				return;
		}
		
		these.Add(this);
	}
	
	private void OnDestroy()
	{
		these.Remove(this);
	}
	
	public static void SetUI(int district, int tower, int floor, bool isReplay)
	{
		lastDistrict		= district;
		lastTower			= tower;
		lastFloor			= floor;
		lastIsReplay		= isReplay;
		wasLast				= true;
		
		foreach(FrontendFloorBountyLabel other in these)
		{
			// Instances are skipped until Start has assigned myLabel; they catch up there from the
			// stored fields.
			if( other.isInitalised )
			{
				other.SetUIElements(district, tower, floor, isReplay);
			}
		}
	}
	
	private void Start()
	{
		myLabel					= GetComponent<UILabel>();
		
		if(wasLast)
		{
			SetUIElements(lastDistrict, lastTower, lastFloor, lastIsReplay);
		}
		
		isInitalised		= true;
	}
	
	private void SetUIElements(int district, int tower, int floor, bool isReplay)
	{
		CustomisationMapData cmd = CustomisationMapData.GetPersistentInstance();
		// With no persistent map data, the label is left unchanged.
		if( cmd != null )
		{
			CustomisationMapData.MapFloor floorData = cmd.GetFloorData(district, tower, floor);
			
			if(floorData != null)
			{
				int bounty	= floorData.floorBounty;
				
				// Replay bounties round down, so a bounty of 1001 with a modifier of 0.5 shows
				// 500.
				if( isReplay )
					bounty	= Mathf.FloorToInt(bounty * floorData.replayModifier);
				
				// The n0 format adds group separators and no decimals, so 12500 shows as 12,500
				// under an English culture.
				myLabel.text		= "[FFFFFF]{[-]" + string.Format("{0:n0}", bounty);
				myLabel.MarkAsChanged();
			}
			else
			{
				myLabel.text		= Localization.instance.Get("Missing");
				myLabel.MarkAsChanged();
			}
		}
	}
					   
	private static void SetLabel( UILabel label, int integerValue, bool isMoney )
	{
		label.text		= (isMoney? "[FFFFFF]{[-]" : string.Empty) + string.Format( "{0:n0}", integerValue );
		
		label.MarkAsChanged();
	}
}
