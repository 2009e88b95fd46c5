/*
 * Exposes the three daily gifts to the UI as properties. Description and icon come from
 * CustomisationMgr's gift list, while availability, claiming state and local progress loading are
 * passed through from FriendTrackerProxy. Awake subscribes to the proxy's claim success and
 * failure events and forwards them to the PlayMaker FSM. OnDestroy unsubscribes, but only while
 * the proxy still exists.
 */
using UnityEngine;

public class GiftDetailsContainer : MonoBehaviour
{
	public string Gift1Description
	{
		get { return GetDescriptionString( 0 ); }
	}
	
	public string Gift2Description
	{
		get { return GetDescriptionString( 1 ); }
	}
	
	public string Gift3Description
	{
		get { return GetDescriptionString( 2 ); }
	}
	
	public string Gift1Icon
	{
		get { return GetIcon( 0 ); }
	}
	
	public string Gift2Icon
	{
		get { return GetIcon( 1 ); }
	}
	
	public string Gift3Icon
	{
		get { return GetIcon( 2 ); }
	}
	
	public bool Gift1Available
	{
		get { return SingletonBehaviour<FriendTrackerProxy>.Instance.Gift1Available; }
	}
	
	public bool Gift2Available
	{
		get { return SingletonBehaviour<FriendTrackerProxy>.Instance.Gift2Available; }
	}
	
	public bool Gift3Available
	{
		get { return SingletonBehaviour<FriendTrackerProxy>.Instance.Gift3Available; }
	}

	public bool Gift1Claiming
	{
		get { return SingletonBehaviour<FriendTrackerProxy>.Instance.Gift1Claiming; }
	}
	
	public bool Gift2Claiming
	{
		get { return SingletonBehaviour<FriendTrackerProxy>.Instance.Gift2Claiming; }
	}
	
	public bool Gift3Claiming
	{
		get { return SingletonBehaviour<FriendTrackerProxy>.Instance.Gift3Claiming; }
	}
	
	public bool IsRequestingLocalPlayerProgress
	{
		get { return SingletonBehaviour<FriendTrackerProxy>.Instance.IsRequestingLocalPlayerProgress; }
	}
	
	/// <summary>
	/// Set in Awake; the description and icon properties need it, so they only work after Awake.
	/// </summary>
	private CustomisationMgr cMgr;
	public PlayMakerFSM fsm;
	
	private void Awake()
	{
		cMgr = CustomisationMgr.GetFromCustomisationCentral();
		SingletonBehaviour<FriendTrackerProxy>.Instance.OnGiftClaimSuccess += GiftClaimSucceeded;
		SingletonBehaviour<FriendTrackerProxy>.Instance.OnGiftClaimFail += GiftClaimFailed;
	}
	
	private void OnDestroy()
	{
		// Returns early when the singleton is already gone, for example when it is destroyed
		// first.
		if( SingletonBehaviour<FriendTrackerProxy>.Instance == null ) { return; }

		SingletonBehaviour<FriendTrackerProxy>.Instance.OnGiftClaimSuccess -= GiftClaimSucceeded;
		SingletonBehaviour<FriendTrackerProxy>.Instance.OnGiftClaimFail -= GiftClaimFailed;
	}
	
	string GetDescriptionString( int whichGift )
	{
		// Indexes past the end of the list give an empty string. With two gift items,
		// Gift3Description is "".
		if( whichGift >= cMgr.allGiftItems.Count )
		{
			return string.Empty;
		}
		CustomisationMgr.GiftItem gift = cMgr.allGiftItems[whichGift];
		switch( gift.category )
		{
		case( CustomisationMgr.GiftCategory.Cash ):
			// {0:n0} groups thousands with no decimals in the current culture, so 12500 shows as
			// 12,500 in en-US.
			return "{" + System.String.Format( "{0:n0}", gift.amount ) + "[-]"; 
		
		case( CustomisationMgr.GiftCategory.Gold ):
			return "^" + System.String.Format( "{0:n0}", gift.amount ) + "[-]";
			
		case( CustomisationMgr.GiftCategory.Perk ):
			CustomisationMgr.ConsumableGroup consumableGroup;
			CustomisationMgr.ConsumableType consumableType;
			// Perks show their localised short name. Unknown perk IDs, and categories other than
			// the three handled, fall through to an empty string.
			if( cMgr.FindConsumableTypeAndGroup( gift.specificID, out consumableType, out consumableGroup ) )
			{
				return Localization.instance.Get( consumableType.localisationKey + "ShortName" );
			}
			break;
		}
		return string.Empty; 
	}
	
	string GetIcon( int whichGift )
	{
		if( whichGift >= cMgr.allGiftItems.Count )
		{
			return string.Empty;
		}
		CustomisationMgr.GiftItem gift = cMgr.allGiftItems[whichGift];
		return gift.icon; 
	}
	
	private void GiftClaimSucceeded( int whichGift )
	{
		if( fsm != null ) 
		{
			// Both handlers ignore which gift was claimed; the FSM receives only the event name.
			fsm.Fsm.Event( "GiftClaimSucceeded" );
		}
	}
	
	private void GiftClaimFailed( int whichGift )
	{
		if( fsm != null ) 
		{
			fsm.Fsm.Event( "GiftClaimFailed" );
		}
	}
	
	public void RequestLocalPlayerProgress()
	{
		SingletonBehaviour<FriendTrackerProxy>.Instance.LoadLocalPlayerProgress();
	}
}
