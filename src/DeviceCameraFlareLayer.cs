/*
 * At start, removes this object's FlareLayer when the current quality level is in the exclusion
 * list, and otherwise adds one.
 */
using UnityEngine;

public class DeviceCameraFlareLayer : MonoBehaviour
{
    public QualityLevel[] qualitiesLevelToExcludeFlareLayer;

    void Start()
    {
        var fl = gameObject.GetComponent(typeof(FlareLayer));
        if (qualitiesLevelToExcludeFlareLayer.MatchQualityLevel())
        {
            if (fl!=null)
            {
                Destroy(fl);
            }
        }
        else
        {
            // A layer is added only when none exists, so there is never a duplicate.
            if (fl == null)
            {
                gameObject.AddComponent<FlareLayer>();
            }
        }
    }
}
