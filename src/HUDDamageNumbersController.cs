/*
 * Places pooled damage-number objects on the HUD. It takes one from PoolManager, parents it here
 * and maps the world position onto the UI camera. It then restarts the object's tweens through
 * HUDDamageNumberEnabler and passes the damage to any HUDDamageNumberInterface on it.
 */
using UnityEngine;

[AddComponentMenu( "HUD/Damage numbers controller" )]
public class HUDDamageNumbersController : MonoBehaviour
{
    public Camera UICamera;

    public void SpawnNumber( GameObject prefab, float damage, Vector3 location )
    {
        if( prefab == null )
        {
            return;
        }

        GameObject newDamageNumber = PoolManager.Instance.GetNext( prefab );

        // When the pool returns no object, the hit shows no number.
        if( newDamageNumber == null )
        {
            return;
        }

        newDamageNumber.transform.parent = transform;
        newDamageNumber.transform.position = TransformWorldPointToHUDPoint( location );
        // Reparenting keeps the world scale, so the local scale is set back to the prefab's.
        newDamageNumber.transform.localScale = prefab.transform.localScale;

        ResetDamageNumber( newDamageNumber );

        HUDDamageNumberInterface hudDamageNumberInterface = newDamageNumber.GetInterfaceComponent<HUDDamageNumberInterface>();

        if( hudDamageNumberInterface == null )
        {
            return;
        }

        hudDamageNumberInterface.SetDamage( damage );
    }

    private Vector3 TransformWorldPointToHUDPoint( Vector3 worldPoint )
    {
        Vector3 p = Camera.main.WorldToScreenPoint( worldPoint );
        p.z = 0;
        return UICamera.ScreenToWorldPoint( p );
    }

    private void ResetDamageNumber( GameObject number )
    {
        HUDDamageNumberEnabler enabler = number.GetComponent<HUDDamageNumberEnabler>();

        if( enabler != null )
        {
            enabler.Trigger();
        }
    }
}
