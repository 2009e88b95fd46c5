using UnityEngine;
using System.Collections;

/// <summary>
/// Turns an upward swipe on the handle collider into a pull; input is ignored while a handle
/// animation runs.
/// </summary>
public class FrontendSlotHandle : MonoBehaviour, InputListener
{
    public Transform handle;
    public Transform bar;
    public AudioClip handlePulledSuccessClip;
    public AudioClip handlePulledFailedClip;

    public FrontendSlotMachine frontendSlotMachine;
    public Camera guiCamera;

    private AnimationState handleAnimState;

    public GameObject guiCameraObject
    {
        // Throws if guiCamera is unset; the setter ignores null so an empty assignment keeps the
        // current camera.
        get { return guiCamera.gameObject; }
        set { 
            if(value != null)
                guiCamera = value.GetComponent<Camera>(); 
        }
    }
    
    // swipe threshold for reset screen movement, if swipe is less then threshold no movement will take place
    public float SwipeThreshold = 0.1f;

    // duration of the pull hanle down animation
    public float animationDownLength = 0.5f;

    // duration of the push handle up animation
    public float animationUpLength = 0.8f;

    // the length of the animation when the bar is blocked
    public float normalizedAnimationLengthWhenBlocked = 0.2f;

    // the speed of the animation when slot machine is blocked
    public float animationSpeedWhenBlocked = 0.5f;
    
    public float delayInBlockedAnimation = 0.3f;

    private bool inputEnabled = true;
    
    // have we started normalized input on the swipe pad
    private bool startedInput = false;
    // the initial touch position
    private Vector3 startInputPosition;

    void Start()
    {
        // Takes the state of the default clip; both coroutines drive this one state by changing
        // its speed and time.
        handleAnimState = this.animation[this.animation.clip.name];
    }

    bool InputListener.HandleMouse(MouseInput mouse)
    {
        if (!inputEnabled)
        {
            return false;
        }

        // Returning true while the button is held keeps lower-priority listeners from getting the
        // drag.
        if (mouse.button[0])
        {
            HandleInput(mouse.mousePosition);
            return true;
        }

        if (mouse.buttonUp[0])
        {
            startedInput = false;
        }
        
        return false;
    }

    bool InputListener.HandleTouch(Touch touch)
    {
        // Touches are ignored while the handle animates, as with mouse input.
        if (!inputEnabled)
        {
            return false;
        }

        if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved)
        {
            HandleInput(touch.position);
            return true;
        }
        // Ended or Canceled resets the swipe so the next touch starts a new one.
        if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
        {
            startedInput = false;
        }
        return false;
    }

    int InputListener.GetPriority()
    {
        // return a lower number which is greater than replacement screen
        return 2;
    }

    void OnEnable()
    {
        // A pull cut short by closing the screen stops its coroutine, so input is opened again.
        inputEnabled = true;
        startedInput = false;
        SingletonBehaviour<NTInput>.Instance.Register(this);
    }
    
    void OnDisable()
    {
        if(SingletonBehaviour<NTInput>.Instance != null)
            SingletonBehaviour<NTInput>.Instance.Unregister(this);
    }
    
    private void HandleInput(Vector2 screenPosition)
    {
        // create a ray based on screen position and convert to world space
        Ray slotMachineHandlePickRay = guiCamera.ScreenPointToRay(screenPosition);
        // Input that misses the handle collider does not reset startedInput, so a swipe may start
        // on the handle and continue from another hit on it.
        RaycastHit hit;
        
        // raycast attempt, if not hit return
        if (!Physics.Raycast(slotMachineHandlePickRay, out hit))
            return;

        // if we hit the slot machine pull down bar, start animation
        if (hit.collider.tag != "SlotMachineHandle")
            return;

        // start input tracking
        if (!startedInput)
        {
            // The first hit only records the start point; a pull is judged on later hits against
            // it.
            startedInput = true;

            // convert to normalized 2d input
            startInputPosition = guiCamera.ScreenToViewportPoint(screenPosition);
        }
        else
        {
            // convert screen position to normalized 2d position
            Vector3 inputPosition = guiCamera.ScreenToViewportPoint(screenPosition);
            
            // discover the swipe distance
            Vector3 swipeVecor = startInputPosition - inputPosition;
            
            // ony if we reach threshhold
            if (swipeVecor.magnitude > (SwipeThreshold))
            {
                // only if we swiped up (partially because the camera is rotated)
                if (Vector3.Dot(swipeVecor, Vector3.up) > 0.0f)
                {
                    // remove input Started flag, so we wait for new input beginning
                    startedInput = false;
                    
                    // do not click if machine cannot be used    
                    if (frontendSlotMachine.CanBeUsed)
                    {
                        // click open
                        StartCoroutine(AnimateHandle());
                    }
                    else // machine is blocked/cannot be used
                    {
                        // A pull while the machine is spinning or out of attempts plays a short
                        // blocked wiggle instead of spinning.
                        StartCoroutine(AnimateHandleBlocked());
                    }
                }
            }
        }
    }

    IEnumerator AnimateHandleBlocked()
    {
        // disable input
        inputEnabled = false;

        // audio
        if (SingletonBehaviour<AudioManager>.Instance.SFX)
        {
            audio.PlayOneShot(handlePulledFailedClip);
        }

        frontendSlotMachine.OnHandleFailed();

        // decrease speed and play animation 'directly'
        handleAnimState.speed = animationSpeedWhenBlocked / animationDownLength;
        this.animation.Play();

        // wait to normalized length then set speed to 0 (freeze it)
        float timeToWait = normalizedAnimationLengthWhenBlocked * handleAnimState.length * (animationDownLength / animationSpeedWhenBlocked);
        yield return new WaitForSeconds(timeToWait);
        handleAnimState.speed = 0.0f;

        // delay a little
        yield return new WaitForSeconds(delayInBlockedAnimation);

        // increase speed and play animation 'backwards'
        handleAnimState.speed = -animationSpeedWhenBlocked / animationUpLength;
        // Restarts the backward play from the frozen point, since Play may rewind the state.
        handleAnimState.time = handleAnimState.length * normalizedAnimationLengthWhenBlocked;
        this.animation.Play();

        // wait until the handle is back up
        yield return new WaitForSeconds(timeToWait);

        inputEnabled = true;
    }

    IEnumerator AnimateHandle()
    {
        // Sent before the animation so the state machine reacts at the start of the pull.
        frontendSlotMachine.HandlePulled();

        // disable input
        inputEnabled = false;

        // audio
        if (SingletonBehaviour<AudioManager>.Instance.SFX)
        {
            audio.PlayOneShot(handlePulledSuccessClip);            
        }

        // play handle down animation itself
        handleAnimState.speed = 1.0f / animationDownLength;
        this.animation.Play();

        // With speed 1 / animationDownLength, one full clip takes length × animationDownLength
        // seconds, which this wait matches.
        yield return new WaitForSeconds(handleAnimState.length * animationDownLength);
        
        // use machine
        frontendSlotMachine.UseMachine();

        // play handle up animation
        handleAnimState.speed = -1.0f / animationUpLength;
        // Negative speed plays from the end back to the start, so time is set to the clip end
        // first.
        handleAnimState.time = handleAnimState.length;
        this.animation.Play();

        yield return new WaitForSeconds(handleAnimState.length * animationUpLength);

        inputEnabled = true;
    }
}
