/*
 * Spawns the effect half a unit left of the parent's position and plays the tutorial sound, but
 * only while tutorialEffectFired is false, then sets it. Destroying this object destroys that
 * effect.
 */
using UnityEngine;

public class TutorialEffects : MonoBehaviour {

	private GameObject newEffect;
	public GameObject effect;
	public AudioClip TutorialAudio;
	// Use this for initialization
	void Start () 
	{
		if(false == SingletonBehaviour<TutorialManager>.Instance.tutorialEffectFired)
		{
			newEffect = Instantiate(effect) as GameObject;
			newEffect.transform.position=gameObject.transform.parent.transform.position;
			newEffect.transform.SetX(newEffect.transform.position.x -0.5f);
			NGUITools.PlaySound(TutorialAudio);
			SingletonBehaviour<TutorialManager>.Instance.tutorialEffectFired = true;
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnDestroy()
	{
		Destroy(newEffect);
	}

}
