/*
 * Base for asset-defined level steps. Each step builds a LevelFlow from a completion callback, and
 * by default reports no enemies and no wave.
 */
using System;
using UnityEngine;

#region Base Parameters    
public abstract class FlowParameters : ScriptableObject
{

    public abstract LevelFlow CreateFlow(Action CompletedDelegate);

    public virtual int GetEnemyTotal() {
        return 0;
    }

    public virtual bool IsWave() {
        return false;
    }

}
#endregion
