/*
 * Holds at most one runtime pickup set for its GameObject and manages its life. Picking up
 * replaces the current set, and a per-frame coroutine ends the set once a destroy or discard
 * lifetime check fails. Discarding returns the set to the singleton PickupPool when its Discard
 * succeeds, while destroying ends it outright. Start applies the inspector default unless a pickup
 * already arrived, and hooks destruction to LevelManager's LevelCleared event, which OnDestroy
 * unhooks.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(General))]
public class PickupComponent : MonoBehaviour
{
#region Fields (3)

    [EditInlineNew(typeof(PickupSetDef))]
    public UnityEngine.Object defaultPickup;

    private PickupSet_Runtime currentPickup;
    private bool initialPickupSet;

#endregion Fields

#region Methods (8)

 // Public Methods (4) 

    public void DiscardCurrentPickup()
    {
        // Assumes currentPickup is non-null. A true result puts the set back in the pool so it can
        // be collected again; otherwise it is dropped.
        if (currentPickup.Discard())
        {
			SingletonBehaviour<PickupPool>.Instance.Add(currentPickup);
        }

        currentPickup = null;
        // Each Pickup call starts its own validation coroutine, so they are all stopped here to
        // keep them from piling up.
        StopAllCoroutines();
    }

    public void DestroyCurrentPickup()
    {
        if (currentPickup == null)
        {
            return;
        }

        currentPickup.Destroy();
        currentPickup = null;
        StopAllCoroutines();
    }

    public void Pickup(PickupSetDef newPickup)
    {
        initialPickupSet = true; //We need to cancel default pickup if we've already gotten one during run time.

        if (currentPickup != null)
        {
            DestroyCurrentPickup();
        }

        currentPickup = newPickup.Create(gameObject);

        bool pickupReceived = currentPickup.PickupBy(gameObject);
        if (!pickupReceived)
        {
            DestroyCurrentPickup();
        }

        // Started even when PickupBy refused the set; the coroutine just idles while currentPickup
        // is null.
        StartCoroutine(ValidateAllLifeTime());
    }

    public void Pickup(PickupSet_Runtime newPickup)
    {
        initialPickupSet = true; //We need to cancel default pickup if we've already gotten one during run time.

        PickupSet_Runtime oldPickup = currentPickup;
        // Only a retainable new set makes the current one get discarded to the pool. Otherwise the
        // current set stays in oldPickup in case the new one is refused.
        if (currentPickup != null && newPickup.IsRetainable())
        {
            DiscardCurrentPickup();
            oldPickup = null;
        }

        currentPickup = newPickup;

        bool pickupReceived = currentPickup.PickupBy(gameObject);
        SingletonBehaviour<PickupPool>.Instance.Remove(newPickup);

        if (!pickupReceived)
        {
            DestroyCurrentPickup();
            // After a discard, oldPickup is null, so a refused retainable set leaves nothing held.
            currentPickup = oldPickup;
        }

        StartCoroutine(ValidateAllLifeTime());
    }

    // Private Methods (4) 

    private void OnDestroy()
    {
        if (currentPickup != null)
        {
            currentPickup.Destroy();
        }

        currentPickup = null;

        if (SingletonBehaviour<LevelManager>.Instance != null)
        {
            SingletonBehaviour<LevelManager>.Instance.LevelCleared -= DestroyCurrentPickup;
        }
    }

    private void Start()
    {
        // initialPickupSet is already true if Pickup ran before Start, so an earlier pickup isn't
        // replaced by the default.
        if (defaultPickup != null && !initialPickupSet)
        {
            Pickup(defaultPickup as PickupSetDef);
            initialPickupSet = true;
        }

        SingletonBehaviour<LevelManager>.Instance.LevelCleared += DestroyCurrentPickup;
    }

    private IEnumerator ValidateAllLifeTime()
    {
        while (true)
        {
            yield return null;
            if (currentPickup != null)
            {
                // Destroy lifetimes are checked first, so if both kinds fail the set is destroyed
                // rather than pooled.
                if (!ValidateLifetime(currentPickup.DestroyLifetime))
                {
                    DestroyCurrentPickup();                    
                }
                else if (!ValidateLifetime(currentPickup.DiscardLifetime))
                {
                    DiscardCurrentPickup();
                }
            }
        }
    }

    /// <summary>
    /// Returns false at the first invalid lifetime; an empty array counts as valid.
    /// </summary>
    private bool ValidateLifetime(IPickupLifetime[] lifetimeList)
    {
        bool valid = true;
        foreach (var lt in lifetimeList)
        {
            if (!lt.IsValid())
            {
                valid = false;
                break;
            }
        }

        return valid;
    }

#endregion Methods
}
