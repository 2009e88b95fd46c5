using UnityEngine;
using System;

//option to be able to set up a slider in custom inspector

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class IntSliderInInspector : Attribute
{
    public int MinValue;
    public int MaxValue;

    public IntSliderInInspector(int minValue, int maxValue)
    {
        MinValue = minValue;
        MaxValue = maxValue;
    }
}
