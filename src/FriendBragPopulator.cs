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
		// Nothing is shown unless all four references are set.
		if (this.nameLabel == null || this.profileIcon == null || this.uiSprite == null || this.shareButton == null)
		{
			return;
		}
		UILabel component = this.nameLabel.GetComponent<UILabel>();
		component.text = friend.Name;
		UITexture component2 = this.profileIcon.GetComponent<UITexture>();
		UISprite component3 = this.uiSprite.GetComponent<UISprite>();
		if (component2 != null && component3 != null)
		{
			// The profile picture gets a material with the sprite's shader so it renders the same
			// way as the panel's sprites.
			Shader shader = component3.material.shader;
			Material material = new Material(shader);
			material.hideFlags = HideFlags.DontSave;
			material.mainTexture = friend.ProfileImage;
			component2.material = material;
		}
		FrontendShareButton frontendShareButton = (!(this.shareButton == null)) ? this.shareButton.GetComponent<FrontendShareButton>() : null;
		if (frontendShareButton != null)
		{
			frontendShareButton.Target = friend.playerID;
		}
	}
}
