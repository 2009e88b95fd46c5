/*
 * Shows a floating damage number above the local player at the player's position plus
 * WorldSpaceOffset, through the required HUDDamageNumbersController. PlayerController is given a
 * register and unregister pair that attach and detach this handler on the player's
 * CombatHealth.DamageTaken.
 */
using UnityEngine;

[RequireComponent( typeof( HUDDamageNumbersController ) )]
[AddComponentMenu( "HUD/Player damage numbers" )]
public class HUDPlayerDamageNumbers : MonoBehaviour
{
    public Vector3 WorldSpaceOffset;
    public GameObject HUDElementPrefab;

    private HUDDamageNumbersController m_DamageNumbersController;

    private void OnPlayerTakesDamage( CombatHealth health, float damage )
    {
        m_DamageNumbersController.SpawnNumber( HUDElementPrefab, damage, health.transform.position + WorldSpaceOffset );
    }

    private void Start()
    {
        PlayerController.AddLocalPlayerListener( RegisterPlayerCallbacks, UnregisterPlayerCallbacks );

        m_DamageNumbersController = GetComponent<HUDDamageNumbersController>();
    }

    private void OnDestroy()
    {
        // The same pair is removed so that PlayerController stops calling into a destroyed
        // component.
        PlayerController.RemoveLocalPlayerListener( RegisterPlayerCallbacks, UnregisterPlayerCallbacks );
    }

    private void RegisterPlayerCallbacks( PlayerController player )
    {
        CombatHealth health = player.GetComponent<CombatHealth>();

        // Players without a CombatHealth are ignored.
        if( health != null )
        {
            health.DamageTaken += OnPlayerTakesDamage;
        }
    }

    private void UnregisterPlayerCallbacks( PlayerController player )
    {
        CombatHealth health = player.GetComponent<CombatHealth>();

        if( health != null )
        {
            health.DamageTaken -= OnPlayerTakesDamage;
        }
    }
}
