/*
 * A camera image effect that blits each frame through screenWipeMaterial and passes it the
 * transition value and a second camera's render texture. When no material is assigned it copies
 * the image unchanged. Subclasses can extend SetMaterialParameters and read the source and
 * destination sizes, which are recorded just before that call.
 */
using UnityEngine;

[System.Serializable]
public	class ScreenWipeEffect_Base : PostEffectsBase
{
    public float transition = 0f;

    public Material		screenWipeMaterial;
    public RenderTexture targetCameraRT;
	protected int sourceWidth, sourceHeight;
	protected int destWidth, destHeight;


	private void OnDisable () {  }

	private bool CheckResources_WarningFix () {
		return  screenWipeMaterial? true : false;
		
	}

    public virtual void SetMaterialParameters()
    {
        screenWipeMaterial.SetFloat("transitionValue", transition);
        screenWipeMaterial.SetTexture("_TargetCameraTex", targetCameraRT);          
    }

	private void OnRenderImage (RenderTexture source, RenderTexture destination) {
		if (CheckResources_WarningFix() == false) {
			Graphics.Blit (source, destination);
			return;
		}

		// The sizes are stored before SetMaterialParameters so that overrides see the current
		// frame's dimensions. A null texture counts as 0.
		sourceWidth = source ? source.width : 0;
		sourceHeight = source ? source.height : 0;
		destWidth = destination ? destination.width : 0;
		destHeight = destination ? destination.height : 0;

        SetMaterialParameters();

		Graphics.Blit (source, destination, screenWipeMaterial);
	}
}
