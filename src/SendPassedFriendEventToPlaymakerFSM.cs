/*
 * After each completed wave, asks the friend tracker whether a friend is on the current street
 * number. If so, it stores that friend's picture and first name for a Playmaker FSM to read
 * through the two properties, and then fires the FSM's PassedFriend event.
 */
using System;
using UnityEngine;

public class SendPassedFriendEventToPlaymakerFSM : MonoBehaviour
{
	private Texture lastProfileTexture;

	private string lastProfileName;

	public Texture LastProfilePicture
	{
		get
		{
			return lastProfileTexture;
		}
	}

	public string LastProfileName
	{
		get
		{
			return lastProfileName;
		}
	}

	public void Awake()
	{
		// Subscribing in Awake requires a LevelManager instance to exist when this component
		// wakes.
		SingletonBehaviour<LevelManager>.Instance.WaveCompleted += ConditionalSendPlaymakerEvent;
	}
	
	public void OnDestroy()
	{
		if (SingletonBehaviour<LevelManager>.Instance != null)
		{
			SingletonBehaviour<LevelManager>.Instance.WaveCompleted -= ConditionalSendPlaymakerEvent;
		}
	}

	private void LogFriends()
	{
		var allFriends = SingletonBehaviour<FriendTrackerProxy>.Instance.FriendsWithEndless();

		Debug.Log("Your friends progress");
	}

    public void ConditionalSendPlaymakerEvent()
	{
		int currentLevelToCheck = SingletonBehaviour<LevelManager>.Instance.GetWaveNumberFromBinder();
		LogFriends();
        
        if(SingletonBehaviour<FriendTrackerProxy>.Instance.AnyFriendsOnStreet(currentLevelToCheck))
		{
			var passedFriend = SingletonBehaviour<FriendTrackerProxy>.Instance.GetFriendOnStreet(currentLevelToCheck);
            SendEventToPlaymaker(passedFriend);
		}
	}

	private void SendEventToPlaymaker(FriendProgressItem passedFriend)
	{
		lastProfileTexture = passedFriend.ProfileImage;

		// Keeps the text before the first space as the name shown, so "Ana Lee" becomes "Ana" and
		// a name with no space stays whole.
		var seperateName = passedFriend.Name.Split(' ');
		if( (seperateName != null) && (seperateName.Length > 0) )
            lastProfileName = seperateName[0];

		PlayMakerFSM fsm = GetComponent<PlayMakerFSM>();
		if (fsm != null)
		{
			fsm.Fsm.Event("PassedFriend");
		}
	}
}
