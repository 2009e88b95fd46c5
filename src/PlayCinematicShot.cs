using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Cinematic shot.
/// This script is used to play back animations on objects that are not
/// characters, like a mountain or something.  It allows you to queue up
/// some animations and play them back.
///
/// The way it works is you create an empty prefab, add this script to it
/// and fill out the tracks.  Eeach track is an object and a collection of
/// animation clips to play back associated with the track.
///
/// When you add animations to the playlist, you must add them in the order
/// that you want them played back.  The start time value tells it when
/// to start playing it after the first track.
/// </summary>
public class PlayCinematicShot : MonoBehaviour
{
    /// <summary>
    /// Called once when lifeTime elapses, after the camera has blended back.
    /// </summary>
    public Action Finished;
	
	public CinematicTrack[] cinematicTracks;
	public ScheduledGameObjectAction[] Actions;
	
	public bool disableAllAI = true;
	public bool destroyAfterSequenceFinish = true; 
	
	[ObjectAsType("Parameters/Names/CharacterTags")]public CharacterTag CinematicTag;
	
	List<CinematicTagToggler> allTagToggler = new List<CinematicTagToggler>();
	
	public float LifeTime
	{
		get { return lifeTime; }
	}
	
	/// <summary>
	/// Spawn a prefab with a PlayCinematicShot component and provide a callback to call when they player has returned to the camera after the cinematic.
	/// </summary>
	public static PlayCinematicShot InstantiateCinematic(GameObject prefab, Vector3 position, Quaternion rotation, Action finishedCallback)
	{
		if (prefab.GetComponent<PlayCinematicShot>() == null)
		{
			throw new Exception("Cinematic prefab " + prefab.name + " doesn't have a PlayCinematicShot");
		}
		
		GameObject instance = Instantiate(prefab, position, rotation) as GameObject;
		PlayCinematicShot playCinematicShot = instance.GetComponent<PlayCinematicShot>();
		// Forced on so spawned instances always clean themselves up.
		playCinematicShot.destroyAfterSequenceFinish = true;
		playCinematicShot.Finished += finishedCallback;
		return playCinematicShot;
	}
	
    //called first
    private void Awake()
    {
		// Awake runs before Start, so lifeTime is final before any Invoke is scheduled with it.
		lifeTime = 0;
		
		foreach (CinematicTrack track in cinematicTracks)
		{
			// Lifetime is the latest end of any shot or camera event across all tracks.
			UpdateLifeTime(GetTrackEndTime(track));
			
			if (track.cameraDatas != null)
			{
				foreach (CameraData camData in track.cameraDatas)
				{
					if ( camData == null )
					{
						continue;
					}
					
					//see if any of the camera events affect the lifetime of this
					if (camData.CinematicCamera.Enabled)
					{
						UpdateLifeTime(camData.CinematicCamera.LifeTime);
					}
					
					if (camData.GameCamera.Enabled)
					{
						UpdateLifeTime(camData.GameCamera.LifeTime);
					}
				}
			}
		}

		// Created here so ScheduleActions in Start always has a controller.
		actionController = gameObject.GetOrCreateComponent<ActionController>();    
    }
	
    //called via mono behavior Start() message
    private void Start()
    {
		if (cinematicTracks == null)
		{
			return;
		}
		
		if (disableAllAI)
		{
			SingletonBehaviour<AICoordinator>.Instance.DisableAllEnemy();
			
			// AI, gameplay pause and the finished callback all end together at lifeTime.
			Invoke("EnableAI", lifeTime);
		}
		    
		Invoke("UnPauseGameplay", lifeTime);

        Invoke("CallFinishedDelegate", lifeTime);

		// This component is the token source, so UnPauseGameplay releases only this cinematic's
		// hold.
		Singleton<CinematicMode>.Instance.SetCinematicMode(true, this);
		
		//go through tracks and find objects
		foreach (CinematicTrack track in cinematicTracks)
		{
			if (track.cinematicShots == null)
			{
				continue;
			}
			
			//get the object to run the playlist on
			if (track.affectedObject == null)
			{
				//if you can't find an object, try a tag
				if (track.affectedObjectTag.IsTagValid() == false)
				{
					continue;
				}
				
				// The tag lookup result is stored on the track, so SetupCinematicTagToggler reuses
				// the object.
				track.affectedObject = GameObject.FindGameObjectWithTag(track.affectedObjectTag);
				
				if (track.affectedObject == null)
				{
					//continue on to the next track
					continue;
				}
			}
			
			if (track.affectedObject != null && track.affectedObject.activeInHierarchy == false)
			{
				track.affectedObject.SetActive(true);
			}
			
			// Affected objects are snapped to this prefab's pose so their animations play in its
			// space.
			track.affectedObject.transform.position = transform.position;
			track.affectedObject.transform.rotation = transform.rotation;
			
			//fire camera cut scene events
			if (track.cameraDatas != null)
			{
				foreach (CameraData camData in track.cameraDatas)
				{
					if ( camData == null )
					{
						continue;
					}
					
					//parent the camera to the game object
					if (camData.CinematicCamera.Enabled)
					{
						StartCoroutine(camData.CinematicCamera.Trigger(track.affectedObject));
					}
					
					if (camData.GameCamera.Enabled)
					{
						StartCoroutine(camData.GameCamera.Trigger(track.affectedObject));
					}
				}
			}

			CharacterTagsComponent characterTagsComponent = track.affectedObject.GetOrCreateComponent<CharacterTagsComponent>();
			if (characterTagsComponent != null && characterTagsComponent.HasTag(CinematicTag) == false)
			{
				characterTagsComponent.AddTag(CinematicTag);
			}
			
			foreach (CinematicShot shot in track.cinematicShots)
			{
				if (shot == null)
				{
					continue;
				}
				
				if (shot.anim == null)
				{
					continue;
				}
				
				// Each shot waits for its own startTime, measured from Start, not from the
				// previous shot.
				StartCoroutine(TriggerShot(track.affectedObject, shot));
			}
			
			SetupCinematicTagToggler(track);
		}

		if (destroyAfterSequenceFinish)
		{
			Destroy(this.gameObject, lifeTime);	
		}
		
		ScheduleActions();
    }
	
