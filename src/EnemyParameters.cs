/*
 * Editable asset describing an enemy: analytics type, health, score, combat timings, camera pan
 * overrides, and a list pairing state tags with state parameters, plus a separate NormalStateTag.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Data holder for an enemy.
/// </summary>
public class EnemyParameters : ScriptableObject 
{
    public AnalyticsAttributes.EnemyTypeHit.EnemyType AnalyticsEnemyType;
    
    [ObjectAsType("Parameters/Names/EnemyStateTags")]
    public EnemyStateTag NormalStateTag;
    
    public List<TaggedEnemyState> States;

    public StrikeReceiverParameters StrikeReceiverParams;
    public float ScoreOnDeath = 1.0f;
    public float MaxHealth = 200.0f;
    public float ResponseBufferRange = 0.25f;
    public float DeathMaxComboTime = 5.0f;

	/// <summary>
	/// Defaults to an empty array rather than null.
	/// </summary>
	public CameraOverrideParameters[] PanOverrides = new CameraOverrideParameters[0];

    [Serializable]
    public class TaggedEnemyState
    {
        [ObjectAsType("Parameters/Names/EnemyStateTags")]
        public EnemyStateTag State;
        public EnemyState Parameters;
    }
}
