/*
 * Top-level asset holding the district list, HUD number settings and a separate endless district.
 */
using UnityEngine;

public class GameParameters : ScriptableObject
{
    public DistrictParameters[] Districts;
    public HUDNumbersBinderParameters HUDNumbers;
    public DistrictParameters EndlessDistrict;

    public int TowerCount
    {
        get
        {
            int towerCount = 0;
            // Sums tower counts over Districts only; EndlessDistrict is not included.
            foreach (DistrictParameters district in Districts)
            {
                towerCount += district.TowerWithinDistrict.Length;
            }

            return towerCount;
        }
    }

    public TowerParameters[] AllTowers
    {
        get
        {
            // Builds a new flat array on every read, with districts in order and each district's
            // towers placed after the previous district's.
            TowerParameters[] towers = new TowerParameters[TowerCount];
            int iTower = 0;
            for (int i = 0; i < Districts.Length; i++)
            {
                for (int j = 0; j < Districts[i].TowerWithinDistrict.Length; j++)
                {
                    towers[iTower++] = Districts[i].TowerWithinDistrict[j];
                }
            }

            return towers;
        }
    }
}
