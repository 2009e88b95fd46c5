/*
 * Tracks health and raises events. Writes to CurrentHealth are capped at MaxHealth, raise
 * HealthChanged with the old value when the value changes, and raise Died once on the step from
 * alive to dead. TakeDamage ignores amounts under 0.99 and reports DamageTaken before applying the
 * damage. Awake starts at full health, and LoadHealth replaces both values.
 */
using UnityEngine;

public class CombatHealth : MonoBehaviour
{
    public float MaxHealth = 15.0f;
    private float m_currentHealth;

    /// <summary>
    /// Damage below this counts as zero: 0.5 does nothing, while 1.2 is applied in full.
    /// </summary>
    private float damageEpsilon = 0.99f;

    public float CurrentHealth
    {
        get { return m_currentHealth; }
        set 
        {
            float old = m_currentHealth;
            // Records whether the object was alive before the write, so Died fires only when a
            // living object drops to 0 or below.
            bool prevDead = !IsDead;
            // Only the upper bound is capped, so health can go negative: with MaxHealth 15,
            // writing 20 stores 15.
            m_currentHealth = Mathf.Min(value, MaxHealth);
            if (old != m_currentHealth && HealthChanged != null)
            {
                HealthChanged(this, old);
            }
            if(prevDead && IsDead && Died != null)
            {
                Died(this);
            }
        }
    }

    public System.Action<CombatHealth> Died;
    public System.Action<CombatHealth> Destroyed;
    public System.Action<CombatHealth, float> DamageTaken;
    public System.Action<CombatHealth, float> HealthChanged;

    public bool HealthMaxed
    {
        // Uses approximate equality because the factor is computed by division.
        get { return Mathf.Approximately(CurrentHealthFactor, 1); }
    }

    public float CurrentHealthFactor
    {
        get { return m_currentHealth / MaxHealth; }
    }

    public float CurrentHealthPercent
    {
        get { return 100.0f * CurrentHealthFactor; }
    }

    public bool IsDead
    {
        get { return m_currentHealth <= 0.0f; }
    }

    void Awake()
    {
        m_currentHealth = MaxHealth;
    }

    void OnDestroy()
    {
        if(Destroyed != null)
        {
            Destroyed(this);
        }

        // Detach anyone else who was listening
        Died = null;
    }

    public void TakeDamage(float damageAmount) 
    {
        if(damageAmount < damageEpsilon)
        {
            damageAmount = 0;
        }

        if(DamageTaken != null)
        {
            DamageTaken(this, damageAmount);
        }

        // Damage never triggers a separate death path; any Died event comes from the setter.
        CurrentHealth = CurrentHealth - damageAmount;
    }

    public void Kill()
    {
        CurrentHealth = 0;
    }

    public void LoadHealth(float health)
    {
        LoadHealth(health, health);
    }

    public void LoadHealth(float health, float maxHealth)
    {
        // The maximum is set first so the setter caps against the new value; LoadHealth(10, 20)
        // gives 50 percent.
        MaxHealth = maxHealth;
        CurrentHealth = health;
    }
}
