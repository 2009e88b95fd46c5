/*
 * Holds one tutorial step: the level and wave it belongs to, the swipes, taps and gameplay events
 * the player must produce, its presentation prefab and its gameplay tweaks. A stage goes from
 * Inactive to Active when it receives an event at or past MustDoWave. While Active it consumes
 * matching input in order, reports each step through TutorialManager's callbacks, and turns Done
 * once its inputs are used up and its expected events have been seen. Reset reloads the pending
 * inputs, and Complete jumps straight to Done.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TutorialStage
{
	/// <summary>
	/// Shared by all stages and built lazily on first use. It maps each GameplayEvent.Type name to
	/// an id.
	/// </summary>
	private static Dictionary<string, int> evts = null;

	public string Name = "Tutorial Stage!";

	public ControlScheme BindToControlScheme;

	public WeaponType BindToFinalWeaponType;

	public string BindToLevel = "Lvl_Trainer";

	public int MustDoWave;

	public List<SwipeType> ExpectedSwipes = new List<SwipeType>();

	public List<Facing> ExpectedTaps = new List<Facing>();

	public GameObject PresentationPrefab;

	public TutorialPresentationType PresentationType;

	public Direction PresentationDirection;

	public bool PresentationOnWeapon;

	public bool PresentationRelativeToCharacter;

	public List<string> ExpectedEvents = new List<string>();

	public int MinHealthRequired;

	public LockType GoalLockType = LockType.None;

	public int ScoreMultiplier = 1;

	public float BalanceMultiplier = 1f;

	public float SawbladeSpeedMultiplier = 1f;

	public bool SawbladesIgnoreCharacter;

	public float TrainPerturbationMultiplier = 1f;

	public bool UseDelayedGoldSpawn;

	public bool FastForwardWave;

	public bool ShowUI;

	public float spawnDelay = 0.5f;

	private int timesCalled;

	private TutorialStage.Phase state;

	/// <summary>
	/// Pending inputs. Reset stores them reversed, so the last entry is the next one expected.
	/// </summary>
	private List<SwipeType> swipes = new List<SwipeType>();

	private List<Facing> taps = new List<Facing>();

	private List<int> eventQueue = new List<int>();

	public TutorialStage.Phase State
	{
		get
		{
			return this.state;
		}
	}

	private List<int> eventList
	{
		get
		{
			// Ids start at the number of Type names and step by the number of Provider names. With
			// 3 Type names and 2 Provider names they would be 3, 5 and 7.
			if (TutorialStage.evts == null)
			{
				TutorialStage.evts = new Dictionary<string, int>();
				int length = Enum.GetNames(typeof(GameplayEvent.Type)).Length;
				foreach (string typeName in Enum.GetNames(typeof(GameplayEvent.Type)))
				{
					TutorialStage.evts.Add(typeName, length);
					length += Enum.GetNames(typeof(GameplayEvent.Provider)).Length;
				}
			}
			List<int> eventIds = new List<int>();
			// Built anew on each access. Every ExpectedEvents entry must be a Type name, or the
			// lookup throws.
			foreach (string eventName in this.ExpectedEvents)
			{
				eventIds.Add(TutorialStage.evts[eventName]);
			}
			return eventIds;
		}
	}

	public void PauseTutorial(bool bPausing)
	{
		if (this.PresentationPrefab)
		{
			this.PresentationPrefab.SetActive(!bPausing);
		}
	}

	public TutorialStage.Phase RecieveEvent(GameplayEvent cEvent, int waveNumber)
	{
		if (TutorialStage.evts == null)
		{
			TutorialStage.evts = new Dictionary<string, int>();
			int typeId = Enum.GetNames(typeof(GameplayEvent.Type)).Length;
			string[] names = Enum.GetNames(typeof(GameplayEvent.Type));
			for (int i = 0; i < names.Length; i++)
			{
				string typeName = names[i];
				TutorialStage.evts.Add(typeName, typeId);
				typeId += Enum.GetNames(typeof(GameplayEvent.Provider)).Length;
			}
		}
		// Only an Active stage consumes events. The event that activates an Inactive stage is not
		// counted.
		if (this.state == TutorialStage.Phase.Active)
		{
			foreach (int expectedId in this.eventList)
			{
				int providerId = (int)cEvent.ProviderID;
				int eventId = (int)cEvent.EventID;
				int eventProviderId = (int)cEvent.EventProviderID;
				if (providerId == expectedId && !this.eventQueue.Contains(eventId))
				{
					this.eventQueue.Add(eventId);
				}
				if (eventProviderId == expectedId && !this.eventQueue.Contains(eventProviderId))
				{
					this.eventQueue.Add(eventProviderId);
				}
			}
			if (this.taps != null)
			{
				Facing expectedFacing = (Facing)cEvent.ObjectiveID;
				// PresentationRelativeToCharacter selects the character-relative facing instead of
				// the absolute one.
				Facing definedFacing = (!this.PresentationRelativeToCharacter) ? ((Facing)cEvent.FacingID) : ((Facing)cEvent.RelativeFacingID);
				this.RecieveTapEvent(expectedFacing, definedFacing);
			}
			if (this.swipes != null)
			{
				SwipeType expectedSwipe = (SwipeType)cEvent.ObjectiveID;
				SwipeType definedSwipe = (!this.PresentationRelativeToCharacter) ? ((SwipeType)cEvent.SwipeID) : ((SwipeType)cEvent.RelativeSwipeID);
				this.RecieveSwipeEvent(expectedSwipe, definedSwipe);
			}
			// Once every swipe and tap is consumed, the stage finishes if the queue holds as many
			// ids as ExpectedEvents has. Otherwise the queue is emptied and must fill again within
			// one later event. With no expected events, the stage finishes on the first such
			// event.
			if (this.swipes.Count == 0 && this.taps.Count == 0)
			{
				if (this.eventQueue.Count == this.eventList.Count)
				{
					this.state = TutorialStage.Phase.Done;
				}
				this.eventQueue.Clear();
			}
		}
		else if (this.state == TutorialStage.Phase.Inactive && waveNumber >= this.MustDoWave)
		{
			// Reset reloads the pending inputs, so a reactivated stage starts from its first
			// expected swipe and tap.
			this.Reset();
			this.state = TutorialStage.Phase.Active;
		}
		return this.state;
	}

	public void RecieveTapEvent(Facing expectedFacing, Facing definedFacing)
	{
		if (expectedFacing == definedFacing && this.taps.Contains(expectedFacing))
		{
			// Fires the tap callback with the next expected facing, then drops that facing from
			// the pending list.
			SingletonBehaviour<TutorialManager>.Instance.OnTutorialTap((int)this.taps[this.taps.Count - 1]);
			this.taps.Remove(this.taps[this.taps.Count - 1]);
		}
	}

	public void RecieveSwipeEvent(SwipeType expectedSwipe, SwipeType definedSwipe)
	{
		if (expectedSwipe == definedSwipe && this.swipes.Contains(expectedSwipe))
		{
			SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe((int)this.swipes[this.swipes.Count - 1]);
			this.swipes.Remove(this.swipes[this.swipes.Count - 1]);
		}
	}

	/// <summary>
	/// A rejected swipe re-announces the next pending tap, if any.
	/// </summary>
	public void RecieveBadSwipe(SwipeType inSwipe)
	{
		if (this.taps.Count > 0)
		{
			SingletonBehaviour<TutorialManager>.Instance.OnTutorialTap((int)this.taps[this.taps.Count - 1]);
		}
	}

	public void RecieveBadTap(Facing inTap)
	{
		if (this.swipes.Count > 0)
		{
			SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe((int)this.swipes[this.swipes.Count - 1]);
		}
	}

	/// <summary>
	/// Compares against the next expected tap only. On a mismatch it falls through to
	/// RecieveBadTap.
	/// </summary>
	public bool CheckTapEvent(Facing inTap)
	{
		if (this.taps.Count > 0 && inTap == this.taps[this.taps.Count - 1])
		{
			return true;
		}
		this.RecieveBadTap(inTap);
		return false;
	}

	public bool CheckSwipeEvent(SwipeType inSwipe)
	{
		if (this.swipes.Count > 0 && inSwipe == this.swipes[this.swipes.Count - 1])
		{
			return true;
		}
		this.RecieveBadSwipe(inSwipe);
		return false;
	}

	public bool IsWeaponTutorial()
	{
		return this.PresentationOnWeapon;
	}

	public void Reset()
	{
		this.state = TutorialStage.Phase.Inactive;
		this.eventQueue.Clear();
		this.timesCalled = 0;
		if (null != this.PresentationPrefab)
		{
			this.PresentationPrefab.SetActive(false);
		}
		this.swipes.Clear();
		this.taps.Clear();
		this.swipes.AddRange(this.ExpectedSwipes);
		this.taps.AddRange(this.ExpectedTaps);
		// Reversed so the first expected input sits at the end, where matching reads and removes
		// it. Example: ExpectedTaps Left, Right is stored as Right, Left.
		this.swipes.Reverse();
		this.taps.Reverse();
	}

	public void Tick()
	{
		// timesCalled only advances while Active. The prefab is therefore shown once, on the first
		// Tick after activation, until Reset sets the count back to zero.
		if (this.state == TutorialStage.Phase.Active && this.timesCalled++ == 0 && this.PresentationPrefab != null)
		{
			this.PresentationPrefab.SetActive(true);
		}
	}

	public void CancelGameplayModifiers()
	{
		SingletonBehaviour<GameplayModifiers>.Instance.BalanceMultiplier = 1f;
		SingletonBehaviour<GameplayModifiers>.Instance.SawbladeSpeedMultiplier = 1f;
		GlobalStore.Instance.Delete(TrainCameraScript.TrainPerturbationMultiplierKey);
	}

	/// <summary>
	/// Marks the stage Done without touching its pending inputs. Load uses this to restore finished
	/// stages.
	/// </summary>
	public void Complete()
	{
		this.state = TutorialStage.Phase.Done;
	}
}
