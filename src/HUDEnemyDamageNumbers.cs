/*
 * Shows a floating damage number above enemies at the enemy's position plus WorldSpaceOffset. Each
 * enemy that raises EnemySpawned after Start gets this handler on its CombatHealth.DamageTaken.
 * The handler is detached when EnemyDestroyed fires for that enemy.
 */
using UnityEngine;

[RequireComponent( typeof( HUDDamageNumbersController ) )]
[AddComponentMenu( "HUD/Enemy damage numbers" )]
public class HUDEnemyDamageNumbers : MonoBehaviour
{
    public Vector3 WorldSpaceOffset;
    public GameObject HUDElementPrefab;

    private HUDDamageNumbersController m_DamageNumbersController;

    private void OnEnemyTakesDamage( CombatHealth health, float damage )
    {
        m_DamageNumbersController.SpawnNumber( HUDElementPrefab, damage, health.transform.position + WorldSpaceOffset );
    }

    private void Start()
    {
        EnemyController.EnemySpawned += RegisterEnemyCallbacks;
        EnemyController.EnemyDestroyed += UnregisterEnemyCallbacks;

        m_DamageNumbersController = GetComponent<HUDDamageNumbersController>();
    }

    private void OnDestroy()
    {
        // Both spawn events are static, so these handlers must be removed or the destroyed
        // component keeps receiving them.
        EnemyController.EnemySpawned -= RegisterEnemyCallbacks;
        EnemyController.EnemyDestroyed -= UnregisterEnemyCallbacks;
    }

    private void RegisterEnemyCallbacks( EnemyController enemy )
    {
        // Enemies without a CombatHealth are ignored.
        CombatHealth health = enemy.GetComponent<CombatHealth>();

        if( health != null )
        {
            health.DamageTaken += OnEnemyTakesDamage;
        }
    }

    private void UnregisterEnemyCallbacks( EnemyController enemy )
    {
        CombatHealth health = enemy.GetComponent<CombatHealth>();

        if( health != null )
        {
            health.DamageTaken -= OnEnemyTakesDamage;
        }
    }
}
