/*
 * Shows a floating damage number above any barricade that raises the static Barricade.TakeDamage
 * event, offset by WorldSpaceOffset.
 */
using UnityEngine;

[AddComponentMenu( "HUD/Barricade damage numbers" )]
[RequireComponent( typeof( HUDDamageNumbersController ) )]
public class HUDBarricadeDamageNumbers : MonoBehaviour
{
    public Vector3 WorldSpaceOffset;
    public GameObject HUDElementPrefab;

    private HUDDamageNumbersController m_DamageNumbersController;

    private void OnTakesDamage( Transform barricade, float damage )
    {
        m_DamageNumbersController.SpawnNumber( HUDElementPrefab, damage, barricade.position + WorldSpaceOffset );
    }

    private void Start()
    {
        Barricade.TakeDamage += OnTakesDamage;

        m_DamageNumbersController = GetComponent<HUDDamageNumbersController>();
    }

    private void OnDestroy()
    {
        // The event is static, so without this the destroyed component would stay subscribed and
        // keep being called.
        Barricade.TakeDamage -= OnTakesDamage;
    }
}
