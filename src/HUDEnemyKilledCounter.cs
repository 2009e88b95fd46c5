/*
 * Counts enemy deaths and writes the running count into a child UILabel. Static spawn and removal
 * events attach and detach the death handler on each enemy's CombatHealth. Enemies without one are
 * not counted.
 */
using UnityEngine;
using P31.ObjectExtensions;

[AddComponentMenu("HUD/Enemies Killed Label")]
public class HUDEnemyKilledCounter : MonoBehaviour
{
    private UILabel m_Label;

    private int m_EnemiesDestroyedCount = 0;

    private void OnEnemyDied(CombatHealth health)
    {
        ++m_EnemiesDestroyedCount;
        // The label keeps its existing text until the first death.
        m_Label.text = m_EnemiesDestroyedCount.ToString();
    }

    private void Awake()
    {
        m_Label = GetComponentInChildren<UILabel>();
        EnemyController.EnemySpawned += RegisterEnemyCallbacks;
        EnemyController.EnemyDestroyed += UnregisterEnemyCallbacks;
    }

    private void OnDestroy()
    {
        // Detaching from the static events stops them calling this destroyed component.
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
