// Stand-in for Unity's Standard Assets image effects (PostEffectsBase, ScreenOverlay), written from the
// game's calls. Rendering is inert: the effects hold their settings and draw nothing. The game's
// ScreenWipeEffect_Base derives from PostEffectsBase but calls and overrides none of its members.
using UnityEngine;

public class PostEffectsBase : MonoBehaviour
{
}

public class ScreenOverlay : PostEffectsBase
{
	public enum OverlayBlendMode
	{
		Overlay
	}

	public OverlayBlendMode blendMode = OverlayBlendMode.Overlay;
	public float intensity = 1.0f;
	public Texture2D texture;
	public Shader overlayShader;
}
