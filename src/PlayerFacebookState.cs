/*
 * Keeps a record of the player's social-network logins in PlayerPrefs and exposes it to game code.
 * FacebookLoginHistory turns its fields into a JSON dictionary of strings and stores it behind a
 * "|FacebookLoginHistory|" prefix; loading splits on '|' and parses the part after that tag.
 * PlayerFacebookStateContainer loads the record in Awake, saves it on pause and on quit, and saves
 * right after each change it makes.
 */
using System;
using MiniJSON;
using UnityEngine;
using System.Collections.Generic;

public class FacebookLoginHistory
{
	public bool HasEverLoggedInToFacebook;
	public bool HasBeenAwardedFacebookIncentive;
	public DateTime FirstFacebookLogin;
	public DateTime MostRecentFacebookLogin;
	public bool HasBeenPromptedToLogInToFacebook;
	public bool HasFacebookHistoryBeenUpgraded;
	
	private const string CustomisationPlayerPrefKey = "CustomisationState";
	private const string FacebookHistoryPrefKey = "FacebookHistory";
	private const string FacebookHistoryUpgradedPrefKey = "FacebookHistoryUpgraded";
	
	public void Load()
	{
		// The flag is stored as bool.ToString text, so it reads back as "True" or "False"; a
		// missing key defaults to "False".
		string historyLoaded = PlayerPrefs.GetString (FacebookHistoryUpgradedPrefKey, "False");
		HasFacebookHistoryBeenUpgraded = Boolean.Parse(historyLoaded);
		
		if(HasFacebookHistoryBeenUpgraded)
		{
			LoadDataInner (PlayerPrefs.GetString (FacebookHistoryPrefKey, string.Empty));
		}
		else
		{
			// Until the flag is set, data is read from the CustomisationState key; marking it
			// upgraded and saving at the end makes later loads use the FacebookHistory key.
			LoadDataInner (PlayerPrefs.GetString (CustomisationPlayerPrefKey, string.Empty));
			HasFacebookHistoryBeenUpgraded = true;
		}
		
		this.Save ();
	}
	
	public void Save()
	{
		PlayerPrefs.SetString (FacebookHistoryUpgradedPrefKey, HasFacebookHistoryBeenUpgraded.ToString ());
		string saveString = string.Format ("|FacebookLoginHistory|{0}", this.GetAsJSON ());
		PlayerPrefs.SetString ( FacebookHistoryPrefKey, saveString );
	}
	
	public string GetAsJSON()
	{
		// Dates and bools are written as strings in the current culture, and GetDateTime reads
		// dates back with Convert.ToDateTime in the current culture.
		String firstLogin = Convert.ToString( FirstFacebookLogin );
		String mostRecentLogin = Convert.ToString( MostRecentFacebookLogin );
		String hasEverLoggedIn = Convert.ToString( HasEverLoggedInToFacebook );
		String hasBeenAwardedIncentive = Convert.ToString( HasBeenAwardedFacebookIncentive );
		String hasBeenPrompted = Convert.ToString( HasBeenPromptedToLogInToFacebook );
		
		var dict = new Dictionary<string, string>() 
		{
			{ "HasEverLoggedInToFacebook", hasEverLoggedIn },
			{ "HasBeenAwardedFacebookIncentive", hasBeenAwardedIncentive },
			{ "FirstLoginDate", firstLogin },
			{ "MostRecentLoginDate", mostRecentLogin },
			{ "HasBeenPromptedToLogin", hasBeenPrompted }
		};
		
		string json_blob = Json.Serialize( dict );
		
		return json_blob;
	}
	
	public void SetFromJSON(string JSONblob)
	{
		// Missing keys fall back to defaults: false for flags and DateTime(0) for dates.
		var dictForJSONStuff = (Dictionary<string, object>)(Json.Deserialize( JSONblob ));
		
		HasEverLoggedInToFacebook = GetBool (dictForJSONStuff, "HasEverLoggedInToFacebook", false);
		HasBeenAwardedFacebookIncentive = GetBool (dictForJSONStuff, "HasBeenAwardedFacebookIncentive", false);
		FirstFacebookLogin = GetDateTime (dictForJSONStuff, "FirstLoginDate");
		MostRecentFacebookLogin = GetDateTime (dictForJSONStuff, "MostRecentLoginDate");
		
		if(dictForJSONStuff.ContainsKey("HasBeenPromptedToLogin"))
		{
			HasBeenPromptedToLogInToFacebook = GetBool (dictForJSONStuff, "HasBeenPromptedToLogin", false);
		}
		else
		{
			HasBeenPromptedToLogInToFacebook = false;
		}
	}
	
