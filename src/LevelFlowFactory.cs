using System;

/// <summary>
/// Builds the runtime flow for each flow asset. Chains and endless assets need the factory to
/// build their own children, so they are built through their two-argument CreateFlow. Waves also
/// report their start and completion to the delegates given here.
/// </summary>
public class LevelFlowFactory
{
	/// <summary>
	/// Raised for every flow built, before it starts.
	/// </summary>
	public event Action<LevelFlow> FlowConstructed;

	private Action waveStarted;
	private Action waveCompleted;

	public LevelFlowFactory(Action waveStarted, Action waveCompleted)
	{
		this.waveStarted = waveStarted;
		this.waveCompleted = waveCompleted;
	}

	/// <summary>
	/// completedDelegate may be null.
	/// </summary>
	public LevelFlow CreateFlow(FlowParameters parameters, Action completedDelegate)
	{
		bool isWave = parameters.IsWave();
		Action onCompleted = completedDelegate;

		if (isWave)
		{
			onCompleted = delegate
			{
				if (waveCompleted != null)
				{
					waveCompleted();
				}

				if (completedDelegate != null)
				{
					completedDelegate();
				}
			};
		}

		LevelFlow flow;

		if (parameters is FlowChainParameters)
		{
			flow = ((FlowChainParameters)parameters).CreateFlow(onCompleted, this);
		}
		else if (parameters is FlowSortedEndlessChainParameters)
		{
			flow = ((FlowSortedEndlessChainParameters)parameters).CreateFlow(onCompleted, this);
		}
		else if (parameters is FlowEndlessChainParameters)
		{
			flow = ((FlowEndlessChainParameters)parameters).CreateFlow(onCompleted, this);
		}
		else if (parameters is FlowEndlessRunnerParameters)
		{
			flow = ((FlowEndlessRunnerParameters)parameters).CreateFlow(onCompleted, this);
		}
		else if (parameters is FlowEndlessLinearWaveParameters)
		{
			flow = ((FlowEndlessLinearWaveParameters)parameters).CreateFlow(onCompleted, this);
		}
		else
		{
			flow = parameters.CreateFlow(onCompleted);
		}

		if (FlowConstructed != null)
		{
			FlowConstructed(flow);
		}

		if (isWave && waveStarted != null)
		{
			waveStarted();
		}

		return flow;
	}
}
