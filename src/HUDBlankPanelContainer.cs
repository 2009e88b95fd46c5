/*
 * A do-nothing panel container: every query returns false and both fire methods are empty, so
 * levels without intro or outro panels show nothing.
 */
using UnityEngine;

public class HUDBlankPanelContainer : IPanelContainer
{
	#region implemented abstract members of IPanelContainer

	public bool IsIntroPanelActive ()
	{
		return false;
	}

	public bool IsOutroPanelActive ()
	{
		return false;
	}

	public bool HasFiredOutroPanel ()
	{
		return false;
	}

	public void FireIntroPanel ()
	{
	}

	public void FireOutroPanel (FrontendReportCard reportCard)
	{
	}
	
	#endregion
}
