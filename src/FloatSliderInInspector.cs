using UnityEngine;
using System;

//option to be able to set up a slider in custom inspector

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class FloatSliderInInspector : Attribute
{
    public float MinValue;
    public float MaxValue;

    public FloatSliderInInspector(float minValue, float maxValue)
    {
        MinValue = minValue;
        MaxValue = maxValue;
    }
}
