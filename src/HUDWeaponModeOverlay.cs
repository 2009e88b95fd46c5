/*
 * While weapon selection mode is active, adds a ScreenOverlay to the UI camera and fades its
 * intensity over blendTime seconds of real time, destroying the overlay when the mode expires.
 */
using UnityEngine;
using System.Collections;

public class HUDWeaponModeOverlay : MonoBehaviour
{
	public Texture2D overlayTexture;
	public Shader overlayShader;
	public Camera UICamera;
	public float fromIntensity = 0.55f;
	public float toIntensity = 1.55f;
	public float blendTime = 0.1f;
	
	private ScreenOverlay overlay;
	
	void Start()
	{
		WeaponSelectionMode.Triggered += Triggered;
		WeaponSelectionMode.Expired += Expired;
	}
	
	void OnDestroy()
	{
		WeaponSelectionMode.Triggered -= Triggered;
		WeaponSelectionMode.Expired -= Expired;
	}

	private void Triggered(SmartBombData level)
	{
		overlay = UICamera.AddComponent<ScreenOverlay>();
		overlay.texture = overlayTexture;
		overlay.overlayShader = overlayShader;
		overlay.blendMode = ScreenOverlay.OverlayBlendMode.Overlay;
		StartCoroutine(UpdateIntensity(fromIntensity, toIntensity));
	}

	private void Expired()
	{
		Destroy(overlay);
	}

	private IEnumerator UpdateIntensity(float fromValue, float toValue)
	{
		float delta = 0;
		float timeStart = Time.realtimeSinceStartup;
		
		// Lerp clamps its factor, so the final pass ends on toValue; with the defaults, delta 0.05
		// gives an intensity of 1.05.
		while (delta <= blendTime)
		{
			delta = Time.realtimeSinceStartup - timeStart;
			overlay.intensity = Mathf.Lerp(fromValue, toValue, (delta / blendTime));
			yield return null;
		}
	}
}
