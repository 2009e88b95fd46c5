/*
 * Singleton that tracks registered vending machines and turns tap or click input into machine use.
 * Input arrives through the NTInput listener. A press is hit-tested against every turned-on
 * machine and then against anything in the HUD. A release sends OnClick to the machine that was
 * pressed and records analytics. The manager also decides which waves are vending-machine waves
 * from the wave index and the two configured intervals. SetDependencies must be called before the
 * wave queries or the HUD hit test are used.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class VendingMachineManager : MonoBehaviour, InputListener
{
	VendingMachine touchedVendingMachine;
	
	bool vendingMachinesActivated;
	
	FlowEndlessRunnerParameters flowParameters;
	HUDNumber waveIndex;
	
	/// <summary>
	/// Machines add themselves on Start and on enable, and remove themselves in TurnOff.
	/// </summary>
	List<VendingMachine> activeVendingMachines = new List<VendingMachine>();
	
	public int WaveCount
	{
		get
		{
			return waveIndex.IntValue;
		}
	}
	
	//utils
	Camera HUDCamera;
	Transform player;

	public DateTime StartPlayTime {get; private set;}
	
	static VendingMachineManager instance;
	/// <summary>
	/// Creates a new GameObject with this component on first access. OnDestroy clears the field, so
	/// the next access builds a fresh one.
	/// </summary>
	public static VendingMachineManager Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject gameObj = new GameObject("VendingMachineManager");
				instance = gameObj.AddComponent<VendingMachineManager>();
				return instance;
			}
			
			return instance;
		}
	}
	
	public void SetDependencies(FlowEndlessRunnerParameters flowParameters, HUDNumber waveIndex, Camera HUDCamera)
	{
		this.flowParameters = flowParameters;
		this.waveIndex = waveIndex;
		this.HUDCamera = HUDCamera;
	}

	public bool IsVendingMachineWave(bool asksAfterWaveCompleted = true)
	{
		EndlessWaveType waveType = this.GetVendingMachineWaveType(asksAfterWaveCompleted);
		return waveType == EndlessWaveType.VendingMachineTypeA || waveType == EndlessWaveType.VendingMachineTypeB;
	}

	/// <summary>
	/// When true, the query asks about the next wave. With intervals 5 and 10 and a wave index of
	/// 9, true checks wave 10 and returns TypeB. Both intervals must be nonzero, because the modulo
	/// throws on zero.
	/// </summary>
	public EndlessWaveType GetVendingMachineWaveType(bool asksAfterWaveCompleted = true)
	{
		int adjustIndex = asksAfterWaveCompleted ? 1 : 0;
		int currentWaveNum = waveIndex.IntValue + adjustIndex;
		int modA = flowParameters.waveIdentifiers.referenced_VendingMachineTypeAOnWaves;
		int modB = flowParameters.waveIdentifiers.referenced_VendingMachineTypeBOnWaves;

		if (modA > modB)
		{
			// on a wave common to both, the greater interval wins
			if (currentWaveNum % modA == 0)
			{
				return EndlessWaveType.VendingMachineTypeA;
			}
			else if (currentWaveNum % modB == 0)
			{
				return EndlessWaveType.VendingMachineTypeB;
			}
			else
			{
				return EndlessWaveType.Normal;
			}
		}
		else
		{
			// When both intervals are equal, type B is checked first and wins.
			if (currentWaveNum % modB == 0)
			{
				return EndlessWaveType.VendingMachineTypeB;
			}
			else if (currentWaveNum % modA == 0)
			{
				return EndlessWaveType.VendingMachineTypeA;
			}
			else
			{
				return EndlessWaveType.Normal;
			}
		}
	}
	
	/// <summary>
	/// Records the play start time and starts purchase analytics. The scene must contain an object
	/// tagged "Player".
	/// </summary>
	void Start()
	{
		if (SingletonBehaviour<NTInput>.Instance != null)
		{
			SingletonBehaviour<NTInput>.Instance.Register(this);
		}
		
		StartPlayTime = DateTime.UtcNow;
		// initialise the first session
		EndlessPurchaseAnalyticsContainer.Instance.Init();
		
		player = GameObject.FindGameObjectWithTag("Player").transform;
	}
	
	void OnDestroy()
	{
		if (SingletonBehaviour<NTInput>.Instance != null)
		{
			SingletonBehaviour<NTInput>.Instance.Unregister(this);
		}

		instance = null;
	}
	
	bool down = false;
	/// <summary>
	/// A release counts only after a press that hit a machine. It is checked before the new press,
	/// so a frame's release is handled first. False is always returned.
	/// </summary>
	public bool HandleMouse(MouseInput mouse)
	{
		if (down && mouse.GetMouseButtonUp(0))
		{
			down = false;
			OnVendingMachineUsed();
		}
		
		if (mouse.GetMouseButtonDown(0))
		{
			down = TouchedVendingMachines(mouse.mousePosition);
		}
		
		return false;
	}
		
	int downID = -1;
	/// <summary>
	/// Only the finger that began on a machine can finish it. Ended and Canceled both count as use.
	/// </summary>
	public bool HandleTouch(Touch touch)
	{
		if (touch.phase == TouchPhase.Began)
		{
			down = TouchedVendingMachines(touch.position);
			if (down)
				downID = touch.fingerId;
		}
		
		if (down && touch.fingerId == downID)
		{
			if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
			{
				down = false;
				downID = -1;
				OnVendingMachineUsed();
			}
		}
		
		return false;
	}
	
	public int GetPriority()
	{
		return 2;
	}
	
	bool vendingMachinesUsed = false;
	/// <summary>
	/// The used flag tells TurnOffNearestMachine to send the close analytics event.
	/// </summary>
	public void OnVendingMachineUsed()
	{
		vendingMachinesUsed = true;
		CustomisationPlayer.GetPersistentInstance().SetHasUsedVendingMachines(true);
		touchedVendingMachine.SendMessage("OnClick");
		EndlessPurchaseAnalyticsContainer.Instance.AddOpenEvent();
	}
	
	public void AddVendingMachine(VendingMachine machine)
	{
		activeVendingMachines.Add(machine);
	}
	
	public void RemoveVendingMachine(VendingMachine machine)
	{
		activeVendingMachines.Remove(machine);
	}
	
	/// <summary>
	/// Uses the main-camera ray against each turned-on machine's collider bounds. On a hit it then
	/// casts a HUD-camera ray, and any physics hit on that ray blocks the touch. With no unblocked
	/// hit the stored machine is cleared and false is returned.
	/// </summary>
	bool TouchedVendingMachines(Vector2 position)
	{
		//do raycast check
		Ray ray = Camera.main.ScreenPointToRay(position);
		foreach(VendingMachine machine in activeVendingMachines)
		{
			if (!machine.IsTurnedOn) //only activate interation if vending machine is turned on
				continue;
			
			Bounds bounds = machine.collider.bounds;
			if (bounds.IntersectRay(ray))
			{
				if(machine.IsTurnedOn)//double check that the vending machine is turned on
				{
					//check that the hud doesn't block the touch
					ray = HUDCamera.ScreenPointToRay(position);
					if(!Physics.Raycast(ray))
					{
						touchedVendingMachine = machine;
						return true;
					}
				}
			}
		}
		
		touchedVendingMachine = null;
		return false;
	}
	
	VendingMachine nearestMachine;
	/// <summary>
	/// Picks the machine with the smallest squared distance to the player. On a tie the earlier
	/// entry is kept. It then turns that machine on and remembers it for TurnOffNearestMachine.
	/// </summary>
	public void TurnOnNearestMachine()
	{
		if (activeVendingMachines.Count == 0)
			return;
		
		nearestMachine = activeVendingMachines[0];
		float closestSqrDist = ( player.position - nearestMachine.transform.position ).sqrMagnitude;
		foreach(VendingMachine machine in activeVendingMachines)
		{
			float sqrDist = ( player.position - machine.transform.position ).sqrMagnitude;
			if(sqrDist < closestSqrDist)
			{
				closestSqrDist = sqrDist;
				nearestMachine = machine;
			}
		}
		
		nearestMachine.TurnOn();
	}
	
	public void TurnOffNearestMachine()
	{
		if(nearestMachine)
			nearestMachine.RunTurnOffAnimation();
		
		// The close event is sent only when a machine was used since the last turn-off. The flag
		// is reset for the next vending wave.
		if(vendingMachinesUsed)
			EndlessPurchaseAnalyticsContainer.Instance.OnCloseEvent();
		vendingMachinesUsed = false;
		
		nearestMachine = null;
	}
	
	/// <summary>
	/// Turns on every registered machine, not just the nearest.
	/// </summary>
	public void TurnOnMachines()
	{
		vendingMachinesActivated = true;
		activeVendingMachines.ForEach(
			delegate(VendingMachine machine)
			{
				machine.TurnOn();
			}
		);
	}
}
