/*
 * Shows the mediator's "next unlocked" name for a tower or district, followed by the localised
 * "HasBeenUnlocked" text. It rewrites the label only when the name changes.
 */
using UnityEngine;

public class FrontendRewardNextUnlockedValue : MonoBehaviour 
{
	public enum UnlockedItem
	{
		Tower,
		District,
	}
	
	public UnlockedItem							nextUnlocked;	
	
	private FrontendRewardMediator				myMediator=null;
	private UILabel								myLabel=null;
	private string								writtenValue = string.Empty;
	
	private void Start()
	{
		myMediator = FrontendRewardMediator.GetFromCustomisationCentral();
		myLabel = GetComponent<UILabel>();
	}

	private void Update()
	{
		string result = myMediator.GetNextUnlockedDisplayValue(nextUnlocked);
		
		if(result != writtenValue)
		{
			// An empty name clears the label. Because writtenValue starts empty, an empty first
			// result writes nothing.
			myLabel.text = (result != string.Empty ? (result + " " + Localization.instance.Get("HasBeenUnlocked")) : string.Empty);
			myLabel.MarkAsChanged();
			writtenValue = result;
		}
	}
}
