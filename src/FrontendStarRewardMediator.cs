/*
 * Keeps the last star total that was animated and persists it in PlayerPrefs as "StarsAnimated|n".
 * Start loads it, and each setter saves at once. The static finder caches the first instance it
 * finds.
 */
using UnityEngine;
using System;

public class FrontendStarRewardMediator : MonoBehaviour 
{
    private string StarsAnimatedKey = "StarsAnimated";
    public int LastStarTotalAnimated { get; set; }

	private static FrontendStarRewardMediator cachedStaticReference = null;

	public static FrontendStarRewardMediator GetFromCustomisationCentral()
	{
		// Until an instance is found, every call searches the scene again and may return null.
		if(cachedStaticReference == null)
		{
			FrontendStarRewardMediator result = FindObjectOfType(typeof(FrontendStarRewardMediator)) as FrontendStarRewardMediator;
			
			if(result != null)
			{
				cachedStaticReference = result;
			}
			
			return result;			
		}
		else
		{
			return cachedStaticReference;
		}			
	}

    void Start() 
	{
        Load();
	}
	
	void Update() 
	{
	}

    public void SetLastStarTotal(int newTotal)
    {
        LastStarTotalAnimated = newTotal;
        Save();
    }

    public void ResetLastStarTotal()
    {
        LastStarTotalAnimated = 0;
        Save();
    }

    private void Save()
    {
        // Example: a total of 12 is stored as "StarsAnimated|12".
        string stringValue = "StarsAnimated" + "|" + LastStarTotalAnimated;

        PlayerPrefs.SetString(this.StarsAnimatedKey, stringValue);
		PlayerPrefs.Save();
    }

    private void Load()
    {
        string stuff = PlayerPrefs.GetString(this.StarsAnimatedKey); ;

        // PlayerPrefs returns an empty string for a missing key, so the first run saves the
        // default total of 0.
        if (stuff == string.Empty)
        {
            this.Save();
			return;
        }

        string[] stringValue = stuff.Split('|');
        int value;
    	// A failed parse leaves value at 0.
    	int.TryParse(stringValue[1], out value);
        LastStarTotalAnimated = value;
    }
}
