/*
 * Shows the current mode's stamina count in a UILabel. It sets the text in Start, refreshes it on
 * every StaminaChanged event, and unsubscribes on destroy if the bridge still exists.
 */
using UnityEngine;

public class StaminaLabel : MonoBehaviour
{
    UILabel Label;

    void Awake()
    {
        Label = GetComponent<UILabel>();
        // Subscribing in Awake needs the bridge instance to exist already.
        SingletonBehaviour<StaminaBridge>.Instance.StaminaChanged += OnStaminaChanged;
    }

    void Start()
    {
        Label.text = SingletonBehaviour<StaminaBridge>.Instance.CurrentStamina.ToString();
    }

    void OnDestroy()
    {
        if (SingletonBehaviour<StaminaBridge>.Instance != null)
        {
            SingletonBehaviour<StaminaBridge>.Instance.StaminaChanged -= OnStaminaChanged;
        }
    }

    void OnStaminaChanged(int newValue, Mode forGameMode)
    {
        // Updates on changes from both modes, and always shows the current mode's count.
        Label.text = SingletonBehaviour<StaminaBridge>.Instance.CurrentStamina.ToString();
    }
}
