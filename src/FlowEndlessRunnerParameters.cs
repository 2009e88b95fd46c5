/*
 * Top-level endless mode, which runs the easy, medium and hard chains in that order through a
 * FlowRunner. First it instantiates the enemy scale monitor, analytics submitter and finish
 * reporter prefabs. All three chains then get the same instances, the same intro and one seeded
 * generator, and each chain's start wave is set from the player's stored start modifier. The hard
 * chain and the monitor are also handed to LevelFlowEndlessRunner directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

#region Flow Parameters
public class FlowEndlessRunnerParameters : FlowParameters
{
    public FlowSortedEndlessChainParameters easyChain;
    public FlowSortedEndlessChainParameters mediumChain;
    public FlowEndlessChainParameters hardChain;
    public FlowParameters introEvent;
    public VendingMachineWaveIdentifierParameters waveIdentifiers;

    /// <summary>
    /// The wave step, health step and damage step go straight to the monitor's setters.
    /// </summary>
    public int scalePerWave;
    public float healthMultiplierStep;
    public float damageMultiplierStep;
    public GameObject EnemyScaleMonitorPrefab;
    public GameObject EnemyAnalyticsSubmitterPrefab;
    public GameObject FlowFinishReporterPrefab;
    public int randomSeed;

    public override LevelFlow CreateFlow(Action CompletedDelegate)
    {
        throw new Exception("Cannot create endless runner flow without a flow factory");
    }

    public LevelFlow CreateFlow(Action CompletedDelegate, LevelFlowFactory flowFactory)
    {
        List<FlowParameters> Flows = new List<FlowParameters>();
        Flows.Add(easyChain);
        Flows.Add(mediumChain);
        Flows.Add(hardChain);

        // Each prefab must carry its component. A missing one aborts with
        // MissingComponentException before any chain is changed.
        GameObject monitorClone = Instantiate(EnemyScaleMonitorPrefab) as GameObject;
        EndlessEnemyScaleUpMonitor enemyMonitor = monitorClone.GetComponent<EndlessEnemyScaleUpMonitor>();
        if (enemyMonitor == null)
            throw new MissingComponentException("EnemyScaleIncrementor Flow is missing EndlessEnemyScaleUpMonitor component on Enemy Scale Monitor prefab");

        enemyMonitor.SetHealthStep(healthMultiplierStep);
        enemyMonitor.SetDamageStep(damageMultiplierStep);
        enemyMonitor.SetWaveStep(scalePerWave);

        GameObject analyticsClone = Instantiate(EnemyAnalyticsSubmitterPrefab) as GameObject;
        EndlessAnalyticsSubmitter endlessAnalytics = analyticsClone.GetComponent<EndlessAnalyticsSubmitter>();
        if (endlessAnalytics == null)
            throw new MissingComponentException("EnemyScaleIncrementor Flow is missing EndlessAnalyticsSubmitter component on EndlessAnalyticsSubmitter prefab");

        GameObject FFRClone = Instantiate(FlowFinishReporterPrefab) as GameObject;
        FlowFinishReporter FlowFinishReporter = FFRClone.GetComponent<FlowFinishReporter>();
        if (FlowFinishReporter == null)
            throw new MissingComponentException("EnemyScaleIncrementor Flow is missing FlowFinishReporter component on EndlessAnalyticsSubmitter prefab");

        // One generator is shared by all chains, so their shuffles draw from a single sequence
        // fixed by randomSeed.
        RandomNumberGenerator randomGen = new RandomNumberGenerator(randomSeed);

        // These writes land on the chain assets themselves and are read when each chain builds its
        // flow.
        easyChain.monitor = enemyMonitor;
        easyChain.analytics = endlessAnalytics;
        easyChain.RandomGen = randomGen;
        easyChain.IntroEvent = introEvent;
        easyChain.finishReporter = FlowFinishReporter;

        mediumChain.monitor = enemyMonitor;
        mediumChain.analytics = endlessAnalytics;
        mediumChain.RandomGen = randomGen;
        mediumChain.IntroEvent = introEvent;
        mediumChain.finishReporter = FlowFinishReporter;

        hardChain.monitor = enemyMonitor;
        hardChain.analytics = endlessAnalytics;
        hardChain.RandomGen = randomGen;
        hardChain.IntroEvent = introEvent;
        hardChain.finishReporter = FlowFinishReporter;

        // Runs before the runner exists, so every chain already has its start wave when it is
        // built.
        PickStartWaveAndModify();

        FlowRunner flowRunner = new FlowRunner(Flows, flowFactory);
        LevelFlowEndlessRunner newFlow = new LevelFlowEndlessRunner(flowRunner, flowFactory, hardChain, enemyMonitor);
        newFlow.Completed = CompletedDelegate;
        flowRunner.SetCompletedDelegate(newFlow.OnRunnerFinished);

        return newFlow;
    }

    /// <summary>
    /// Maps one global wave number onto the three chains and skips earlier chains entirely. With 5
    /// easy and 4 medium flows: modifier 3 starts easy at 3; modifier 7 marks easy done at 5 and
    /// starts medium at 2; modifier 12 marks both done and starts hard at 3. Only the chain that
    /// holds the start gets InsertCutscene.
    /// </summary>
    void PickStartWaveAndModify()
    {
        CustomisationPlayer persistInstance = CustomisationPlayer.GetPersistentInstance();
        int startWaveModifier = persistInstance.GetEndlessStartModifier();

        // Medium and hard are reset first so values left on the assets from an earlier call do not
        // carry over.
        mediumChain.StartWave = 0;
        mediumChain.InsertCutscene = false;
        hardChain.StartWave = 0;
        hardChain.InsertCutscene = false;

        // A modifier equal to the easy count still lands here, giving easy a start wave at its
        // very end.
        if (startWaveModifier <= easyChain.Flows.Count)
        {
            easyChain.StartWave = startWaveModifier;
            easyChain.InsertCutscene = true;
            return;
        }

        if (startWaveModifier > easyChain.Flows.Count && startWaveModifier <= (easyChain.Flows.Count + mediumChain.Flows.Count))
        {
            easyChain.StartWave = easyChain.Flows.Count;
            easyChain.InsertCutscene = false;

            mediumChain.StartWave = startWaveModifier - easyChain.Flows.Count;
            mediumChain.InsertCutscene = true;
            return;
        }

        if (startWaveModifier > easyChain.Flows.Count + mediumChain.Flows.Count)
        {
            easyChain.StartWave = easyChain.Flows.Count;
            easyChain.InsertCutscene = false;

            mediumChain.StartWave = mediumChain.Flows.Count;
            mediumChain.InsertCutscene = false;

            hardChain.StartWave = startWaveModifier - easyChain.Flows.Count - mediumChain.Flows.Count;
            hardChain.InsertCutscene = true;
        }
    }
}
#endregion
