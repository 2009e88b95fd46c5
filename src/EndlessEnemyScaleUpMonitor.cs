using UnityEngine;

/// <summary>
/// Makes endless enemies tougher as the run goes on: every waveStep completed waves add
/// healthStep to the health multiplier and damageStep to the damage multiplier that the
/// EnemyScaleUpManager applies to enemies from then on. Disabling the monitor, or its going away
/// with the run, puts both back to 1.
/// </summary>
public class EndlessEnemyScaleUpMonitor : MonoBehaviour
{
	private float healthStep;
	private float damageStep;
	private int waveStep;
	private int wavesCompleted;

	public void SetHealthStep(float step)
	{
		healthStep = step;
	}

	public void SetDamageStep(float step)
	{
		damageStep = step;
	}

	public void SetWaveStep(int waves)
	{
		waveStep = waves;
	}

	/// <summary>
	/// Told after every flow of an endless chain; only waves count.
	/// </summary>
	public void OnEndlessWaveComplete(FlowParameters parameters)
	{
		if (!enabled || parameters == null || !parameters.IsWave())
		{
			return;
		}

		wavesCompleted++;

		// With a wave step of 3, waves 0 to 2 give 0 steps and waves 3 to 5 give 1. A step of 0
		// never scales.
		int steps = waveStep > 0 ? wavesCompleted / waveStep : 0;
		SetScaleUp(1.0f + healthStep * steps, 1.0f + damageStep * steps);
	}

	void OnDisable()
	{
		SetScaleUp(1.0f, 1.0f);
	}

	private void SetScaleUp(float healthMultiplier, float damageMultiplier)
	{
		EnemyScaleUpManager scaleUpManager = SingletonBehaviour<EnemyScaleUpManager>.Instance;
		if (scaleUpManager != null)
		{
			scaleUpManager.CurrentScaleUp.healthMultiplier = healthMultiplier;
			scaleUpManager.CurrentScaleUp.damageMultiplier = damageMultiplier;
		}
	}
}
