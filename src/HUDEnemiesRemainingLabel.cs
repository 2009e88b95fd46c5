/*
 * Shows how many enemies in the level are still alive. Awake sets the label to the level total and
 * listens for spawns and removals. Each spawned enemy's death increments a kill count, and the
 * label shows the total minus kills.
 */
using UnityEngine;

public class HUDEnemiesRemainingLabel : MonoBehaviour
{
    private UILabel m_Label;

    private int m_EnemiesDestroyedCount = 0;

    private void OnEnemyDied(CombatHealth health)
    {
        ++m_EnemiesDestroyedCount;
        // The total is recalculated on every death: with 20 enemies and 3 deaths the label reads
        // 17.
        m_Label.text = (SingletonBehaviour<LevelManager>.Instance.CalculateTotalEnemiesInLevel() - m_EnemiesDestroyedCount).ToString();
        m_Label.MarkAsChanged();
    }

    private void Awake()
    {
        m_Label = GetComponent<UILabel>();
        EnemyController.EnemySpawned += RegisterEnemyCallbacks;
        EnemyController.EnemyDestroyed += UnregisterEnemyCallbacks;

        m_Label.text = SingletonBehaviour<LevelManager>.Instance.CalculateTotalEnemiesInLevel().ToString();
        m_Label.MarkAsChanged();
    }

    private void OnDestroy()
    {
        // Static events outlive this component, so its handlers are detached here.
        EnemyController.EnemySpawned -= RegisterEnemyCallbacks;
        EnemyController.EnemyDestroyed -= UnregisterEnemyCallbacks;
    }

    private void RegisterEnemyCallbacks(EnemyController enemy)
    {
        CombatHealth health = enemy.GetComponent<CombatHealth>();
        if (health != null)
        {
            health.Died += OnEnemyDied;
        }
    }

    private void UnregisterEnemyCallbacks(EnemyController enemy)
    {
        CombatHealth health = enemy.GetComponent<CombatHealth>();
        if (health != null)
        {
            health.Died -= OnEnemyDied;
        }
    }
}
