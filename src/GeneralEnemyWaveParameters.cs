using System;
using UnityEngine;

/// <summary>
/// How content can be spawn from right side.
/// </summary>
[Serializable]
public class EnemySpawnSideData
{
    /// <summary>
    /// Entries stack: each band starts where the previous one ends, measured from the left edge.
    /// </summary>
    public float AreaPercentageFromLeft;
    public float SpawnFromRightPercentage;
}
/// <summary>
/// Describe how we should be spawn enemy / bounds.
/// 
/// 1. Edit this in Editor Mode.
/// </summary>
public class GeneralEnemyWaveParameters : ScriptableObject
{
    [InspectorTooltip("AreaPercentageFromLeft is stackable. When player stand within AreaPercentageFromLeft, SpawnFromRightPercentage will be used to spawn enemy.")]
    public EnemySpawnSideData[] SpawnSideData;

    [InspectorTooltip("How many lane we want to spawn enemy?")]
    public int SpawnLaneCount = 3;

    [InspectorTooltip("How far apart for each spawn lane?")]
    public float SpawnLaneSeparationDistance = 0.8f;

    [InspectorTooltip("How far away we want to spawn enemy from?")]
    public float SpawnDistanceFromPlayer = 5.0f;
    
}