	/// <summary>
	/// Disabling or destroying early still restores AI, input and time, and removes the tags.
	/// </summary>
	void OnDisable()
	{
		EnableAI();
	    UnPauseGameplay();
		
		allTagToggler.ForEach((CinematicTagToggler toggler) => {toggler.RemoveCinematicTag();});
	}
	
	/// <summary>
	/// Callback.  Waits for the time specified, then plays the animation back.
	/// </summary>
	private IEnumerator TriggerShot(GameObject affectedObject, CinematicShot shotData)
	{
		// startTime counts from Start.
		yield return new WaitForSeconds(shotData.startTime);
		
		affectedObject.PlayAnimation(shotData.anim, (int)shotData.animLayer, shotData.blendTime);
	}
	
	/// <summary>
	/// Wait for a time and then go to the main game camera.
	/// </summary>
	private IEnumerator SwitchToGameCamera(GameObject obj, float startTime, float blendTime)
	{
		yield return new WaitForSeconds(startTime);
		
		//turn on cinematic camera child of this game object
		CinematicCamera cinCam = obj.GetComponentInChildren<CinematicCamera>();
		if (cinCam == null)
		{
			yield break;
		}

		cinCam.BlendAndSwitchToGame(blendTime);
	}
	
	private void EnableAI() 
	{
		if (disableAllAI && SingletonBehaviour<AICoordinator>.Instance != null)
		{
			SingletonBehaviour<AICoordinator>.Instance.EnableAllEnemy();
		}
		
		// Cancelled so a manual call from OnDisable does not run it a second time later.
		CancelInvoke("EnableAI");
	}
	
	private void UnPauseGameplay() 
	{
		CancelInvoke("UnPauseGameplay");
		
		// Skipped when another source already ended the mode or the singleton is gone.
		if (Singleton<CinematicMode>.Instance != null && Singleton<CinematicMode>.Instance.IsActive)
		{
			Singleton<CinematicMode>.Instance.SetCinematicMode(false, this);
		}	
	}
	
	#region Tags
	private void SetupCinematicTagToggler(CinematicTrack track)
	{
		if (track.cinematicShots == null)
		{
			return;
		}
		
		float trackEnd = GetTrackEndTime(track);
		
		//get the object to run the playlist on
		if (track.affectedObject == null)
		{
			//if you can't find an object, try a tag
			if (track.affectedObjectTag.IsTagValid() == false)
			{
				return;
			}
			
			track.affectedObject = GameObject.FindGameObjectWithTag(track.affectedObjectTag);
			
			if (track.affectedObject == null)
			{
				//continue on to the next track
				return;
			}
		}
		
		CinematicTagToggler toggler = new CinematicTagToggler();
		toggler.affectedObject = track.affectedObject;
		toggler.CinematicTag = CinematicTag;
		allTagToggler.Add(toggler);
		// The tag is removed when this track's last shot ends, which can be before the whole
		// cinematic ends.
		StartCoroutine(toggler.RemoveCinematicTag(trackEnd));
	}
	#endregion
	
	/// <summary>
	/// Ignores null shots and missing clips; an empty track gives 0.
	/// </summary>
	private float GetTrackEndTime(CinematicTrack track)
	{
		float maxEndTime = 0;
		float temporaryEndTime = 0;
		
		if (track.cinematicShots == null)
		{
			return maxEndTime;
		}
		
		for (int index = 0; index < track.cinematicShots.Length; ++index)
		{
			CinematicShot shot = track.cinematicShots[index];
			
			if (shot == null || shot.anim == null)
			{
				continue;
			}
			
			
			// E.g. start 1.5 with a 2 s clip ends at 3.5.
			temporaryEndTime = shot.startTime + shot.anim.length;
			
				if (temporaryEndTime > maxEndTime)
				{
					maxEndTime = temporaryEndTime;
				}
		}
		
		return maxEndTime;
	}
	
	/// <summary>
	/// Only ever raises lifeTime, so it ends up as the maximum of all times passed in.
	/// </summary>
	private void UpdateLifeTime(float time)
	{
		if (lifeTime < time)
		{
			lifeTime = time;
		}
	}
	
	private void ScheduleActions()
	{
		if (actionController != null && Actions != null && Actions.Length > 0)
		{
			ScheduledGameObjectActionHelper.ScheduleGameObjectActions(actionController, Actions, gameObject);
		}
	}
    
	private void CallFinishedDelegate()
    {
        if( null != Finished )
        {
            Finished();
        }
    }
	
	private float lifeTime = 0;
	ActionController actionController;
}
