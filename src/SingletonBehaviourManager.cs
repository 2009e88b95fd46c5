using UnityEngine;

/// Global manager that holds singleton objects.
/// The manager is found in the scene, or created from the SingletonBehaviourManager
/// prefab in a resource folder the first time it is accessed, and persists across loads.
/// Once the manager is destroyed its instance is set to null and no new one is created.
public class SingletonBehaviourManager : MonoBehaviour
{
    private const string NAME = "SingletonBehaviourManager";

    private static bool s_destroyed = false;
    private static SingletonBehaviourManager s_managerInstance;

    public static SingletonBehaviourManager Instance
    {
        get
        {
            // After Destroy() this stays null for good, so code running during quit cannot bring
            // the manager back.
            if ( s_destroyed )
                return null;

            if ( s_managerInstance == null )
            {
                s_managerInstance = FindObjectOfType( typeof( SingletonBehaviourManager ) ) as SingletonBehaviourManager;

                // Falls back to an object named NAME, which gets the component added, and then to
                // the prefab of that name in a resource folder.
                if ( s_managerInstance == null ) //  If it can't be found, create the gameobject and add the singleton component.
                {
                    var root = GameObject.Find( NAME );
                    if ( root == null )
                    {
                        GameObject prefab = Resources.Load( NAME ) as GameObject;
                        if ( prefab != null )
                        {
                            root = Instantiate( prefab ) as GameObject;
                            root.name = NAME;
                        }
                    }

                    // If neither the named object nor the prefab exists, Instance returns null and
                    // the whole search repeats on the next access.
                    if ( root != null )
                    {
                        s_managerInstance = root.GetOrCreateComponent<SingletonBehaviourManager>();
                        DontDestroyOnLoad( s_managerInstance.gameObject );
                    }
                }
            }

            return s_managerInstance;
        }
    }


    public static void Destroy()
    {
        // Only the component is destroyed here; its GameObject remains.
        if ( s_managerInstance != null )
            Destroy( s_managerInstance );

        s_managerInstance = null;
        s_destroyed = true;
    }


    private void Awake()
    {
        // A second manager, for example one placed in a newly loaded scene, removes its whole
        // GameObject so only one stays.
        if ( s_managerInstance != null && s_managerInstance != this )
        {
            Destroy( gameObject );
            return;
        }

        s_managerInstance = Instance;
        DontDestroyOnLoad( s_managerInstance.gameObject );
    }


    private void OnApplicationQuit()
    {
        Destroy();
    }
}
