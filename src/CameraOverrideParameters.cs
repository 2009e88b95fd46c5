/*
 * Holds, for serialization, a condition object edited inline and the camera pan parameters paired
 * with it.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraOverrideParameters
{
#region Fields (2)

    [EditInlineNew(typeof(ConditionInterface<GameObject>))]
    public UnityEngine.Object Condition;
    public CameraPanToEnemyEffectParameters PanOverrideParameters;

#endregion Fields
}
