/*
 * Shows or hides registered buy buttons each frame, depending on whether the mediator reports
 * their skill as totally maxed. Buttons join through SetEnabler, and a GameObject that is already
 * in the list is ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class FrontendDojoBuyButtonEnabler : MonoBehaviour 
{
	private FrontendDojoMediator myMediator;
	private List<ButtonToBeEnabled> buttons = new List<ButtonToBeEnabled>();

	public void SetEnabler(GameObject go, CustomisationMgr.DojoSkillData.SkillType skillType)
	{
		foreach(ButtonToBeEnabled button in buttons)
		{
			if(button.GetCurrentGo() == go)
			{
				//already in there, don't do anything
				return;
			}
		}
		buttons.Add(new ButtonToBeEnabled(go, skillType));

	}

	private class ButtonToBeEnabled
	{
		bool buttonEnabled;
		GameObject myGo;
		CustomisationMgr.DojoSkillData.SkillType skillType;
		public ButtonToBeEnabled(GameObject inMyGo, CustomisationMgr.DojoSkillData.SkillType inSkillType)
		{
			// Starting at true means the first Update calls SetActive only if the skill is already
			// maxed, which hides the button; otherwise the button is left as authored.
			buttonEnabled = true;
			myGo = inMyGo;
			skillType = inSkillType;
		}
		public GameObject GetCurrentGo()
		{
			return myGo;
		}
		public void Update(FrontendDojoMediator myMediator)
		{
			bool shouldBeEnabled = !myMediator.IsTotallyMaxed(skillType);
			// The GameObject is touched only when the wanted state differs from the last one
			// applied.
			if(shouldBeEnabled != buttonEnabled)
			{
				buttonEnabled = shouldBeEnabled;
				NGUITools.SetActive(myGo, buttonEnabled);
			}
		}
	}
	
	void Start()
	{
		myMediator = FrontendDojoMediator.GetFromCustomisationCentral();
	}

	void Update()
	{
		foreach(ButtonToBeEnabled curbuttonToBeEnabled in buttons)
		{
			curbuttonToBeEnabled.Update(myMediator);
		}
	}

}
