/*
 * Fills a brag panel with one friend's details. It sets the name label, gives the profile
 * UITexture a new material showing the friend's image, and points the share button at the friend's
 * player ID. It does nothing unless the name, icon, sprite and share button objects are all
 * assigned.
 */
using UnityEngine;

public class FriendBragPopulator : MonoBehaviour
{
	public GameObject uiBragPanel;

	public GameObject nameLabel;

	public GameObject profileIcon;

	public GameObject uiSprite;

	public GameObject shareButton;

	private void Awake()
	{
	}

	private void Update()
	{
	}

	public void DisplayBragFriend(FriendProgressItem friend)
	{
		if (this.nameLabel == null || this.profileIcon == null || this.uiSprite == null || this.shareButton == null)
		{
			return;
		}
		UILabel nameText = this.nameLabel.GetComponent<UILabel>();
		nameText.text = friend.Name;
		UITexture profileTexture = this.profileIcon.GetComponent<UITexture>();
		UISprite sprite = this.uiSprite.GetComponent<UISprite>();
		if (profileTexture != null && sprite != null)
		{
			// The new material reuses the shader of the sibling UISprite's material, so the
			// picture renders with that sprite's shader.
			Shader shader = sprite.material.shader;
			Material material = new Material(shader);
			material.hideFlags = HideFlags.DontSave;
			material.mainTexture = friend.ProfileImage;
			profileTexture.material = material;
		}
		FrontendShareButton frontendShareButton = (!(this.shareButton == null)) ? this.shareButton.GetComponent<FrontendShareButton>() : null;
		if (frontendShareButton != null)
		{
			frontendShareButton.Target = friend.playerID;
		}
	}
}
