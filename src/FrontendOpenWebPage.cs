using UnityEngine;
using System;
using System.Linq;

public class FrontendOpenWebPage : FrontendBehaviourWithDelay
{
	public string DefaultURL_iOS;
	public string DefaultURL_Android;
	public string DefaultURL_Other;
	 
	public LocalisedURL[] LocalisedURLs_iOS;
	public LocalisedURL[] LocalisedURLs_Android;
	public LocalisedURL[] LocalisedURLs_Other;

	protected override void Trigger()
	{
		LocalisedURL localisedURL = null;

		#if !UNITY_EDITOR
		
		#if UNITY_ANDROID
		LocalisedURL[] targetList = LocalisedURLs_Android;
		string defaultURL = DefaultURL_Android;
		#elif UNITY_IPHONE
		LocalisedURL[] targetList = LocalisedURLs_iOS;
		string defaultURL = DefaultURL_iOS;
		#else
		LocalisedURL[] targetList = LocalisedURLs_Other;
		string defaultURL = DefaultURL_Other;
		#endif
		
		if (targetList != null)
		{
			string language = Localization.instance.currentLanguage;
			
			localisedURL = targetList.FirstOrDefault(x => x.Language == language);
		}
		#else
		// these don't appear to be used in the editor mode, unless you want to specifically test it
		string defaultURL = DefaultURL_Other;
		
		#endif
		
		if (localisedURL != null)
		{
			Application.OpenURL(localisedURL.URL);
		}
		else if(!String.IsNullOrEmpty(defaultURL))
		{
			Application.OpenURL(defaultURL);
		}
	}
}
