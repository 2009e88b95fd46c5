/*
 * Shared number asset that HUD widgets read. When a provider is set, each read pulls a fresh value
 * from it and raises Changed if that value differs from the stored one.
 */
using UnityEngine;
using System;

public class HUDNumber : ScriptableObject
{
    [SerializeField]
    private float Value;

    public Action<float> Changed;
    public Func<float> FloatProvider { private get; set; }

    public Func<int> IntProvider
    {
        set
        {
            // An int provider is wrapped as a float provider; assigning null clears the provider.
            FloatProvider = value == null ? null : (Func<float>)(() => value());
        }
    }

    public int IntValue
    {
        get
        {
            update();
            // Mathf.RoundToInt rounds halves to even, so a stored 2.5 reads as 2 and 3.5 as 4.
            return Mathf.RoundToInt(Value);
        }
        set
        {
            FloatValue = value;
        }
    }

    public float FloatValue
    {
        get
        {
            update();
            return Value;
        }
        set
        {
            // A direct set raises no Changed, and an active provider overwrites it on the next
            // read.
            Value = value;
        }
    }

    public void update()
    {
        if (FloatProvider != null)
        {
            float tempValue = FloatProvider();
            // Changed fires only when the pulled value differs, so reading every frame does not
            // repeat the event.
            if (Value != tempValue)
            {
                Value = tempValue;
                if (Changed != null)
                {
                    Changed(tempValue);
                }
            }
        }
    }
}
