/*
 * Shows and hides tutorial prompts in response to TutorialManager events. Start hides everything
 * and subscribes. Swipe and tap events show the arrow, text or tap label at the given index and
 * ignore indices past the end of the list. Barricade, gun and pickup events show a label, spawn a
 * tap effect next to it on layer 9 and play the tutorial sound. Finish and hide events hide every
 * prompt and destroy the tracked effect, and OnDestroy unsubscribes and destroys it as well.
 */
using UnityEngine;
using System.Collections.Generic;

public class HUDTutorialVisibility : MonoBehaviour 
{
    public enum Direction
    {
        Right,
        Down,
        Up,
        UpRight,
        DownRight,
        Left,
        UpLeft,
        DownLeft
    }

	public List< GameObject > tutorialLabels;

	public List< GameObject > tutorialText;

	public GameObject gunLabel = null;
	public GameObject pickupLabel = null;

	public List< GameObject > tapText;
	public GameObject tapFxPrefab = null;
	public GameObject slowTapFxPrefab = null;

	private GameObject tapFx = null;

	public AudioClip TutorialAudio;

    // Use this for initialization
    void Start()
    {
		// Hiding first makes every prompt start invisible, whatever state it had in the scene.
		OnTutorialArrowDisable();
        SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe += OnTutorialArrowEnable;
        SingletonBehaviour<TutorialManager>.Instance.OnTutorialFinish += OnTutorialArrowDisable;
        SingletonBehaviour<TutorialManager>.Instance.OnTutorialHide += OnTutorialArrowDisable;
		SingletonBehaviour<TutorialManager>.Instance.OnTutorialTap += OnTutorialTapEnable;
		SingletonBehaviour<TutorialManager>.Instance.OnTutorialBarricade += OnBarricadeTapEnable;
		SingletonBehaviour<TutorialManager>.Instance.OnTutorialGun += OnWeaponModeEnable;
		SingletonBehaviour<TutorialManager>.Instance.OnTutorialPickup += OnWeaponPickupEnable;
    }

    public void OnTutorialArrowEnable(int whichArrow)
    {
        // The check uses tutorialLabels only, but tutorialText is indexed the same way, so it
        // needs at least as many entries.
        if (whichArrow >= tutorialLabels.Count)
            return;

        NGUITools.SetActive(tutorialLabels[whichArrow],true);

        NGUITools.SetActive(tutorialText[whichArrow],true);
    }

    public void OnTutorialArrowDisable()
    {
        foreach (GameObject go in tutorialLabels)
            NGUITools.SetActive(go, false);

        foreach (GameObject go in tutorialText)
            NGUITools.SetActive(go, false);

		foreach (GameObject go in tapText)
            NGUITools.SetActive(go, false);

		NGUITools.SetActive( gunLabel, false );
		NGUITools.SetActive( pickupLabel, false );

		if( tapFx != null )
		{
			Destroy( tapFx );
		}
    }

	public void OnTutorialTapEnable(int which)
	{
		if (which >= tapText.Count)
			return;

		NGUITools.SetActive(tapText[which], true);
	}

	public void OnBarricadeTapEnable()
	{
		if( tapText.Count == 0 )
			return;

		NGUITools.SetActive(tapText[0], true);
		// Only the newest instance is kept in tapFx, so the hide handlers and OnDestroy destroy
		// only that one.
		tapFx = Instantiate( tapFxPrefab ) as GameObject;
		tapFx.transform.parent = tapText[0].transform.parent;
		tapFx.transform.position = tapText[0].transform.position;
		// Moves the effect up by 0.3 world units from the tap label.
		tapFx.transform.Translate( 0.0f, 0.3f, 0.0f);
		tapFx.layer = 9;
		NGUITools.PlaySound( TutorialAudio );
	}

	public void OnWeaponModeEnable()
	{
		NGUITools.SetActive( gunLabel, true );
		tapFx = Instantiate( slowTapFxPrefab ) as GameObject;
		tapFx.transform.parent = gunLabel.transform.parent;
		tapFx.transform.position = gunLabel.transform.position;
		// Overwrites the world position just set with a fixed local offset inside the gun label's
		// parent.
		tapFx.transform.localPosition = new Vector3( 133.7f, 315f, 0.0f );
		tapFx.layer = 9;
		NGUITools.PlaySound( TutorialAudio );
	}

	public void OnWeaponPickupEnable()
	{
		NGUITools.SetActive( pickupLabel, true );
		tapFx = Instantiate( slowTapFxPrefab ) as GameObject;
		tapFx.transform.parent = pickupLabel.transform.parent;
		tapFx.transform.position = pickupLabel.transform.position;
		tapFx.transform.Translate( 0.0f, -0.1f, 0.0f);
		tapFx.layer = 9;
		NGUITools.PlaySound( TutorialAudio );
	}
	void OnDestroy()
	{
        // If the manager is already gone, the method returns before unsubscribing or destroying
        // the effect.
        if (SingletonBehaviour<TutorialManager>.Instance == null)
            return;

		SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe -= OnTutorialArrowEnable;
		SingletonBehaviour<TutorialManager>.Instance.OnTutorialFinish -= OnTutorialArrowDisable;
		SingletonBehaviour<TutorialManager>.Instance.OnTutorialHide -= OnTutorialArrowDisable;
		SingletonBehaviour<TutorialManager>.Instance.OnTutorialTap -= OnTutorialTapEnable;
		SingletonBehaviour<TutorialManager>.Instance.OnTutorialBarricade -= OnBarricadeTapEnable;
		SingletonBehaviour<TutorialManager>.Instance.OnTutorialGun -= OnWeaponModeEnable;
		SingletonBehaviour<TutorialManager>.Instance.OnTutorialPickup -= OnWeaponPickupEnable;

		if( tapFx != null )
		{
			Destroy( tapFx );
		}
	}
}
