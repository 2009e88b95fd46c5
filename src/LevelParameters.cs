/*
 * Serializable asset holding the list of flow parameters for one level.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class LevelParameters : ScriptableObject
{
    public List<FlowParameters> Flows;
}  
