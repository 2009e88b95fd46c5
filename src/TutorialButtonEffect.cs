/*
 * When the button is enabled it reads whether the persistent customisation player has a weapon
 * equipped and, if so and the tutorial manager's weaponButtonTutorialFired flag is still false,
 * spawns one particle effect beside the button. While that effect exists, Update plays the
 * tutorial sound once per enable, waiting until cinematic mode is off. It also stops and clears
 * the particles while a tutorial is running and replays them otherwise. LateUpdate shows the label
 * only while the effect exists and a weapon is equipped, and clicking the button destroys the
 * effect.
 */
using UnityEngine;


public class TutorialButtonEffect : MonoBehaviour 
{
	public GameObject prefab;
	private GameObject newEffect;
	bool m_DesiredActiveFlag = false;
	public GameObject label;
	public AudioClip TutorialAudio;
	private bool m_PlayedAudio = false;

	void OnEnable()
	{
		CustomisationPlayer cp = CustomisationPlayer.GetPersistentInstance();
		if( cp == null)
		{
			return;
		}
		m_DesiredActiveFlag = cp.HasEquippedWeapon();
        m_PlayedAudio = false;

		// for reactivation purposes
		if (newEffect != null)
		{
			label.SetActive( m_DesiredActiveFlag );
		}
		else
		{
			label.SetActive(false);
		}

		// show if we have a weapon equipped
		if( m_DesiredActiveFlag )
		{
			if( SingletonBehaviour<TutorialManager>.Instance.weaponButtonTutorialFired == false)
			{
				// The effect becomes a sibling of this button at the button's position, and the
				// flag is set at once, so later enables of this or any other instance never spawn
				// a second effect.
				newEffect = Instantiate(prefab) as GameObject;
				newEffect.transform.parent = gameObject.transform.parent;
				newEffect.transform.position = gameObject.transform.position;
				newEffect.layer = 9;
				SingletonBehaviour<TutorialManager>.Instance.weaponButtonTutorialFired = true;
			}
		}
	}

	void OnClick()
	{

		if(newEffect != null)
		{
			Destroy(newEffect);
		}
	}

	void Update()
	{
		if (null == newEffect)
		{

			return;
		}
					
		ParticleSystem particle = newEffect.GetComponent<ParticleSystem>();
		if( null == particle)
		{
			return;
		}
		
		if (!m_PlayedAudio && !Singleton<CinematicMode>.Instance.IsActive)
		{
		    m_PlayedAudio = true;
		    NGUITools.PlaySound(TutorialAudio);
		}
		
		if( SingletonBehaviour<TutorialManager>.Instance != null && SingletonBehaviour<TutorialManager>.Instance.IsTutorialActiveNow )
		{
			if( particle.isPlaying)
			{
				particle.Stop();
				particle.Clear(); 
			}
		}
		else
		{
			if( particle.isPlaying == false && m_DesiredActiveFlag)
			{
				particle.Play();
			}
		}
	}

	void LateUpdate () 
	{
		// for reactivation purposes
		if (newEffect != null)
		{
			label.SetActive( m_DesiredActiveFlag );
		}
		else
		{
			label.SetActive(false);
		}
    }

}
