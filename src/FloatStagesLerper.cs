/*
 * Animates a float through a chain of stages, each moving from a start value to a target over a
 * duration with a pluggable interpolation function. Each stage starts where the previous one ends.
 * Callers set up the stages, call Start or StartAt, then feed elapsed time to Update and read
 * Value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FloatStagesLerper
{
    public class Stage
    {
        public float StartValue;
        public float TargetValue;
        public float Duration;
    }

    /// <summary>
    /// Each stage's StartValue should equal the previous stage's TargetValue; AddStage and SetStage
    /// keep this link.
    /// </summary>
    private List<Stage> m_Stages;
    private float m_CurrentValue;
    private float m_CurrentTimeInStage;
    private int m_CurrentStageIndex;
    /// <summary>
    /// Called as (start, target, fraction), where fraction is the time in the stage divided by its
    /// duration; Mathf.Lerp is the default.
    /// </summary>
    private Func<float, float, float, float> m_LerpFunction;
    
    public FloatStagesLerper(int stageCount, Func<float, float, float, float> lerpFunction)
    {
        m_LerpFunction = lerpFunction;
        m_Stages = new List<Stage>();
        m_Stages.EnlargeNew(stageCount);
    }

    public FloatStagesLerper(int stageCount)
        : this(stageCount, Mathf.Lerp) { }

    public float Value { get { return m_CurrentValue; } }
    public bool IsAtEnd { get { return m_CurrentStageIndex >= m_Stages.Count; } }
    public bool IsAtBeginning { get { return m_CurrentStageIndex == 0 && m_CurrentTimeInStage == 0f; } }
    
    public void AddStage(float targetValue, float duration)
    {
        // The new stage starts at the last stage's target, so the list must already hold a stage,
        // because Last throws on an empty list.
        var stage = new Stage()
        {
            TargetValue = targetValue,
            Duration = duration,
            StartValue = m_Stages.Last().TargetValue
        };

        m_Stages.Add(stage);
    }

    public void SetStage(int index, float target, float duration)
    {
        m_Stages[index].TargetValue = target;
        m_Stages[index].Duration = duration;
        // Copies the new target into the following stage's start so the curve stays continuous;
        // the last stage has no successor.
        if (index < m_Stages.Count - 1)
        {
            m_Stages[index + 1].StartValue = target;
        }
    }

    public void StartAtCurrent()
    {
        StartAt(m_CurrentValue);
    }

    public void StartAt(float startingValue)
    {
        m_CurrentValue = startingValue;
        // Overwrites stage 0's start so the first stage interpolates from the given value.
        m_Stages[0].StartValue = startingValue;
        Start();
    }

    public void Start()
    {
        m_CurrentTimeInStage = 0f;
        m_CurrentStageIndex = 0;
    }
    
    public void Update(float deltaTime)
    {
        // Leftover time carries into later stages. With durations 1 and 2, starting 0.5 into stage
        // 0, Update(0.8) reaches 1.3, carries 0.3 into stage 1 and leaves the value 0.15 of the
        // way through it.
        while (deltaTime > 0f && m_CurrentStageIndex < m_Stages.Count)
        {
            var stage = m_Stages[m_CurrentStageIndex];

            m_CurrentTimeInStage += deltaTime;
            // The comparison is strict, so landing exactly on Duration keeps the stage at fraction
            // 1 and reaches its target before advancing.
            if (m_CurrentTimeInStage > stage.Duration)
            {
                deltaTime = m_CurrentTimeInStage - stage.Duration;
                m_CurrentStageIndex++;
                m_CurrentTimeInStage = 0f;
            }
            else
            {
                deltaTime = 0f;
            }
        }

        UpdateCurrentValue();
    }

    private void UpdateCurrentValue()
    {
        if (m_CurrentStageIndex < m_Stages.Count)
        {
            var stage = m_Stages[m_CurrentStageIndex];
            m_CurrentValue = m_LerpFunction(stage.StartValue, stage.TargetValue, m_CurrentTimeInStage / stage.Duration);
        }
        else
        {
            // Past the final stage, the value holds that stage's target.
            m_CurrentValue = m_Stages.Last().TargetValue;
        }
    }
}
