/*
 * Ticks stamina regeneration each frame through the bridge's DoUpdate while the bridge exists. It
 * deactivates its own GameObject if the current mode's time remaining is negative.
 */
using UnityEngine;

public class StaminaUpdater : MonoBehaviour
{
    void OnEnable()
    {
    }

    void Update()
    {
        if (SingletonBehaviour<StaminaBridge>.Instance != null)
        {
            SingletonBehaviour<StaminaBridge>.Instance.DoUpdate();

            if (SingletonBehaviour<StaminaBridge>.Instance.TimeRemaining.TotalSeconds < 0)
            {
                this.gameObject.SetActive(false);
            }
        }
    }

    void OnDisable()
    {
    }
}
