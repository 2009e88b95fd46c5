/*
 * Forwards email and SMS invite requests to an integration that is created on first use as
 * InviteFriendIntegrationDefault. Instance lazily builds a named GameObject that carries this
 * component and keeps it across scene loads, and destroying that object disposes the integration.
 */
using System;
using UnityEngine;

public class InviteFriendProxy : MonoBehaviour, IDisposable, IInviteFriendIntegration
{
	// Static members

	private static InviteFriendProxy instance;

	// Non-static members

	private IInviteFriendIntegration integration;

	// Construction

	private InviteFriendProxy() { }

	void OnDestroy()
	{
		this.Dispose();
	}

	public void Dispose()
	{
		// Only an integration that already exists is disposed; the field is read instead of the
		// property so that Dispose never creates one.
		if (this.integration != null)
		{
			this.integration.Dispose();
		}
	}

	// IInviteFriendIntegration implementation

	public bool IsEmailAvailable()
	{
		return this.Integration.IsEmailAvailable();
	}

	public bool IsSMSAvailable()
	{
		return this.Integration.IsSMSAvailable();
	}

	public void StartComposeEmail(string subject, string body, bool isHTML)
	{
		this.Integration.StartComposeEmail(subject, body, isHTML);
	}

	public void StartComposeSMS(string message)
	{
		this.Integration.StartComposeSMS(message);
	}

	// Properties

	public static InviteFriendProxy Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (new GameObject(string.Format("_singleton_{0}", typeof(InviteFriendProxy).Name),
					typeof(InviteFriendProxy))).GetComponent<InviteFriendProxy>();

				// Without this, a scene load would destroy the proxy and dispose its integration.
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}

	private IInviteFriendIntegration Integration
	{
		get
		{
			if (this.integration == null)
			{
				this.integration = new InviteFriendIntegrationDefault();
			}
			return this.integration;
		}
	}
}
