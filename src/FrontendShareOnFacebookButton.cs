/*
 * Declares a share component that holds a screenshot camera and an upload text field and whose
 * click handler does nothing. It also declares a level transition that loads a named scene a set
 * delay after a click.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Share on Facebook Button")]
public class FrontendShareOnFacebookButton : MonoBehaviour
{
	public Camera		screenshotCamera;
	public GameObject	uploadTextfield;
	
	private void OnClick()
	{
	}
}



[AddComponentMenu("Frontend/Simple Level Transition")]
public class FrontendSimpleLevelTransition : MonoBehaviour
{
	private bool 	transiting = false;
	private float 	timeToTransit = 0.0f;
	
	public float	delay = 0.0f;
	public string	levelName;

	private void OnClick()
	{
        // Ignores clicks while disabled or while a transition is already pending.
        if (enabled && !transiting)
		{
			transiting 		= true;
			timeToTransit	= delay;
		}
	}
	
	private void Update() 
	{
		if(transiting)
		{
			timeToTransit -= Time.deltaTime;	
			
			// With delay 0, the first Update after the click takes the timer below zero and loads
			// the level.
			if(timeToTransit < 0.0f)
			{
				Application.LoadLevel(levelName);
			}		
		}
	}
}
