/*
 * Section counts per floor size, read by TowerParameters.GetFloorSectionsCount.
 */
using UnityEngine;

public class FloorParameters : ScriptableObject
{
    public int SmallFloorSectionCount = 2;
    public int MediumFloorSectionCount = 3;
    public int LargeFloorSectionCount = 5;       
}
