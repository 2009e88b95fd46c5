/*
 * Forwards a click on this button to the linked FrontendStaminaLoss component.
 */
using UnityEngine;

//This class holds the Commit to Level Button
public class FrontendCommitToLevelButton : MonoBehaviour 
{	
	public FrontendStaminaLoss staminaEffects;
	
	public GameObject StaminaEffects
	{
		get
		{
			return staminaEffects.gameObject;
		}
		// If the given object has no FrontendStaminaLoss component, the current reference is kept.
		set
		{
			FrontendStaminaLoss staminaLoss = value.GetComponent<FrontendStaminaLoss>();
			if (staminaLoss != null)
			{
				staminaEffects = staminaLoss;
			}
		}
	}
	
	private void Start() 
	{
	
	}
	
	private void OnClick()
	{
		if (staminaEffects != null)
		{
			staminaEffects.OnCommitToFight();
		}
	}
}
