using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This component, when attached to a GameObject alongside a PickupComponent, will enable users to
/// click on a Pickup object, granting them its use.
/// </summary>
[RequireComponent(typeof(General))]
[RequireComponent(typeof(PickupComponent))]
public class PickupDetector : MonoBehaviour, InputListener
{
    #region Variables
    //Our PickupComponent, which is attached to the GameObject it's on
    private PickupComponent pickupComp;
    
    /// <summary>
    /// Set by the smart bomb events. While true, weapons cannot be picked up, but bonuses still
    /// can.
    /// </summary>
    private bool smartbombActive = false;
    
    //Keeps track if the mouse is down or not. This way we only pickup if they've clicked down, then up,
    //rather than just being down the entire time they're over.
    private bool down = false;
    //Tracks the finger down ID. Since only fingerID 0 is actually recognized this really doesn't matter here
    //but will allow for flexibility in the future.
    private int downID = -1;
    #endregion

    #region Start, Awake, and Destroy Functions

    // Initialization
    private void Awake()
    {
        pickupComp = GetComponent<PickupComponent>();
        // These are static events, so they must be removed in OnDestroy or they keep referencing
        // this destroyed component.
        SmartBombController.SmartBombRequested += SmartBombRequested;
        SmartBombController.SmartBombEnded += SmartBombEnded;
    }

    void Start()
    {
        // Without an NTInput instance this component receives no input.
        if (SingletonBehaviour<NTInput>.Instance != null)
        {
            SingletonBehaviour<NTInput>.Instance.Register(this);
        }
    }

    void OnDestroy()
    {
        SmartBombController.SmartBombRequested -= SmartBombRequested;
        SmartBombController.SmartBombEnded -= SmartBombEnded;

        if (SingletonBehaviour<NTInput>.Instance != null)
        {
            SingletonBehaviour<NTInput>.Instance.Unregister(this);
        }
    }
    #endregion

    #region InputListener methods
    //Implementation of the InputListener type methods in order to process all input that we're interested in for this class
    public bool HandleMouse(MouseInput mouse)
    {
        //Look for both the mouse button down and up to ensure the user actually clicked and didn't
        //just hover over the pickup.
        if (mouse.GetMouseButtonDown(0))
        {
            // Every press re-evaluates down, so a press away from all pickups cancels an earlier
            // one.
            down = IsPickup(mouse.mousePosition);
        }
        if (down)
        {
            if (mouse.GetMouseButtonUp(0))
            {
                //Reset the mouse down to false so we don't have to worry about stale data
                down = false;
                
                //Check one last to see if the mouse is up over the same pickup;
                //We check the screen position first because it's a very inexpensive check, and filters out
                //two-finger drag.
                PickupSet_Runtime target = FindPickup(mouse.mousePosition);
                // Any pickup under the release point qualifies, not only the one first pressed.
                if (target != null)
                {
                    //We found a valid pickup object, so tell the pickupComp to pick it up
                    pickupComp.Pickup(target);
                    NotifyEventDistributor();
                }
            }
        }
        // Always false, so this listener never reports the input as handled.
        return false;
    }

    public bool HandleTouch(Touch touch)
    {
        //Wait until you get a begin to check the position
        if (touch.phase == TouchPhase.Began)
        {
            // Only a touch that begins over a pickup is tracked. Its finger is remembered so that
            // other fingers ending are ignored.
            down = IsPickup(touch.position);
            if (down)
            {
                downID = touch.fingerId;
            }
        }
        //Do the same for down and up
        if (down)
        {
            if (touch.fingerId == downID)
            {
                // Canceled counts as a release, so an interrupted touch still collects.
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    down = false;
                    downID = -1;
                    //Check one last to see if the touch is up over the same pickup;
                    PickupSet_Runtime target = FindPickup(touch.position);
                    if (target != null)
                    {
                        //We found a valid pickup object, so tell the pickupComp to pick it up
                        pickupComp.Pickup(target);
                        NotifyEventDistributor();
                    }
                }
            }
        }
        return false;
    }

    //If there are other overlapping input handlers this is what determines who gets first crack at handling the data
    public int GetPriority()
    {
        return 2;
    }
    #endregion

    #region Custom Pickup Functions
    //Custom function that handles checking to see if the given finger coordinates (or mouse position)
    //refer to the same object as the pickup
    private bool IsPickup(Vector2 screenPosition)
    {
        PickupSet_Runtime target = FindPickup(screenPosition);
        return (target != null);
    }

    private PickupSet_Runtime FindPickup(Vector2 screenPosition)
    {
        if (Camera.main == null)
        {
            return null;
        }

        // A time scale of zero is treated as paused, and nothing can be picked up.
        if (Time.timeScale == 0f)
        {
            return null;
        }

        //Cast a ray from the camera to the position of the mouse/finger based on where we clicked on the screen.
        Ray cameraRay = Camera.main.ScreenPointToRay(screenPosition);
        // Pool order decides which pickup wins when several overlap the ray, because the first hit
        // returns.
        List<PickupSet_Runtime> lastPickupSet = SingletonBehaviour<PickupPool>.Instance.GetAllPickup();
        foreach (PickupSet_Runtime pickup in lastPickupSet)
        {
            if (pickup != null && pickup.Pickup != null)
            {
                Bounds bounds = pickup.Pickup.GetBounds();
                //Since we only drop pickups with a collider, if the bounds have zero size than it either
                //doesn't have a collider, or it's disabled
                if (bounds.size != Vector3.zero)
                {
                    //See if the ray we cast with screenPosition as input intersects this bounds
                    if (bounds.IntersectRay(cameraRay))
                    {
                        // During a smart bomb, the first weapon hit ends the search, even if a
                        // bonus comes later in the pool.
                        if (smartbombActive && pickup.Pickup is Pickup_Weapon)
                            return null;
                        else
                            return pickup;
                    }
                }
            }
        }

        return null;
    }
    
    private void NotifyEventDistributor()
    {
        if (SingletonBehaviour<EventDistributor>.Instance == null)
        {
            return;
        }

        // Sends a generic Pickup event with no object and a zero value, whatever was collected.
        SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(
			new GameplayEvent(GameplayEvent.Type.Pickup, null, 0));
    }

    /// <summary>
    /// The Transform argument is ignored.
    /// </summary>
    private void SmartBombRequested(Transform notInterestedInThis)
    {
        smartbombActive = true;
    }

    private void SmartBombEnded()
    {
        smartbombActive = false;
    }

    #endregion
}
