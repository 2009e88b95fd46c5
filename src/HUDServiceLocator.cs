using UnityEngine;

/// <summary>
/// Keeps a static star panel container that is never null: a blank one in endless levels, when none
/// is found at the start, and after this object is destroyed.
/// </summary>
public class HUDServiceLocator : MonoBehaviour
{
	static public IPanelContainer starPanelContainer = new HUDBlankPanelContainer();

	void Awake() 
	{
        //if this type is endless, just create a new blank panel container... these reach a level that has the star panel container, and it can implode the system
        if (SingletonBehaviour<LevelManager>.Instance.CurrentLevelType == LevelType.Endless)
        {
            starPanelContainer = new HUDBlankPanelContainer();
            return;
        }

		HUDStarPanelContainer starPanel = FindObjectOfType(typeof(HUDStarPanelContainer)) as HUDStarPanelContainer;

		if( starPanel != null )
		{
			starPanelContainer = starPanel;
		}
		else if( starPanelContainer == null  )
		{
			starPanelContainer = new HUDBlankPanelContainer();
		}
	}

	static public IPanelContainer GetStarPanelContainer()
	{
		return starPanelContainer;
	}

	void OnDestroy()
	{
		starPanelContainer = new HUDBlankPanelContainer();
	}
}
