/*
 * Registers itself in Start with the reward mediator under a condition, and the mediator can later
 * call Fire. Fire can swap the sprite and then plays this object's tweener forward.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Reward Noisy Icon")]
public class FrontendRewardNoisyIcon : MonoBehaviour 
{
	private FrontendRewardMediator myMediator = null;
	public Condition whatFiresMe = Condition.TotalCashBonus;
	
	private void Start()
	{
		myMediator = FrontendRewardMediator.GetFromCustomisationCentral();
		myMediator.RegisterNoisyIcon(this, whatFiresMe);
	}
	
	/// <summary>
	/// The sprite name and atlas are applied only when isVariableSprite is true and a UISprite
	/// exists. A null atlas keeps the current one.
	/// </summary>
	public void Fire(bool isVariableSprite = false, string inSpriteName = null, UIAtlas inAtlas = null)
	{
		if(isVariableSprite)
		{
			UISprite sprite = GetComponent<UISprite>();
			
			if(sprite != null)
			{
				sprite.spriteName = inSpriteName;
				
				if(inAtlas != null)
				{
					sprite.atlas = inAtlas;
				}
					
				sprite.MarkAsChanged();
			}
		}
		
		UITweener animator = GetComponent<UITweener>();
		
		if(animator != null)
		{
			// Plays forward; with no UITweener on the object, Fire only changes the sprite.
			animator.Play(true);
		}
	}
	
	public enum Condition
	{
		TimeRecord,
		ScoreRecord,
		TattooCashBonus,
		TotalCashBonus
	}
}
