/*
 * Three ScriptableObject definitions act as factories for pickup lifetimes. Each Create call
 * builds a new lifetime object that is given the definition itself and the owning GameObject.
 */
using UnityEngine;

public class PickupLifetimeDef_Died_Chance : ScriptableObject, IPickupLifetimeDef
{
    /// <summary>
    /// Set per asset; it is 0.2 when not changed.
    /// </summary>
    public float DefaultChance = 0.2f;
    
    #region public methods

    public IPickupLifetime Create(GameObject owner)
    {
        // Every call returns a fresh instance, so no two owners share one lifetime.
        return new PickupLifetime_Died_Chance(this, owner);
    }

    #endregion

}

public class PickupLifetimeDef_Died_DataDriven : ScriptableObject, IPickupLifetimeDef
{
    #region public methods
    public IPickupLifetime Create(GameObject owner)
    {
        return new PickupLifetime_Died_DataDriven(this, owner);
    }
    #endregion
}

public class PickupLifetimeDef_SmartBomb : ScriptableObject, IPickupLifetimeDef
{
    #region public methods
    public IPickupLifetime Create(GameObject owner)
    {
        return new PickupLifetime_SmartBomb(this, owner);
    }
    #endregion
}
