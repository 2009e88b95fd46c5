/*
 * Turns a held button into repeated floor steps on the tower seen by its camera. A press steps
 * once at once, waits initialPauseScrollDuration, and then steps every
 * persistentPauseScrollDuration until release. Each step that really changes floor plays an audio
 * clip chosen by whether the new floor is unlocked. Release asks the registered visibility
 * controller to re-enable or disable the button. SetupControl must give the camera before the
 * first press.
 */
using UnityEngine;

public class FrontendWireframeTowerScroll : MonoBehaviour
{
	private FrontendWireframeCameraController targetCamera;

	/// <summary>
	/// Added to the selected floor each step; a positive value moves to higher floor numbers.
	/// </summary>
	public int scrollAmount = 1;

	public float initialPauseScrollDuration = 0.5f;

	public float persistentPauseScrollDuration = 0.1f;

	public AudioClip scrollUnlockedClip;

	public AudioClip scrollLockedClip;

	public float audioVolume = 1f;

	public float audioPitch = 1f;

	/// <summary>
	/// Time left until the next automatic step while the button is held.
	/// </summary>
	private float scrollDurationPool;

	private bool isScrolling;

	private FrontendWireframeTowerScrollVisibility visibilityController;

	public PlayMakerFSM fsm;

	private void Update()
	{
		if (isScrolling)
		{
			// With defaults, holding for 0.8 s steps at about 0, 0.5, 0.6, 0.7 and 0.8 s.
			scrollDurationPool -= Time.deltaTime;
			if (scrollDurationPool <= 0f)
			{
				scrollDurationPool = persistentPauseScrollDuration;
				bool floorChanged = targetCamera.tower.RequestFloorChange(scrollAmount);
				if (floorChanged)
				{
					PlayScrollAudio();
				}
				if (fsm != null)
				{
					fsm.Fsm.Event("FloorChangeButtonReleased");
				}
			}
		}
	}

	public void RegisterVisibilityController(FrontendWireframeTowerScrollVisibility newVisibilityController)
	{
		visibilityController = newVisibilityController;
	}

	public void SetVisibility()
	{
		if (!(visibilityController == null))
		{
			visibilityController.SetVisibility(this);
		}
	}

	public bool GetDesiredVisibility()
	{
		// With no camera or tower the button is reported as not usable.
		if (targetCamera == null || targetCamera.tower == null)
		{
			return false;
		}
		return targetCamera.tower.CanRequestFloorChange(scrollAmount);
	}

	private void OnPress(bool isDown)
	{
		if (isDown && !isScrolling)
		{
			isScrolling = true;
			// The longer first pause keeps a quick tap to a single step.
			scrollDurationPool = initialPauseScrollDuration;
			bool floorChanged = targetCamera.tower.RequestFloorChange(scrollAmount);
			if (floorChanged)
			{
				PlayScrollAudio();
			}
			if (fsm != null)
			{
				fsm.Fsm.Event("FloorChangeButtonReleased");
			}
		}
		else if (!isDown)
		{
			// Stops repeating before refreshing, so the button's state matches the floor reached.
			isScrolling = false;
			SetVisibility();
			if (fsm != null)
			{
				fsm.Fsm.Event("FloorChangeButtonReleased");
			}
		}
	}

	private void OnClick()
	{
	}

	public void SetupControl(FrontendWireframeCameraController inTargetCamera)
	{
		targetCamera = inTargetCamera;
	}

	public void PlayScrollAudio()
	{
		// Reads the floor just selected, so the clip reflects where the step landed.
		if (targetCamera.tower.IsSelectedFloorUnlocked())
		{
			NGUITools.PlaySound(scrollUnlockedClip, audioVolume, audioPitch);
		}
		else
		{
			NGUITools.PlaySound(scrollLockedClip, audioVolume, audioPitch);
		}
	}
}
