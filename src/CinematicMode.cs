/*
 * Tracks cinematic-mode requests from each source object through a TokenManager. Its Activated and
 * Deactivated delegates drive OnActivate and OnDeactivate. Activation disables input, pauses level
 * time and stops enemy attacks, and deactivation undoes each of these, skipping any singleton that
 * has no instance.
 */
using UnityEngine;
using System;

public class CinematicMode : Singleton<CinematicMode>
{
	private TokenManager TokenManager = new TokenManager();
	
	public CinematicMode()
	{
		TokenManager.Activated += OnActivate;
		TokenManager.Deactivated += OnDeactivate;
	}
	
	public bool IsActive
	{
		get { return TokenManager.IsActive; }
	}
	
	/// <summary>
	/// Assigning this property replaces the whole delegate, including OnActivate added in the
	/// constructor, so callers must use += to keep those handlers.
	/// </summary>
	public Action StartCinematicMode
	{
		get { return TokenManager.Activated; }
		set { TokenManager.Activated = value; }
	}
	
	public Action StopCinematicMode
	{
		get { return TokenManager.Deactivated; }
		set { TokenManager.Deactivated = value; }
	}
	
	public void SetCinematicMode(bool newCinematicMode, object source)
	{
		TokenManager.SetActive(source, newCinematicMode);
	}
	
	private void OnActivate()
	{
		if (SingletonBehaviour<InputFacade>.Instance != null)
		{
			SingletonBehaviour<InputFacade>.Instance.InputDisabled = true;
		}
		if (SingletonBehaviour<LevelManager>.Instance != null)
		{
			SingletonBehaviour<LevelManager>.Instance.LevelTime.PauseTimeinLevel = true;
		}
		if(SingletonBehaviour<AICoordinator>.Instance != null)
		{
			SingletonBehaviour<AICoordinator>.Instance.StopAllEnemiesAttacking();
		}
	}
		
	private void OnDeactivate()
	{
		if (SingletonBehaviour<InputFacade>.Instance != null)
		{
			SingletonBehaviour<InputFacade>.Instance.InputDisabled = false;
		}
		if (SingletonBehaviour<LevelManager>.Instance != null)
		{
			SingletonBehaviour<LevelManager>.Instance.LevelTime.PauseTimeinLevel = false;
		}
		if(SingletonBehaviour<AICoordinator>.Instance != null)
		{
			SingletonBehaviour<AICoordinator>.Instance.EnableAllEnemy();
		}
	}
}
