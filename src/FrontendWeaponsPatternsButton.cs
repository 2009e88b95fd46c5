/*
 * Shows one pattern cell in the patterns ribbon. Awake finds its selector and ownership tick
 * sprites, and Initialise stores the pattern tag and the owning populator. The populator then
 * turns the selector and tick on or off. A click asks the populator to scroll this cell to the
 * centre.
 */
using UnityEngine;

public class FrontendWeaponsPatternsButton : MonoBehaviour, IFrontendSelectorButton
{
	/// <summary>
	/// Null until Initialise runs; the populator passes it to the mediator as the selected pattern.
	/// </summary>
	protected string myUniqueTag = null;
	FrontendWeaponsPatternsPopulator myParent = null;
	Transform selectorSpriteTrans = null;
	Transform ownershipSpriteTrans = null;

	void Awake()
	{
		// Missing child sprites are only logged, so the later methods check for null and do
		// nothing without them.
		selectorSpriteTrans = transform.FindChild("Sprite_SELECTOR");
		if( selectorSpriteTrans == null )
		{
			Analytics.LogError( "FrontendWeaponsPatternButton.Awake() - Cannot find sprite 'Sprite_SELECTOR'." );
		}

		ownershipSpriteTrans = transform.FindChild("Sprite_TICK");
		if( ownershipSpriteTrans == null )
		{
			Analytics.LogError( "FrontendWeaponsPatternButton.Awake() - Cannot find sprite 'Sprite_TICK'." );
		}
	}

	void Update () {}
	
	/*
	 * Overriden from IFrontendSelectorButton
	 */
	public bool SetSelector()
	{
		if( selectorSpriteTrans != null )
		{
			NGUITools.SetActiveSelf( selectorSpriteTrans.gameObject, true );
			// Returns true only when the selector sprite exists; the populator records this cell
			// as its current centre only on true.
			return true;
		}
		
		return false;
	}

	public void ClearSelector()
	{
		if( selectorSpriteTrans != null )
		{
			NGUITools.SetActiveSelf( selectorSpriteTrans.gameObject, false );
		}
	}

	/*
	 * Ownership Status
	 */
	public void SetOwned( bool isOwned )
	{
		// With no tick sprite the ownership state cannot be shown, and every call logs an error.
		if( ownershipSpriteTrans != null )
		{
			NGUITools.SetActiveSelf( ownershipSpriteTrans.gameObject, isOwned );
		}
		else
		{
			Analytics.LogError("FrontendWeaponsPatternsButton.SetOwned(): Couldn't find Ownership Sprite in order to show ownership");
		}
	}

	public string GetUniqueTag()
	{
		return myUniqueTag;
	}

	/// <summary>
	/// Must run before any click, because OnClick calls myParent, which starts out null.
	/// </summary>
	public void Initialise( string uniqueTag, FrontendWeaponsPatternsPopulator parent )
	{
		myUniqueTag = uniqueTag;
		myParent = parent;
	}

	void OnClick() 
	{
		// The populator springs the cell whose tag matches exactly to the middle of the panel.
		myParent.MoveToCenter( myUniqueTag );
	}
}
