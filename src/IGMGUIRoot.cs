/*
 * On start, finds every IGMPanel under this object, inactive ones included, and registers each
 * one's UIPanel with the manager as its OK or yes/no template.
 */
using UnityEngine;

[AddComponentMenu("In Game Messaging/GUI Root")]
public class IGMGUIRoot : MonoBehaviour
{	
	void Start()
	{
		IGMManager theManager = IGMManager.GetFromInGameMessaging();
		if(theManager == null)
		{
			return;
		}
		
		IGMPanel[] allPanels = GetComponentsInChildren<IGMPanel>(true);
		foreach(IGMPanel eachPanel in allPanels)
		{	
			UIPanel myPanel = eachPanel.GetComponent<UIPanel>();
			if(myPanel == null)
			{
				continue;
			}
			theManager.InitialiseTemplate(eachPanel.panelType, myPanel);
		}
	}
}
