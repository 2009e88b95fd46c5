/*
 * Singleton kept alive across scene loads that always reports iOS 7 or later.
 */
using UnityEngine;

public class IosUtils : SingletonBehaviour<IosUtils>
{
    public bool IsAtLeastIos7
    {
        get
        {
            return true;
        }
    }

    void Awake()
    {
        SingletonBehaviour<IosUtils>.EnsureExists();
        DontDestroyOnLoad(SingletonBehaviour<IosUtils>.Instance);
    }

}
