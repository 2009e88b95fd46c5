/*
 * Draws a full-screen one-pixel texture over the GUI whose colour moves from fadeFromColor toward
 * fadeToColor over fadeTime seconds of real time. StartFade, called directly or by a click while
 * enabled, disables input and pauses level time. OnGUI advances the colour on each GUI event. Once
 * the time is up, it restores input, resumes level time and, if resetOnComplete is set, goes back
 * to the start colour.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Frontend Camera Fade")]
public class FrontendCameraFade : MonoBehaviour
{
	public bool fadeUp;
	public Color fadeToColor = new Color(0, 0, 0, 1);
	public Color fadeFromColor = new Color(0, 0, 0, 0);

	public float fadeTime; // fade time in seconds

	private float fadeStarted = -1;
	private bool isFading = false;
	private float fadeStep;
	private Texture2D fadeTexture;
	private Color currentColour;

	public bool resetOnComplete = true;

	// Use this for initialization
	void Start()
	{
		// With fadeTime 2, fadeStep is 0.5, so step runs from 0 to 1 over two seconds.
		fadeStep = 1 / fadeTime;

		fadeTexture = new Texture2D(1, 1);
		currentColour = fadeFromColor;
		Reset();
	}

	private void Reset()
	{
		currentColour = fadeFromColor;

		if (fadeTexture == null)
		{
			return;
		}

		fadeTexture.SetPixel(1, 1, currentColour);
		fadeTexture.Apply();
	}

	// Update fades on GUI call not in Update()
	private void OnGUI()
	{
		if (isFading)
		{
			float timeSpentWhileFading = Time.realtimeSinceStartup - fadeStarted;
			if (timeSpentWhileFading >= fadeTime)
			{
				isFading = false;
				
				// Restore input
				InputFacade inputFacade = SingletonBehaviour<InputFacade>.Instance;
				inputFacade.InputDisabled = false;
				
				// Resume time
				LevelManager levelManager = SingletonBehaviour<LevelManager>.Instance;
				levelManager.LevelTime.PauseTimeinLevel = false;
				
				if (resetOnComplete)
				{
					Reset();
				}
			}
			else
			{
				float step = fadeStep * timeSpentWhileFading;
				if (fadeUp)
				{
					// Fading up counts down from 1 by the scaled channel difference: alpha going
					// from 0 to 1 at step 0.25 gives 1 - 0.25 = 0.75.
					currentColour.r = 1.0f - Mathf.Abs((fadeToColor.r - fadeFromColor.r) * step);
					currentColour.g = 1.0f - Mathf.Abs((fadeToColor.g - fadeFromColor.g) * step);
					currentColour.b = 1.0f - Mathf.Abs((fadeToColor.b - fadeFromColor.b) * step);
					currentColour.a = 1.0f - Mathf.Abs((fadeToColor.a - fadeFromColor.a) * step);
					fadeTexture.SetPixel(1, 1, currentColour);
				}
				else
				{
					// Fading down uses only the scaled channel difference, not the start value:
					// alpha going from 0 to 1 at step 0.25 gives 0.25.
					currentColour.r = Mathf.Abs((fadeToColor.r - fadeFromColor.r) * step);
					currentColour.g = Mathf.Abs((fadeToColor.g - fadeFromColor.g) * step);
					currentColour.b = Mathf.Abs((fadeToColor.b - fadeFromColor.b) * step);
					currentColour.a = Mathf.Abs((fadeToColor.a - fadeFromColor.a) * step);
					fadeTexture.SetPixel(1, 1, currentColour);
				}

				fadeTexture.Apply();
			}
		}

		// The overlay is skipped when it would be fully clear: after a finished fade to clear, or
		// before any fade that starts from clear.
		if (!IsFadeTextureTransparent())
		{
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTexture);
		}
	}

	public void StartFade()
	{
		// Disable input
		InputFacade inputFacade = SingletonBehaviour<InputFacade>.Instance;
		inputFacade.InputDisabled = true;

		// Fix time
		LevelManager levelManager = SingletonBehaviour<LevelManager>.Instance;
		levelManager.LevelTime.PauseTimeinLevel = true;

		isFading = true;
		fadeStarted = Time.realtimeSinceStartup;
	}

	private void OnClick()
	{
		if (enabled)
		{
			StartFade();
		}
	}

	private bool IsFadeTextureTransparent()
	{
		// fadeStarted stays -1 until the first StartFade, which separates a finished fade from one
		// that never started.
		if (fadeToColor == Color.clear && (Time.realtimeSinceStartup - fadeTime) >= fadeStarted && fadeStarted != -1)
		{
			return true;
		}
		else
			if (fadeFromColor == Color.clear && fadeStarted == -1)
			{
				return true;
			}

		return false;
	}
}
