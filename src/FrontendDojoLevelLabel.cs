/*
 * Shows the mediator's cached level for one skill through the localized "LevelN" format string.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Dojo Level Label")]
public class FrontendDojoLevelLabel : MonoBehaviour {

	public CustomisationMgr.DojoSkillData.SkillType skillType;

	private FrontendDojoMediator myMediator;
	private UILabel myLabel;
	/// <summary>
	/// Starting at -1 forces the first Update to write the label; after that the text is rebuilt
	/// only when the level changes.
	/// </summary>
	private int setLevel = -1;

	void Start () {
		myMediator = FrontendDojoMediator.GetFromCustomisationCentral();
		 myLabel = GetComponent<UILabel>();
	}

	// Update is called once per frame
	void Update () {
		int newLevel = myMediator.GetSkillLevel(skillType);	
		if(newLevel != setLevel)
		{
			myLabel.text = string.Format(Localization.instance.Get("LevelN"), newLevel);
			myLabel.MarkAsChanged();
			setLevel = newLevel;

		}
	}
}