	private bool GetBool(Dictionary<string, object> dict, string key, bool defaultValue)
	{
		bool ret = defaultValue;
		
		object readObject;
		
		if(dict.TryGetValue(key, out readObject ))
		{
			ret = Convert.ToBoolean(readObject);
		}
		
		return ret;
	}
	
	private DateTime GetDateTime(Dictionary<string, object> dict, string key)
	{
		DateTime ret = new DateTime(0);
		
		object readObject;
		
		if( dict.TryGetValue(key, out readObject ) )
		{
			ret = Convert.ToDateTime( readObject );
		}
		
		return ret;
	}
	
	private void LoadDataInner(string loadStr)
	{
		// For "|FacebookLoginHistory|{...}" the split gives an empty string, the tag, then the
		// JSON, so the element after the tag is parsed; this holds while no stored string contains
		// '|'. An empty string has no tag and leaves the fields unchanged.
		string[] arguments = loadStr.Split('|');
		for ( int ii = 0, nn = arguments.Length; ii < nn; ii++ )
		{
			string argument = arguments[ii];
			
			// Load events that are registered to the correct persistence key
			if(argument == "FacebookLoginHistory")
			{
				string JSONblob = arguments [ii + 1];
				SetFromJSON (JSONblob);
				
				ii += 2;
				break;
			}
		}
	}
}

public class PlayerFacebookStateContainer : MonoBehaviour {

	FacebookLoginHistory facebookLoginHistory = new FacebookLoginHistory();
	
	void Awake()
	{
		// Load also saves straight away, writing the record in the current format.
		this.facebookLoginHistory.Load ();
	}
	
	void OnApplicationPause(bool paused)
	{
		if(paused)
		{
			this.facebookLoginHistory.Save ();
		}
	}
	
	void OnApplicationQuit()
	{
		this.facebookLoginHistory.Save ();
	}
	
	public bool HasBeenPromptedToLoginToFacebook
	{
		get{ return this.facebookLoginHistory.HasBeenPromptedToLogInToFacebook; }
		private set{ this.facebookLoginHistory.HasBeenPromptedToLogInToFacebook = value; }
	}
	
	public void SetPromptedToLoginToFacebook()
	{ 
		// The private setter writes straight through to the history, and Save stores it at once.
		this.HasBeenPromptedToLoginToFacebook = true;
		this.facebookLoginHistory.Save (); 
	}
	
	public bool HasLoggedIntoFacebook
	{
		get{ return this.facebookLoginHistory.HasEverLoggedInToFacebook; }
		private set{}
	}
	
	public bool HasBeenAwardedFacebookIncentive
	{
		get{ return this.facebookLoginHistory.HasBeenAwardedFacebookIncentive; }
		private set{}
	}
	
	public void LoggedIntoFacebook()
	{ 
		// Only the first login sets FirstFacebookLogin and calls StartPublishInstall, with a
		// callback that ignores the result; later logins update only MostRecentFacebookLogin.
		if( !this.facebookLoginHistory.HasEverLoggedInToFacebook )
		{
			this.facebookLoginHistory.HasEverLoggedInToFacebook = true;
			this.facebookLoginHistory.FirstFacebookLogin = System.DateTime.Now;
			this.facebookLoginHistory.MostRecentFacebookLogin = System.DateTime.Now;
			FacebookProxy.Instance.StartPublishInstall((success, message) => { });
		}
		else
		{
			this.facebookLoginHistory.MostRecentFacebookLogin = System.DateTime.Now;
		}
		
		this.facebookLoginHistory.Save (); 
	}
	
	public void AwardedFacebookLoginIncentive()
	{ 
		this.facebookLoginHistory.HasBeenAwardedFacebookIncentive = true; 
		this.facebookLoginHistory.Save (); 
	}
	
	// for debug
	public void ClearFacebookLoginHistory()
	{ 
		// Clears the login flags and dates but leaves HasBeenPromptedToLogInToFacebook as it is.
		this.facebookLoginHistory.HasBeenAwardedFacebookIncentive = false; 
		this.facebookLoginHistory.HasEverLoggedInToFacebook = false;
		this.facebookLoginHistory.FirstFacebookLogin = new DateTime();
		this.facebookLoginHistory.MostRecentFacebookLogin = new DateTime();
		this.facebookLoginHistory.Save (); 
	}
	
}
