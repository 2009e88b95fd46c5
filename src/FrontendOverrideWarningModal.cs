/*
 * Yes/no dialog that reports the choice through a callback. Start adds a FrontendModalResultButton
 * to the Button_YES and Button_NO children, bound to true and false. TriggerModalDialogue stores
 * the callback, writes the message and plays the UITweener forward.
 */
using UnityEngine;
using System;

public class FrontendOverrideWarningModal : MonoBehaviour
{
	private Action<bool> resultCallback;
	
	void Start ()
	{
		SetupButton("Button_YES", true);
		SetupButton("Button_NO", false);
	}
	
	public void TriggerModalDialogue(string overrideMessage, Action<bool> resultAction)
	{
		resultCallback = resultAction;
		SetupMessage(overrideMessage);
		
		UITweener tween = this.GetComponent<UITweener>();
		
		tween.Play(true);
	}
	
	public void SendResult(bool result)
	{
		// Needs a prior TriggerModalDialogue; with no callback stored this throws.
		resultCallback(result);
	}
	
	private void SetupButton(string buttonName, bool result)
	{
		Transform button = this.transform.FindChild(buttonName);
		
		if (button == null)
		{
			return;
		}
		
		GameObject go = button.gameObject;
		FrontendModalResultButton b = go.AddComponent<FrontendModalResultButton>();
		
		b.Setup(this, result);
	}
	
	private void SetupMessage(string message)
	{
		string objectName = "Label_UPGRADE_TO_OVERWRITE";
		
		Transform label = this.transform.FindChild(objectName);
		
		if (label == null)
		{
			return;
		}
		
		UILabel uiLabel = label.gameObject.GetComponent<UILabel>();
		uiLabel.text = message;
		uiLabel.MarkAsChanged();
	}
}
