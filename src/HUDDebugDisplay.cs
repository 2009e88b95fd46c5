/*
 * Picks a frame rate colour: green at 30 fps or more, yellow from 25 up to 30, red below 25, so 27
 * fps gives yellow.
 */
using UnityEngine;

public class HUDDebugDisplay : MonoBehaviour
{
    float lastTime;

    int NumFrames;
    string Text;
    Color TextColor;
    Rect TextRect;

    private Color GetFrameRateColor(float framesPerSecond)
    {
        if (framesPerSecond >= 30.0f)
        {
            return Color.green;
        }
        else if (framesPerSecond >= 25.0f)
        {
            return Color.yellow;
        }
        else
        {
            return Color.red;
        }
    }
}
