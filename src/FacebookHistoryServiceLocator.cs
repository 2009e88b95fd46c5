using UnityEngine;

/// <summary>
/// This ServiceLocator class is too keep the player informed about old and current login
/// states with regards to Facebook. 
/// 
/// *** IMPORTANT *** This container is for local use only at the minute, other back end streams
/// could be requesting the same or a similar state from different services.
/// </summary>
public class FacebookHistoryServiceLocator : MonoBehaviour
{
    /// <summary>
    /// Static, so the first component to wake sets it and later instances keep that one. It stays
    /// null until then.
    /// </summary>
    private static PlayerFacebookStateContainer stateContainer;

    // Use this for initialization
    void Awake ()
    {
        if(stateContainer == null)
            stateContainer = gameObject.GetComponent<PlayerFacebookStateContainer>();
    }
    
    public static PlayerFacebookStateContainer GetFacebookStateContainer()
    {
        return stateContainer;
    }

    /// <summary>
    /// Returns false while no state container is found. The setter does nothing.
    /// </summary>
    public bool HasEverLoggedInToFacebook
    {
        get
        {
            PlayerFacebookStateContainer resultOfFacebookState = GetFacebookStateContainer();
            if( resultOfFacebookState != null ) return resultOfFacebookState.HasLoggedIntoFacebook;

            // Deny all requests that cannot be processed at this time.
            return false;
        }
        set {}
    }

    public bool HasBeenAwardedFacebookIncentive
    {
        set 
        {
            // The award can only be recorded and never undone; setting false always throws, even
            // when there is no container.
            if(value)
            {
                PlayerFacebookStateContainer resultOfFacebookState = GetFacebookStateContainer();
                if( resultOfFacebookState != null ) resultOfFacebookState.AwardedFacebookLoginIncentive();
            }
            else
            {
                throw new System.Exception("Illegal attempt to undo record facebook incentivise record");
            }
        }
        get 
        {
            PlayerFacebookStateContainer resultOfFacebookState = GetFacebookStateContainer();
            if( resultOfFacebookState != null ) return resultOfFacebookState.HasBeenAwardedFacebookIncentive;

            // Deny all requests that cannot be processed at this time.
            return false;
        }
    }
}
