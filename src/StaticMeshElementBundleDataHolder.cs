/*
 * Asset stored in the database bundle; CustomWeaponManager copies its element list into the
 * manager's elements.
 */
using UnityEngine;
using System.Collections.Generic;

public class StaticMeshElementBundleDataHolder : ScriptableObject
{
    public List<StaticMeshElementBundleData> elements;

    public StaticMeshElementBundleDataHolder(List<StaticMeshElementBundleData> elements)
    {
        this.elements = elements;
    }
}
