/*
 * Writes the total star count, after a "}" prefix, onto the label once LevelProgressionData
 * exists. It does this again each time the object is re-enabled, because OnEnable clears isSet.
 */
using UnityEngine;

public class FrontendStarCount : MonoBehaviour 
{
	private UILabel label;
	
	bool isSet = false;
	
	private void Start () 
	{
		label = GetComponent<UILabel>();
	}
	
	private void OnEnable()
	{
		isSet = false;
	}
	
	private void Update()
	{
		if(SingletonBehaviour<LevelProgressionData>.Instance != null && isSet == false)
		{
			SetText();
		}
	}
	
	/// <summary>
	/// isSet stops Update rewriting the label every frame.
	/// </summary>
	private void SetText()
	{
		if (SingletonBehaviour<LevelProgressionData>.Instance == null)
		{
			return;
		}
		label.text = "}" + SingletonBehaviour<LevelProgressionData>.Instance.GetTotalStarCount().ToString();
		label.MarkAsChanged();
		isSet = true;
	}
	
	private void OnDestroy()	
	{
    }
}
