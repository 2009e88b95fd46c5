/*
 * Runs the tutorial stages for the loaded level and keeps their completion on disk. On each level
 * load it picks the unfinished stages bound to that level. Gameplay events from the
 * EventDistributor then go to the one active stage, or are offered to the candidates in list order
 * until one turns active. Start and finish are sent to an attached PlayMaker FSM. Stage states and
 * flags are written to PlayerPrefs as one pipe-separated string on finish, pause, quit and Clear,
 * and are read back once in Awake.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class TutorialManager : SingletonBehaviour<TutorialManager>
{
	public delegate void OnTutorialSwipeDel(int which);

	public delegate void OnTutorialTapDel(int which);

	public delegate void OnTutorialHideDel();

	public delegate void OnTutorialBarricadeDel();

	public delegate void OnTutorialFinishDel();

	public delegate void OnTutorialGunDel();

	public delegate void OnTutorialPickupDel();

	/// <summary>
	/// Stages assigned in the editor. Each stage's list position is the Index that Save stores and
	/// Load uses, so reordering changes which saved state each stage receives.
	/// </summary>
	public List<TutorialStage> tutorialStages = new List<TutorialStage>();

	/// <summary>
	/// Rebuilt in OnLevelWasLoaded. It stays empty until a level load happens, and RecieveEvent
	/// ignores every event while it is empty.
	/// </summary>
	private List<TutorialStage> tutorialForThisLevel = new List<TutorialStage>();

	/// <summary>
	/// The single stage taking input. Null means no tutorial is running, and swipe or tap matching
	/// then accepts everything.
	/// </summary>
	private TutorialStage activeTutorialStage;

	private string tutorialSaveDataKey = "TutorialState";

	/// <summary>
	/// Saved as TutorialProgress, but Load does not restore it.
	/// </summary>
	private int tutorialStage;

	public bool tutorialEffectFired;

	public bool weaponButtonTutorialFired;

	public bool weaponModeTutorialFired;

	public GameObject weaponModeTutorial;

	private PlayMakerFSM fsm;

	public bool IsTutorialMode { get; private set; }

	public bool IsTutorialActiveNow
	{
		get
		{
			return activeTutorialStage != null;
		}
	}

	public bool IsWeaponTutorialActiveNow
	{
		get
		{
			return activeTutorialStage != null && activeTutorialStage.IsWeaponTutorial();
		}
	}

	public OnTutorialSwipeDel OnTutorialSwipe;

	public OnTutorialTapDel OnTutorialTap;

	public OnTutorialFinishDel OnTutorialFinish;

	public OnTutorialHideDel OnTutorialHide;

	public OnTutorialFinishDel OnTutorialBarricade;

	public OnTutorialGunDel OnTutorialGun;

	public OnTutorialPickupDel OnTutorialPickup;

	public bool weaponModeTutorialActive;

	private int waveNumber;

	/// <summary>
	/// Save is subscribed before Load runs, and on a first run Load calls Save itself to write a
	/// fresh record.
	/// </summary>
	private void Awake()
	{
		this.fsm = base.GetComponent<PlayMakerFSM>();
		this.IsTutorialMode = true;
		SingletonBehaviour<EventDistributor>.Instance.RegisterDelegate(new EventDistributor.OnEventRecieveDel(this.RecieveEvent));
		this.OnTutorialFinish += new TutorialManager.OnTutorialFinishDel(Save);
		this.Load();
	}

	public OnTutorialSwipeDel OnWeaponTutorialSwipe;

	public OnTutorialTapDel OnWeaponTutorialTap;

	private void Update()
	{
		if (this.activeTutorialStage != null)
		{
			this.activeTutorialStage.Tick();
		}
	}

	/// <summary>
	/// Only valid while a stage is active, because the active stage is used without a check.
	/// </summary>
	public void RecieveBadTutorialSwipe(SwipeType swipeDirection)
	{
		activeTutorialStage.RecieveBadSwipe(swipeDirection);
	}

	public void RecieveBadTutorialTap(Facing tapDirection)
	{
		activeTutorialStage.RecieveBadTap(tapDirection);
	}

	public void RecieveEvent(GameplayEvent cEvent)
	{
		if(this.tutorialForThisLevel.Count == 0)
		{
			return;
		}

		if(this.IsTutorialMode)
		{
			if(this.activeTutorialStage != null)
			{
				// Once the stage reports Done it is dropped, so the next event starts a new search
				// for an unfinished stage.
				TutorialStage.Phase returnPhase = this.activeTutorialStage.RecieveEvent(cEvent, this.waveNumber);
				if(returnPhase == TutorialStage.Phase.Done)
				{
					this.activeTutorialStage = null;
					if(this.fsm != null)
					{
						this.fsm.Fsm.Event("OnTutorialFinished");
					}
				}
			}
			else
			{
				// Stages are offered the event in list order, and the first to return Active wins.
				// The break keeps later stages from activating on the same event, and that stage
				// does not count the activating event as progress.
				for(int i=0; i < this.tutorialForThisLevel.Count; i++)
				{
					TutorialStage tStage = this.tutorialForThisLevel[i];

					if(tStage == null)
					{
						continue;
					}

					if(tStage.State == TutorialStage.Phase.Done)
					{
						continue;
					}

					TutorialStage.Phase returnPhase = tStage.RecieveEvent(cEvent, this.waveNumber);
					if(returnPhase == TutorialStage.Phase.Active)
					{
						this.activeTutorialStage = tStage;
						if(this.fsm != null)
						{
							this.fsm.Fsm.Event("OnTutorialStarted");
						}
						break;
					}
				}
			}
		}
	}

	public void CancelTutorial()
	{
		this.activeTutorialStage = null;
		if(this.fsm != null)
		{
			this.fsm.Fsm.Event("OnTutorialFinished");
		}
	}

	public void PauseTutorial(bool bPausing)
	{
		if(this.activeTutorialStage != null)
		{
			this.activeTutorialStage.PauseTutorial(bPausing);
		}
	}

	/// <summary>
	/// With no active stage every swipe is accepted. Otherwise a mismatch also makes the stage
	/// re-show a hint.
	/// </summary>
	public bool MatchesSwipeTutorial(SwipeType type)
	{
		if(this.activeTutorialStage == null)
			return true;
		return this.activeTutorialStage.CheckSwipeEvent(type); 
	}

	public bool MatchesTapTutorial(Facing facing)
	{
		if(this.activeTutorialStage == null)
			return true;
		return this.activeTutorialStage.CheckTapEvent(facing);
	}

	/// <summary>
	/// Resets every stage to Inactive without saving, so the stored record stays unchanged until
	/// the next Save.
	/// </summary>
	public void nextTutorial()
	{
		foreach(TutorialStage t in tutorialStages)
		{
			t.Reset();
		}
	}

	private void OnDestroy()
	{
		if(SingletonBehaviour<EventDistributor>.Instance != null)
		{
			SingletonBehaviour<EventDistributor>.Instance.UnregisterDelegate(new EventDistributor.OnEventRecieveDel(this.RecieveEvent));
		}
		this.OnTutorialFinish -= new TutorialManager.OnTutorialFinishDel(Save);
	}

	private void OnApplicationQuit()
	{
		this.Save();
	}

	private void OnApplicationPause(bool didPause)
	{
		if (didPause)
		{
			this.Save();
		}
	}

	/// <summary>
	/// Cancels any running stage and its gameplay modifiers before choosing stages for the new
	/// level. Only unfinished stages whose BindToLevel equals the loaded level name are kept, in
	/// list order.
	/// </summary>
	private void OnLevelWasLoaded()
	{
		if (this.activeTutorialStage != null)
		{
			this.activeTutorialStage.Reset();
			this.activeTutorialStage.CancelGameplayModifiers();
		}
		this.activeTutorialStage = null;
		this.tutorialForThisLevel.Clear();
		for(int i=0; i < this.tutorialStages.Count; i++)
		{
			TutorialStage tStage = this.tutorialStages[i];
			if(tStage == null)
			{
				continue;
			}

			if(tStage.State == TutorialStage.Phase.Done)
			{
				continue;
			}

			if(string.Equals(tStage.BindToLevel, Application.loadedLevelName))
			{
				this.tutorialForThisLevel.Add(tStage);
			}
		}
	}

	public void UpdateWaveNumber(int newWaveNumber)
	{
		this.waveNumber = newWaveNumber;
	}

	/// <summary>
	/// The prefab must carry a SmartBombTutorial component. The next Save persists the fired flag.
	/// </summary>
	public void TriggerWeaponModeTutorial()
	{
		GameObject inst = GameObject.Instantiate(weaponModeTutorial) as GameObject;
		inst.GetComponent<SmartBombTutorial>().Init();
		weaponModeTutorialFired = true;
	}

	public bool IsTutorialLevel(string levelName)
	{
		foreach(TutorialStage ts in tutorialStages)
		{
			if(ts != null && ts.BindToLevel == levelName && ts.State != TutorialStage.Phase.Done)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Resets all stages and flags and saves at once, so the stored record marks nothing completed.
	/// </summary>
	public void Clear()
	{
		foreach(TutorialStage ts in tutorialStages)
		{
			if(ts == null)
				continue;
			ts.Reset();
		}		
		this.weaponButtonTutorialFired = false;
		this.tutorialEffectFired = false;
		this.weaponModeTutorialFired = false;
		Save();
	}

	private void Save()
	{
		// If we can't find the list of tutorial stages, bail out.
		if (tutorialStages == null)
		{
			return;
		}

		// The record is a flat list of tag and value tokens, for example
		// Version|4|Timestamp|…|Stage|Jump|Completed|True|Index|0|…|WeaponModeTutorialFired|False.
		// Stage names must not contain the separator, or Load reads later fields at the wrong
		// offsets.
		int version = 4;
		string stringToSave = "Version|" + version + "|Timestamp|" + DateTime.UtcNow.ToString(CultureInfo.InvariantCulture);

		int i = 0;
		foreach (TutorialStage stage in tutorialStages)
		{
			if (stage == null)
			{
				// Null slots still advance the counter, so Index always matches the list position.
				++i;
				continue;
			}

			stringToSave += "|Stage|" + stage.Name + "|Completed|" + (stage.State == TutorialStage.Phase.Done) + "|Index|" + i;
			++i;
		}

		stringToSave = stringToSave + "|WeaponTutorialFired|" + (this.weaponButtonTutorialFired);
		stringToSave = stringToSave + "|PickupTutorialFired|" + (this.tutorialEffectFired);
		stringToSave = stringToSave + "|TutorialProgress|" + this.tutorialStage;
		stringToSave = stringToSave + "|WeaponModeTutorialFired|" + (this.weaponModeTutorialFired);

		PlayerPrefs.SetString(tutorialSaveDataKey, stringToSave);
		PlayerPrefs.Save();

	}

	private void Load()
	{
		string loadValue = PlayerPrefs.GetString(tutorialSaveDataKey);

		// PlayerPrefs returns an empty string for a missing key. A first run therefore writes a
		// default record and leaves the stage states as they are.
		if (loadValue == string.Empty)
		{
			Save();
			return;
		}

		int version = -1;
		var data = loadValue.Split('|');

		int dataLength = data.Length;
		int i = 0;
		int tutorialIndex = 0;
		// Each case consumes its tag and its value tokens. Unknown tokens are skipped one at a
		// time, and tags from other record versions are read past without effect.
		while (i < dataLength)
		{
			string tag = data[i];
			switch (tag)
			{
				case "Version":
					{
						version = int.Parse(data[i+1]);
						if(version >= 1 && version > 4)
						{
						}
						i += 2;
						break;
					}
				case "Timestamp":
					{
						i += 2;
						break;
					}
				case "Stage":
					{
						// Parse tutorial progress here.
						bool stageComplete = bool.Parse(data[i+3]);
						// Version 4 entries carry their own Index. Older entries have four tokens
						// and take the position after the previous entry. Example:
						// Stage|Jump|Completed|True|Index|2 completes stage 2, sets the counter to
						// 3 and advances i by 6.
						if(version == 4)
						{
							tutorialIndex = int.Parse(data[i+5]);
						}

						// Indices outside the list are ignored, so a record written for a longer
						// stage list does not throw.
						TutorialStage stage = (tutorialIndex >= 0 && tutorialIndex < tutorialStages.Count) ? tutorialStages[tutorialIndex] : null;

						if (stage != null)
						{
							if (stageComplete)
							{
								stage.Complete();
							}
							else
							{
								stage.Reset();
							}
						}

						++tutorialIndex;
						i +=  ((version == 4) ? 6 : 4);
						break;
					}
				case "WeaponTutorialFired":
					{
						this.weaponButtonTutorialFired = bool.Parse(data[i+1]);
						i += 2;
						break;
					}
				case "PickupTutorialFired":
					{
						this.tutorialEffectFired = bool.Parse(data[i+1]);
						i += 2;
						break;
					}
				case "TutorialProgress":
					{
						i += 2;
						break;
					}
				case "CombatTutorialsActive":
					{
						i += 2;
						break;
					}
				case "PunchTutorialFired":
					{
						i += 2;
						break;
					}
				case "KickTutorialFired":
					{
						i += 2;
						break;
					}
				case "WeaponModeTutorialFired":
					{
						this.weaponModeTutorialFired = bool.Parse(data[i+1]);
						i += 2;
						break;
					}
				default:
					{
						i++;
						break;
					}
			}
		}
	}
}
