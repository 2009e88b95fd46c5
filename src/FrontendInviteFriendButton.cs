/*
 * Sends friend invites through Facebook, email or SMS using localised text, with the mode chosen
 * per button.
 */
using UnityEngine;

public class FrontendInviteFriendButton : MonoBehaviour
{
	public enum InviteMode
	{
		Facebook,
		Email,
		Sms
	}

	public FrontendInviteFriendButton.InviteMode Mode;

	private void OnEnable()
	{
		// On each enable, the email or SMS button is disabled when the device reports that channel
		// as unavailable. Facebook mode leaves the button state untouched.
		switch (this.Mode)
		{
		case FrontendInviteFriendButton.InviteMode.Email:
			base.GetComponent<UIButton>().isEnabled = InviteFriendProxy.Instance.IsEmailAvailable();
			break;
		case FrontendInviteFriendButton.InviteMode.Sms:
			base.GetComponent<UIButton>().isEnabled = InviteFriendProxy.Instance.IsSMSAvailable();
			break;
		}
	}

	public void InviteViaFacebook()
	{
		string title = Localization.instance.Get("ShareWithFriend_Facebook_Title");
		string message = Localization.instance.Get("ShareWithFriend_Facebook_Message");
		FacebookProxy.Instance.StartShareWithFriends(title, message, null);
	}

	/// <summary>
	/// Subject and body are fetched by fixed localisation keys and handed to the invite proxy to
	/// open a composer.
	/// </summary>
	public void InviteViaEmail()
	{
		string subject = Localization.instance.Get("ShareWithFriend_Email_Subject");
		string body = Localization.instance.Get("ShareWithFriend_Email_Body");
		InviteFriendProxy.Instance.StartComposeEmail(subject, body, false);
	}

	public void InviteViaSms()
	{
		string message = Localization.instance.Get("ShareWithFriend_Sms_Message");
		InviteFriendProxy.Instance.StartComposeSMS(message);
	}
}
