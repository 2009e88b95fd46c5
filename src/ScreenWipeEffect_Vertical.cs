/*
 * Adds an "intensity" vector to the wipe material whose size scales with image height.
 */
using UnityEngine;

public class ScreenWipeEffect_Vertical : ScreenWipeEffect_Base
{
    private Vector4 intensityValue = new Vector4(0f, 0f, 0f, 0f);
    
    public override void SetMaterialParameters()
    {
        base.SetMaterialParameters();

        // Example: for a 1920x1080 source the ratio is 1.778, so x and z are 1.778 * 0.15625 =
        // 0.278 and y and w are 0.15625.
        float constantHeightRatio = 20f / 128f;
        float widthToHeightRatio = (float)sourceWidth * 1.0f / (sourceHeight * 1.0f);

        intensityValue.x = widthToHeightRatio * constantHeightRatio;
        intensityValue.y = constantHeightRatio;

        intensityValue.z = widthToHeightRatio * constantHeightRatio;
        intensityValue.w = constantHeightRatio;

        screenWipeMaterial.SetVector("intensity", intensityValue);
    }
}
