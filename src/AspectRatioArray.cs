/*
 * Returns the Value of the first template whose AspectRatio matches the current screen
 * resolution's width-to-height ratio, or the given default when none matches.
 */
using UnityEngine;

[System.Serializable]
public class AspectRatioArray<T> {

	protected T GetValue(AspectRatioTemplate<T>[] Array, T defaultValue)
    {
        Vector2 vResolution = NTExtensions.GetCurrentResolution();
        float fCurrentAspect = vResolution.x / vResolution.y;
        foreach(AspectRatioTemplate<T> item in Array)
        {
            float fItemAspect = item.AspectRatio.x / item.AspectRatio.y;

            // The comparison is approximate, so a 16 by 9 template matches a 1920x1080 screen;
            // later matches are never reached.
            if (Mathf.Approximately(fItemAspect, fCurrentAspect))
            {
                return item.Value;
            }
        }

        return defaultValue;
    }

}
