/*
 * Loads a friend's square profile picture through FacebookProxy and stores it on the
 * FriendProgressItem. When no image, or only a tiny placeholder, comes back, it falls back to the
 * default texture. Each result, real or default, is passed to the callback set with
 * SetUpdateCallback, which starts as an empty delegate. A coroutine variant fetches the picture
 * over WWW by formatting profileURL with the player ID.
 */
using System;
using System.Collections;
using UnityEngine;

public class FriendAvatarLoaderFacebook : MonoBehaviour, FriendAvatarLoaderInterface
{
	private const string ProfilePictureType = "square";

	private string profileURL = "http://graph.facebook.com/{0}/picture?type=square";

	private Texture defaultAvatarImage;

	private Action<FriendProgressItem> OnAvatarUpdated = delegate(FriendProgressItem a)
	{
	};

	public void SetUpdateCallback(Action<FriendProgressItem> callback)
	{
		this.OnAvatarUpdated = callback;
	}

	public void SetURL(string url)
	{
		this.profileURL = url;
	}

	public void SetDefaultTexture(Texture image)
	{
		this.defaultAvatarImage = image;
	}

	public void LoadAvatarImage(FriendProgressItem item)
	{
		// The lambda captures item, so the asynchronous completion knows which friend the texture
		// belongs to.
		FacebookProxy.Instance.StartGetProfilePicture(item.playerID, "square", delegate(Texture2D texture)
		{
			this.OnGetProfilePictureComplete(item, texture);
		});
	}

	private void OnGetProfilePictureComplete(FriendProgressItem activeFriend, Texture2D texture)
	{
		if (texture == null)
		{
			activeFriend.ProfileImage = this.defaultAvatarImage;
		}
		else if (texture.width <= 8 && texture.height <= 8)
		{
			activeFriend.ProfileImage = this.defaultAvatarImage;
		}
		else
		{
			activeFriend.ProfileImage = texture;
		}
		this.OnAvatarUpdated(activeFriend);
	}

	private IEnumerator fetchProfileImage(FriendProgressItem activeFriend)
	{
		string url = string.Format(this.profileURL, activeFriend.playerID);
		WWW www = new WWW(url);
		yield return www;
		if (www.error != null)
		{
			activeFriend.ProfileImage = this.defaultAvatarImage;
		}
		else if (www.text.Contains("GIF") || (www.texture.width == 8 && www.texture.height == 8))
		{
			activeFriend.ProfileImage = this.defaultAvatarImage;
		}
		else
		{
			Texture2D profileImage = www.texture;
			activeFriend.ProfileImage = profileImage;
		}
		this.OnAvatarUpdated(activeFriend);
		yield break;
	}
}
