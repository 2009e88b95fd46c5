/*
 * Binds a UICheckbox on the same GameObject to AudioManager's music or SFX setting. On Start the
 * checkbox shows the current value, and its state-change callback becomes the matching setter, so
 * ticking it changes the setting. Without a UICheckbox, Start does nothing.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Frontend Audio Toggler")]
public class FrontendAudioToggler : MonoBehaviour {
		
	public AudioManager.Which type ;
	UICheckbox cbox;
	
	void Start()
	{
		cbox = gameObject.GetComponent<UICheckbox>();
		if( cbox == null )
		{
			return;
		}
		
		// Any other Which value leaves the checkbox unbound.
		if( type == AudioManager.Which.Music )
		{
			cbox.isChecked = SingletonBehaviour<AudioManager>.Instance.Music;
			cbox.onStateChange = SingletonBehaviour<AudioManager>.Instance.setMusicEnabled;			
		}
		else if( type == AudioManager.Which.SFX )
		{
			cbox.isChecked = SingletonBehaviour<AudioManager>.Instance.SFX;
			cbox.onStateChange = SingletonBehaviour<AudioManager>.Instance.setSFXEnabled;			
		}
	}
	
	void onEnable()
	{
		if( type == AudioManager.Which.Music )
		{
			cbox.isChecked = SingletonBehaviour<AudioManager>.Instance.Music;
		}
		else if( type == AudioManager.Which.SFX )
		{
			cbox.isChecked = SingletonBehaviour<AudioManager>.Instance.SFX;
		}		
	}
	
	void Update()
	{
	}
}
