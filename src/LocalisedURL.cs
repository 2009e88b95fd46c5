using System;

/// <summary>
/// A web address for one language; Language is compared with Localization's current language.
/// </summary>
[Serializable]
public class LocalisedURL
{
	public string Language;
	public string URL;
}
