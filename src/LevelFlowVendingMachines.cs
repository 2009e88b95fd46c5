using UnityEngine;

/// <summary>
/// The shop break after an endless wave. On a vending machine wave the nearest machine is lit for
/// the break and turned off after it; on other waves the break is only a pause.
/// </summary>
public class LevelFlowVendingMachines : LevelFlow
{
	private float duration;
	private HUDNumber waveCounter;
	private float elapsed;
	private bool machineOn;
	private bool running;

	public LevelFlowVendingMachines(float duration, HUDNumber waveCounter)
	{
		this.duration = duration;
		this.waveCounter = waveCounter;
	}

	public override void Start()
	{
		elapsed = 0.0f;
		running = true;

		// The wave just finished is already counted, so the current wave is asked about; wave 0
		// would match every interval.
		machineOn = waveCounter.IntValue > 0 && VendingMachineManager.Instance.IsVendingMachineWave(false);
		if (machineOn)
		{
			VendingMachineManager.Instance.TurnOnNearestMachine();
		}
	}

	public override void Update()
	{
		if (!running)
		{
			return;
		}

		elapsed += Time.deltaTime;
		if (elapsed >= duration)
		{
			EndBreak();
			Complete();
		}
	}

	public override void Stop()
	{
		if (running)
		{
			EndBreak();
		}
	}

	private void EndBreak()
	{
		running = false;

		if (machineOn)
		{
			machineOn = false;
			VendingMachineManager.Instance.TurnOffNearestMachine();
		}
	}
}
