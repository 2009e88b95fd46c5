using System;
using System.Collections.Generic;

/// <summary>
/// Runs a list of flow assets in order: each is built through the factory when its turn comes,
/// started, ticked every frame, and followed by the next one once it completes.
/// </summary>
public class FlowRunner
{
	private List<FlowParameters> flows;
	private LevelFlowFactory factory;

	private Action completed;
	private Action<FlowParameters> flowCompleted;

	private LevelFlow currentFlow;
	private int currentIndex = -1;
	private bool running;

	private int fastForwardFrom;
	private int fastForwardCount;

	/// <summary>
	/// The list is copied, so inserting flows leaves the caller's list (often an asset's) as it
	/// was. A null list runs no flows.
	/// </summary>
	public FlowRunner(List<FlowParameters> flows, LevelFlowFactory factory)
	{
		this.flows = flows != null ? new List<FlowParameters>(flows) : new List<FlowParameters>();
		this.factory = factory;
	}

	public LevelFlowFactory Factory
	{
		get { return factory; }
	}

	public void InsertFlowParameters(int index, FlowParameters parameters)
	{
		flows.Insert(index, parameters);
	}

	/// <summary>
	/// Called once the last flow has completed.
	/// </summary>
	public void SetCompletedDelegate(Action completedDelegate)
	{
		completed = completedDelegate;
	}

	/// <summary>
	/// Called with each flow's parameters as that flow completes.
	/// </summary>
	public void SetFlowCompletedDelegate(Action<FlowParameters> flowCompletedDelegate)
	{
		flowCompleted = flowCompletedDelegate;
	}

	/// <summary>
	/// The flows from index first on, count of them, are not played when reached. Waves among them
	/// are still built, so whoever counts waves counts them, and every one is reported as
	/// completed.
	/// </summary>
	public void FastForward(int first, int count)
	{
		fastForwardFrom = first;
		fastForwardCount = count;
	}

	public void Start()
	{
		running = true;
		currentIndex = -1;
		StartNextFlow();
	}

	public void Update()
	{
		if (running && currentFlow != null)
		{
			currentFlow.Update();
		}
	}

	public void Stop()
	{
		running = false;

		if (currentFlow != null)
		{
			LevelFlow stoppedFlow = currentFlow;
			currentFlow = null;
			stoppedFlow.Stop();
		}
	}

	private void StartNextFlow()
	{
		while (running)
		{
			currentIndex++;

			if (currentIndex >= flows.Count)
			{
				running = false;
				currentFlow = null;

				if (completed != null)
				{
					completed();
				}
				return;
			}

			if (currentIndex >= fastForwardFrom && currentIndex < fastForwardFrom + fastForwardCount)
			{
				SkipFlow(flows[currentIndex]);
				continue;
			}

			int index = currentIndex;
			currentFlow = factory.CreateFlow(flows[index], delegate { OnFlowCompleted(index); });
			currentFlow.Start();
			return;
		}
	}

	private void SkipFlow(FlowParameters parameters)
	{
		if (parameters.IsWave())
		{
			LevelFlow skippedFlow = factory.CreateFlow(parameters, null);

			if (skippedFlow.Completed != null)
			{
				skippedFlow.Completed();
			}
		}

		if (flowCompleted != null)
		{
			flowCompleted(parameters);
		}
	}

	/// <summary>
	/// A late or repeated call from a flow that is no longer the current one is ignored.
	/// </summary>
	private void OnFlowCompleted(int index)
	{
		if (!running || index != currentIndex)
		{
			return;
		}

		currentFlow = null;

		if (flowCompleted != null)
		{
			flowCompleted(flows[index]);
		}

		StartNextFlow();
	}
}
