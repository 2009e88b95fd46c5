using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Facebook services the game uses. Each Start method queues jobs and reports through its
/// callback once they have run.
/// </summary>
public interface IFacebookIntegration
{
	bool IsLoggedIn { get; }

	/// <summary>
	/// Null while logged out.
	/// </summary>
	string AccessToken { get; }

	/// <summary>
	/// Null while logged out.
	/// </summary>
	string UserId { get; }

	void StartExplicitLogin(Action<bool, string> onCompleted);

	void StartExplicitLogout(Action<bool, string> onCompleted);

	/// <summary>
	/// Checks the permissions already granted without asking the player for more.
	/// </summary>
	void StartSoftPermissionCheck(string[] permissions, Action<bool, string> onCompleted);

	/// <summary>
	/// Asks the player for the permissions, logging in first if needed.
	/// </summary>
	void StartRequestPermissions(string[] permissions, Action<bool, string> onCompleted);

	void StartPostLinkText(string message, string link, string caption, string title, Action<bool, string> onCompleted);

	void StartShareWithFriends(string title, string message, Action<bool, string> onCompleted);

	void StartShareWithFriends(string title, string message, string[] recipients, Action<bool, string> onCompleted);

	/// <summary>
	/// Reads the fields from the player's profile, or from a section under it such as "friends"
	/// when subSection is not null.
	/// </summary>
	void StartGetProfileData(string subSection, string[] fields, Action<IDictionary> onCompleted);

	void StartGetProfilePicture(string userId, string pictureType, Action<Texture2D> onCompleted);

	/// <summary>
	/// Publishes an Open Graph action on an object. onCompleted is called for every job of the
	/// post, the permission check included.
	/// </summary>
	void StartPostAction(string action, string objectType, string objectURL, bool explicitShare, Dictionary<string, string> extraParams, SocialMediaJobQueue.JobCompleteHandler onCompleted);

	void StartPostAction(string action, bool explicitShare, Dictionary<string, string> extraParams, SocialMediaJobQueue.JobCompleteHandler onCompleted);

	void StartPublishInstall(Action<bool, string> onCompleted);
}
