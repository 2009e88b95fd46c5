using System;
using UnityEngine;
using Assets.Scripts.AppRating;

public class AppRatingProxy : MonoBehaviour, IDisposable, IAppRatingIntegration
{
	// Static members

	private static AppRatingProxy instance;
	
	// Non-static members

	private IAppRatingIntegration integration;
	
	// Construction

	private AppRatingProxy() { }

	/// <summary>
	/// Destroying the object disposes the integration.
	/// </summary>
	void OnDestroy()
	{
		this.Dispose();
	}
	
	public void Dispose()
	{
		if (this.integration != null)
		{
			this.integration.Dispose();
		}
	}
	
	// IAppRatingIntegration implementation
	
	public void AskForReview(string title, string message)
	{
		this.Integration.AskForReview(title, message);
	}
	
	// Properties	
	
	public static AppRatingProxy Instance
	{
		get
		{
			if (instance == null)
			{
				// Created lazily on first access, as a component on a new GameObject named after
				// the type.
				instance = (new GameObject(string.Format("_singleton_{0}", typeof(AppRatingProxy).Name),
					typeof(AppRatingProxy))).GetComponent<AppRatingProxy>();
				
				// Kept across scene loads so later accesses reuse this one instance.
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}
	
	private IAppRatingIntegration Integration
	{
		get
		{
			// Built on the first AskForReview, so Dispose does nothing if a review was never
			// requested.
			if (this.integration == null)
			{
				this.integration = CreateIntegration();
			}
			return this.integration;
		}
	}
	
	private static IAppRatingIntegration CreateIntegration()
	{
		IAppRatingIntegration result = new AppRatingIntegrationDefault();
		
#if UNITY_ANDROID && !UNITY_EDITOR
		result = new AppRatingIntegrationAndroid();
#endif
		
		return result;
	}
}
