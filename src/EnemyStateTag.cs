using UnityEngine;

/// <summary>
/// Names an enemy state; EnemyParameters pairs each tag with the EnemyState it selects.
/// </summary>
public class EnemyStateTag : ScriptableObject
{
}
