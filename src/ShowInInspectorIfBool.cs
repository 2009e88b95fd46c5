using UnityEngine;
using System;

//Shows sibling variables in inspector conditionally. If boolean field of target object has the same value as in EqualsValue,
//the variable that specifies this attribute will be shown. If you have localized variable, not only change of
//visuals should be handled in inspector, attribute makes no changes to variable behaviour.
//Example:
//
//[ShowInInspectorIfBool("Enabled", true)]
//public NativeDrawerBtn BtnMyDrawer;
//
//In this example BtnMyDrawer will be show in inspector only if object variable Enabled is true, otherwise BtnMyDrawer will be grayed out and no interaction will be available.
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class ShowInInspectorIfBool : Attribute
{
    public string BooleanField;
    public bool EqualsValue;

    public ShowInInspectorIfBool(string booleanField, bool equalsValue)
    {
        this.BooleanField = booleanField;
        this.EqualsValue = equalsValue;
    }
}
