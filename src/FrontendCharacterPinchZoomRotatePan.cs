/*
 * Drives the character viewer. Each frame it reads touch or mouse input and starts a drag only
 * when the press hits the drag target's collider outside the top and bottom bar bands. One-finger
 * drags turn into revolver spin and, in portrait, camera pan; two-finger pinches turn into
 * portrait camera zoom. On release the spin takes the mean of the last five drag samples and then
 * decays by friction. It also watches device orientation and, once a new one holds for a delay,
 * animates the camera roll and position to the new layout, hiding menus through the GUI hider
 * until both finish.
 */
using UnityEngine;

/// Specifically modified script for use in pinch/rotate/drag character in character selection.

public class FrontendCharacterPinchZoomRotatePan : MonoBehaviour {
    //object state stuff
    public GameObject ActiveStateButton; //the object will only run logic while this is active
    /// <summary>
    /// True until the first active frame resets camera and revolver to their defaults. It is set
    /// back to true whenever ActiveStateButton is inactive, so every reactivation starts from the
    /// defaults again.
    /// </summary>
    private bool firstRun = true;

    public GameObject dragTargetRequired; //required object which focus drag on.
    /// <summary>
    /// Both bar values are fractions of screen height. Presses closer than BarMask_BottomValue to
    /// the bottom edge, or closer than BarMask_TopValue to the top edge, never start a drag.
    /// </summary>
    public float BarMask_TopValue;
    public float BarMask_BottomValue;
    public bool allowRotateLandscape;

    public bool supportsPortrait;
    public bool allowRotatePortrait;

    public bool allowPanPortrait;
    public bool allowZoomPortrait;

    /// <summary>
    /// LandscapeLeft is always accepted as a switch target, while LandscapeRight is accepted only
    /// when this is set.
    /// </summary>
    public bool manualLandscapeFlip;
	//Default states for the scene
    public Vector3 defaultPositionLandscape = new Vector3(0.0f, 1.0f, -1.0f);
    public Vector3 defaultPositionPortrait = new Vector3(0f, 0.6f, -1.2f);
    public Vector3 defaultRevolverRotation = new Vector3(0f, 0f, 0f);
    /// <summary>
    /// Seconds a new device orientation must be held before the transition starts.
    /// </summary>
    public float timeDelayOnOrientationSwitch = 1.0f;
    public float orientationChangeRotateSpeed = 180f;
    /// <summary>
    /// Camera travel speed in units per second during a transition. At 60 fps, 1000 gives about
    /// 16.7 units per frame, so any shorter move snaps in one frame.
    /// </summary>
    public float orientationChangeTranslateSpeed = 1000f;
	//setup camera and object infos

    public GameObject revolver; //required object which actually rotates for input are refed here
    /// <summary>
    /// Once no touch is active, spin speed is multiplied by this once per frame: with 0.9 a speed
    /// of 1 becomes 0.9, then 0.81.
    /// </summary>
    public float rotationFriction = 0.9f;
    /// <summary>
    /// Limit on the per-frame horizontal drag, in viewport fractions, used as spin speed.
    /// DoRotation multiplies it by 100, so 1 allows 100 degrees per frame.
    /// </summary>
    public float rotationSpeedClamp = 1f;

    /// <summary>
    /// Seconds of one-finger dragging before the menus are hidden.
    /// </summary>
    public float rotationHideDelay = 0.5f;

    public float panFriction = .9f;
    public float panSpeedClamp = 1f;

    /// <summary>
    /// How far the camera may move past its home z. It is also the zoom span over which the
    /// vertical pan range widens to its full size.
    /// </summary>
    public float zoomInDistance = 0.4f;

    /// <summary>
    /// Vertical pan range above and below home y, reached at full zoom.
    /// </summary>
    public float portraitVerticalRangeUp = 0.2f;
    public float portraitVerticalRangeDown = 0.3f;

    /// <summary>
    /// Seconds per 90 degrees of roll during an orientation transition. A 180-degree turn counts
    /// two quarters and takes 0.4 s.
    /// </summary>
    private float transitionTimePerQuarter = 0.200f;
    private Vector3 XAxis;
    private Vector3 YAxis;
    private Vector3 ZAxis;

    private Vector3 previousPositionTouch0;
    private Vector3 previousPositionTouch1;
    private Vector3 currentPositionTouch0;
    private Vector3 currentPositionTouch1;


    private bool    previousTouch0Active;
    private bool    previousTouch1Active;
    private bool    currentTouch0Active; 
    private bool    currentTouch1Active; 
        
    private Vector3 previousPositionMouse0;
    private Vector3 currentPositionMouse0;
    
    private bool    previousMouse0Active;
    private bool    currentMouse0Active; 

    private float previousPinchDistance;
    private float currentPinchDistance;
    private Vector3 pinchCentre;

    private Vector3 clampedPosition;

    /// <summary>
    /// True while the running orientation is Portrait or PortraitUpsideDown. It gates pan, zoom and
    /// the rotate permission, and selects the portrait home position.
    /// </summary>
    private bool runningPortrait;

    /// <summary>
    /// The last landscape orientation reached. Transitions to or from portrait use it to choose
    /// between a +90 and a -90 degree roll.
    /// </summary>
    DeviceOrientation applicationOrientation;
    /// <summary>
    /// The orientation the current layout has settled into.
    /// </summary>
    DeviceOrientation runningOrientation;
    /// <summary>
    /// The device reading from the previous frame. A new orientation only counts when it matches
    /// this on consecutive frames.
    /// </summary>
    DeviceOrientation targetOrientation;

    /// <summary>
    /// Camera home position for the current layout. ClampCameraToValidLocation measures the zoom
    /// and pan limits from it.
    /// </summary>
    Vector3 currentDefaultPosition;
    /// <summary>
    /// Euler rotation applied to each drag delta before its x part becomes spin and its y part
    /// becomes pan.
    /// </summary>
    Vector3 currentDefaultRotation;

    public Camera charViewerCamera;
    /// <summary>
    /// Seconds the pending orientation has been held. It is reset to zero whenever the reading
    /// matches the running orientation or differs from last frame's.
    /// </summary>
    float timeWaitingToSwitch;
    /// <summary>
    /// While true, input is not read and the roll animation runs.
    /// </summary>
    bool transitioningOrientation;
    bool rotationLocked;

    /// <summary>
    /// Enabled while a pending orientation is being timed.
    /// </summary>
    public GameObject buttonBlocker;

    public GUIText debugOutputGuiText;
    float currentRotationSpeed;

    /// <summary>
    /// Drag time compared against rotationHideDelay. It is cleared on release only when the drag
    /// had moved.
    /// </summary>
    float rotationHideDuration;
    bool rotationUIHidden;

    float currentPanSpeed;

    //zoom settings
    bool isZoomable;

    /// <summary>
    /// dragAttemptStarted means the press began on the drag target. dragAttemptActive means the
    /// drag has moved, so the menus must be restored on release.
    /// </summary>
    bool dragAttemptStarted;
    bool dragAttemptActive;

	//rotation speed calculation, this is to run avg and get the speed of the rotation
    float[] rotationSpeedHistory;
	//api thing
    public GameObject previewTexture;


    /// <summary>
    /// Start clears the input state, creates a five-slot spin history and assumes LandscapeLeft as
    /// both the running and the application orientation.
    /// </summary>
    void Start ()
    {
        firstRun = true;

        XAxis = new Vector3(1f,0f,0f);
        YAxis = new Vector3(0f,1f,0f);
        ZAxis = new Vector3(0f,0f,1f);   

        previousPositionTouch0 = new Vector3(0f,0f,0f);
        previousPositionTouch1 = new Vector3(0f,0f,0f);
        currentPositionTouch0 = new Vector3(0f,0f,0f);
        currentPositionTouch1 = new Vector3(0f,0f,0f);  

        previousTouch0Active = false; 
        previousTouch1Active = false;   
        currentTouch0Active = false; 
        currentTouch1Active = false;   

        dragAttemptStarted = false;
        dragAttemptActive = false;

        currentDefaultRotation = new Vector3(0f,0f,0f);

        pinchCentre = new Vector3(0f,0f,0f);

        clampedPosition = new Vector3(0f,0f,0f);

        runningPortrait = false;

        timeWaitingToSwitch = 0f;

        // Five slots: the spin after release is the mean of the last five drag frames.
        rotationSpeedHistory = new float[5];

        transitioningOrientation = false;

        runningOrientation = DeviceOrientation.LandscapeLeft;
        applicationOrientation = runningOrientation;
    }

    //forces the camera to be within the valid location range and clamps one direction to a const value
    //had issues where the zoom affects the maximum valid location of the up down movement
    //not sure its actually setup yet, not testing on the device but from what i recall this was quite useful information to get
    Vector3 ClampCameraToValidLocation(Vector3 testPosition)
    {
        //clamp the input position to within the set range.
        float deltaWidth = testPosition.z - currentDefaultPosition.z;

        // Z is kept between home z and home z plus zoomInDistance.
        float clampedZ = Mathf.Clamp((testPosition.z), currentDefaultPosition.z, currentDefaultPosition.z + zoomInDistance);
        
        // The vertical limits widen as the camera zooms in, and Mathf.Lerp clamps its factor to
        // 0..1. For example, with home (0, 0.6, -1.2) and zoomInDistance 0.4, a test z of -1.0
        // gives a factor of 0.5, so y is held between 0.45 and 0.7.
        float upRange = Mathf.Lerp(currentDefaultPosition.y, currentDefaultPosition.y + portraitVerticalRangeUp,
                                    deltaWidth / zoomInDistance);
        float downRange = Mathf.Lerp(currentDefaultPosition.y,currentDefaultPosition.y - portraitVerticalRangeDown,
                                    deltaWidth / zoomInDistance);

        float clampedY = Mathf.Clamp( (testPosition.y), downRange, upRange);
        
        // X is always pinned to home x.
        testPosition.x = currentDefaultPosition.x;
        testPosition.y = clampedY;
        testPosition.z = clampedZ;

        return testPosition;
    }

    //evaluate the current state of the rotation or access to rotation
    void DoRotation()
    {
        // Spin is allowed separately for each layout. Each frame the revolver turns by -100 times
        // the speed around its local Y: a speed of 0.01, meaning a drag of 1% of screen width in
        // one frame, turns it by -1 degree.
        if(runningPortrait && allowRotatePortrait || !runningPortrait && allowRotateLandscape){
            revolver.transform.Rotate(YAxis, -(currentRotationSpeed * 100f));
        }
    }

    //evaluate the current state of the pan state
    void DoPan()
    {
        //portrait
        if(runningPortrait && allowPanPortrait){
            // Moves the camera along its own X axis by the pan speed, then clamps it back inside
            // the zoom-dependent range.
            charViewerCamera.transform.Translate(XAxis * currentPanSpeed);

            clampedPosition = ClampCameraToValidLocation(charViewerCamera.transform.localPosition);

            charViewerCamera.transform.localPosition = clampedPosition;
        }
    }

    //process all logic for the zoom functionality
    void DoZoom()
    {
        //portrait only
        if(isZoomable == true){
            //no proper test here, i just chose something close to the expected output
            Vector3 viewportPoint = pinchCentre;
            // Ray through the pinch point, given in viewport coordinates.
            Ray cameraRay = charViewerCamera.ViewportPointToRay(viewportPoint);

            //if both were only just set, this will return a zero result for delta, that's not desirable
            float deltaDistance = (currentPinchDistance - previousPinchDistance);

            // A zero change in pinch distance leaves the camera alone. Spreading the fingers gives
            // a positive delta and moves the camera forward along the ray by delta × deltaTime ×
            // 50 world units, then clamps it. For example, a delta of 0.02 at 60 fps moves it
            // about 0.017 units.
            if(Mathf.Abs(deltaDistance) > 0.0f){
                charViewerCamera.transform.Translate((cameraRay.direction * deltaDistance) 
                        * Time.deltaTime * 50f, Space.World);
				
                clampedPosition = ClampCameraToValidLocation(charViewerCamera.transform.localPosition);
                charViewerCamera.transform.localPosition = clampedPosition;
            }
        }
    }

	//process the inputs
    Vector3 ConvertScreenPositionToRelative (Vector2 screenPosition)
    {
        // Turns screen pixels into viewport fractions, with the near clip plane as z. For example,
        // (960, 270) on a 1920x1080 screen gives (0.5, 0.25).
        return new Vector3(
                screenPosition.x / Screen.width,
                screenPosition.y / Screen.height,
                charViewerCamera.nearClipPlane);
    }

    void HandleMouseInput ()
    {
        // Last frame's state is saved before new input is read, so UnifyInputs can find press and
        // release edges and per-frame deltas.
        previousMouse0Active = currentMouse0Active;
        previousPositionMouse0 = currentPositionMouse0;

        if(Input.GetMouseButtonDown(0)){
            currentMouse0Active = true;
        }else if(Input.GetMouseButtonUp(0)){
            currentMouse0Active = false;
        }

        // Position is updated only while the button is held, so on the release frame the previous
        // and current positions are equal.
        if(currentMouse0Active){
            currentPositionMouse0 = ConvertScreenPositionToRelative(Input.mousePosition);
        }
    }

    //process all inputs for touch input.
    void HandleTouchInput()
    {
        // Saves the previous frame's touch state, as the mouse handler does.
        previousTouch0Active = currentTouch0Active;
        previousTouch1Active = currentTouch1Active;
        previousPositionTouch0 = currentPositionTouch0;
        previousPositionTouch1 = currentPositionTouch1;

        // Three or more touches are treated like none.
        if(Input.touchCount == 1){
            currentPositionTouch0 = ConvertScreenPositionToRelative(Input.touches[0].position);
            currentTouch0Active = true;
            
            currentTouch1Active = false; 
        }else if(Input.touchCount == 2){
            //touch 0
            currentPositionTouch0 = ConvertScreenPositionToRelative(Input.touches[0].position);
                        
            //touch 1
            currentPositionTouch1 = ConvertScreenPositionToRelative(Input.touches[1].position);

            currentTouch0Active = true;
            currentTouch1Active = true;
        }else{
            currentTouch0Active = false;
            currentTouch1Active = false;
        }

        //if theres two touches and we go down to one, accepting the 2nd input for 1 sec is annoying.
        if(previousTouch1Active && currentTouch1Active == false){
            // When a pinch drops to one finger, touch 0 is marked inactive for this frame. That
            // ends the drag, and the next frame sees a fresh press that must hit the drag target
            // again.
            currentTouch0Active = false;
        }
    }

    //this unifies the inputs from mouse and touch to a single thing
    void UnifyInputs()
    {
        // With no touch active, the mouse state stands in for touch 0, so the rest of the method
        // handles both alike; touch takes priority.
        if(currentTouch0Active == false){
            previousTouch0Active = previousMouse0Active;
            currentTouch0Active = currentMouse0Active;
            previousPositionTouch0 = previousPositionMouse0;
            currentPositionTouch0 = currentPositionMouse0;
        }

        // The ray is built every frame but only used on a press edge.
        Ray cameraRay = charViewerCamera.ViewportPointToRay(currentPositionTouch0);

        if(previousTouch0Active == false &&
           currentTouch0Active == true){
             bool validClick = true;

             //if we click down, raycast to see if the object is hit, only then does it work.
             RaycastHit rHit;
             rHit = new RaycastHit();
             
             // A press starts a drag only if its ray hits dragTargetRequired's collider within 100
             // units and it lies outside the bar bands. With BarMask_BottomValue 0.1 and
             // BarMask_TopValue 0.15, only presses with viewport y between 0.1 and 0.85 count. A
             // missing target or collider rejects every press.
             if(dragTargetRequired && dragTargetRequired.collider){
                 if(dragTargetRequired.collider.Raycast(cameraRay, out rHit, 100f)){
                     //only allow 'dragTargetRequired' to make the bars do things, nothing else
                     if(currentPositionTouch0.y * Screen.height < BarMask_BottomValue * Screen.height){
                         validClick = false;
                     }
                     if(currentPositionTouch0.y * Screen.height > (Screen.height - (BarMask_TopValue * Screen.height))){
                       validClick = false;
                     }
                 }else{
                     validClick = false;
                 }
             }else{
                 validClick = false;
             }

            dragAttemptStarted = validClick;
        }

        if(dragAttemptStarted == true && 
            currentTouch0Active == false){
            // On release the drag and zoom end, and the menus are restored if the drag had moved.
            // The spin becomes the mean of the history: [0.02, 0.04, 0.04, 0.05, 0.05] gives 0.04.
            // The history is not cleared, so samples from earlier frames count until they shift
            // out.
            dragAttemptStarted = false;
            isZoomable = false;
            if(dragAttemptActive == true){
                dragAttemptActive = false;
                //show menu
                SetMenusVisible(true);
                rotationHideDuration = 0f;
                rotationUIHidden = false;
            }

            float meanRotation = 0;
            for (int i = 0; i < rotationSpeedHistory.Length; i++)
            {
                meanRotation += rotationSpeedHistory[i];
            }

            meanRotation /= rotationSpeedHistory.Length;

            currentRotationSpeed = meanRotation;
        }

        // During a drag, one touch drives spin and pan, two touches drive the pinch, and anything
        // else turns zoom off.
        if(dragAttemptStarted == true){
            //one touch detects rotation
            if(previousTouch0Active == true && 
               currentTouch0Active == true && 
               currentTouch1Active == false){
		        //*** I AM A LOGIC THING ***
                Vector3 deltaVec = currentPositionTouch0 - previousPositionTouch0;

                // Rotates the viewport delta by currentDefaultRotation before splitting it into
                // spin and pan.
                deltaVec = Quaternion.Euler(currentDefaultRotation) * deltaVec;

                rotationHideDuration = rotationHideDuration + Time.deltaTime;

                // Any movement marks the drag as active. The hide timer counts every one-touch
                // frame, whether or not the finger moved.
                if(deltaVec.magnitude > 0.0f){
                    if(dragAttemptActive == false){
                        dragAttemptActive = true;
                    }
                }

                if(dragAttemptActive == true){
                    if(rotationHideDuration > rotationHideDelay && rotationUIHidden == false){
                        SetMenusVisible(false);
                        rotationUIHidden = true;
                    }
                }

                // Spin and pan are the clamped deltas of this frame, so a finger held still stops
                // the spin at once.
                currentRotationSpeed = Mathf.Clamp(deltaVec.x, -rotationSpeedClamp, rotationSpeedClamp);
                currentPanSpeed = Mathf.Clamp(deltaVec.y, -panSpeedClamp, panSpeedClamp);
                //*** I AM A LOGIC THING ***

                for (int i = 0; i < rotationSpeedHistory.Length; i++)
                {
                    // Shifts the history one slot left, dropping the oldest sample and writing the
                    // newest at the end.
                    if(i != rotationSpeedHistory.Length - 1){
                        rotationSpeedHistory[i] = rotationSpeedHistory[i+1];
                    }else{
                        rotationSpeedHistory[i] = currentRotationSpeed;
                    }
                }


            }else if(currentTouch0Active == true && currentTouch1Active == true){
                //two touches, prime for zooming
                Vector3 deltaVec = currentPositionTouch0 - currentPositionTouch1;

                // The previous distance is saved before it is overwritten. On a pinch's first
                // frame it still holds an older value, so zoom waits until both touches also
                // existed on the previous frame.
                previousPinchDistance = currentPinchDistance;
                currentPinchDistance = deltaVec.magnitude;

                pinchCentre.x = currentPositionTouch0.x + (deltaVec.x / 2f);
                pinchCentre.y = currentPositionTouch0.y + (deltaVec.y / 2f);

                //only do zoom when the touches were the same on previous frame.
                if(previousTouch0Active == true && previousTouch1Active == true){
                    isZoomable = true;
                }else{
                    isZoomable = false;
                }
            }else{
                //one or no touches, zoom not applied directly yet
                isZoomable = false;
            }
        }
    }

    /// <summary>
    /// Order within Update: clear the debug text, apply defaults on activation, read input, then
    /// decay speeds, time any orientation change, and run the transition.
    /// </summary>
    private void Update()
    {
        if (debugOutputGuiText)
        {
            debugOutputGuiText.text = string.Empty;
        }

        // Nothing runs without a revolver.
        if (revolver != null == false)
        {
            return;
        }

        // An inactive or missing button sets firstRun, so defaults are reapplied when it becomes
        // active.
        if (ActiveStateButton == null || !ActiveStateButton.activeSelf)
        {
            firstRun = true;

            return;
        }
        if (firstRun)
        {
            // Puts the camera at the home position for the current layout, and sets the revolver
            // and the drag-delta rotation to defaultRevolverRotation.
            currentDefaultPosition = runningPortrait ? defaultPositionPortrait : defaultPositionLandscape;
            if (null != charViewerCamera)
            {
                charViewerCamera.transform.localPosition = currentDefaultPosition;
            }

            revolver.transform.rotation = Quaternion.Euler(defaultRevolverRotation);
            currentDefaultRotation = defaultRevolverRotation;

            firstRun = false;
        }

        // Input is read only outside a transition. Touch is read before the mouse because
        // UnifyInputs uses the mouse only when touch 0 is idle. Pan and zoom run only in portrait.
        if (transitioningOrientation == false)
        {
            HandleTouchInput();
            HandleMouseInput();

            UnifyInputs();
            DoRotation();

            if (runningPortrait)
            {
                DoPan();
                DoZoom();
            }
        }

        // While nothing is pressed, the deltaTime terms cancel, so each speed is multiplied by its
        // friction once per frame: a spin of 0.04 with friction 0.9 becomes 0.036, then 0.0324.
        if (currentTouch0Active == false)
        {
            //make the rotation friction more stable, all it got from the original version was velocity changes
            float Vrotationspeed = currentRotationSpeed * (rotationFriction - 1.0f) / Time.deltaTime;
            currentRotationSpeed = currentRotationSpeed + (Vrotationspeed * Time.deltaTime);
            
            float Vpanspeed = currentPanSpeed * (panFriction - 1.0f) / Time.deltaTime;
            currentPanSpeed = currentPanSpeed + (Vpanspeed * Time.deltaTime);
        }

        DeviceOrientation deviceOrientation = new DeviceOrientation();
        deviceOrientation = Input.deviceOrientation;

        bool hasOrientationChanged = false;
        // A candidate orientation must differ from the running one and match last frame's reading.
        // Only LandscapeLeft, portrait orientations when supportsPortrait is set, and
        // LandscapeRight when manualLandscapeFlip is set raise the flag. FaceUp, FaceDown and
        // Unknown never do.
        if(transitioningOrientation == false){
            if(deviceOrientation != runningOrientation && deviceOrientation == targetOrientation){
                if(deviceOrientation == DeviceOrientation.LandscapeLeft){
                    hasOrientationChanged = true;
                }
                if(deviceOrientation == DeviceOrientation.Portrait && supportsPortrait){
                    hasOrientationChanged = true;
                }
                if(deviceOrientation == DeviceOrientation.LandscapeRight && manualLandscapeFlip){
                    hasOrientationChanged = true;
                }
                if(deviceOrientation == DeviceOrientation.PortraitUpsideDown && supportsPortrait){
                    hasOrientationChanged = true;
                }
            }else{
                // Otherwise the timer restarts and this frame's reading becomes the candidate for
                // the next frame.
                timeWaitingToSwitch = 0f;
                
                targetOrientation = deviceOrientation;
            }
        }

        // While the flag holds, the blocker is on and the timer adds up. After
        // timeDelayOnOrientationSwitch seconds, the transition starts with its clock at zero and
        // the menus hidden.
        if(hasOrientationChanged){
            if(buttonBlocker){
                NGUITools.SetActive(buttonBlocker, true);
            }

            timeWaitingToSwitch = timeWaitingToSwitch + Time.deltaTime;
            if(timeWaitingToSwitch >= timeDelayOnOrientationSwitch){
                //attempt a change               
                transitioningOrientation = true;

                transitionTimeTaken = 0f;
                SetMenusVisible(false);
            }       
        }else{
            // During a transition the flag stays false, so this branch keeps the blocker off.
            if(buttonBlocker){
                NGUITools.SetActive(buttonBlocker, false);
            }
        }

        if(transitioningOrientation){
            //do a transition between current orientation and target orientation
            //attempt the orientation change being a bit less dependant on the touch dragging
            bool rotationTransitionComplete = false;
            bool translationTransitionComplete = false;

            // Seconds since the transition began, which drives the roll interpolation.
            transitionTimeTaken = transitionTimeTaken + Time.deltaTime;

            Vector3 sourceRotation = new Vector3(0f,0f,0f);
            Vector3 desiredRotation = new Vector3(0f,0f,0f);

            //some of the rotations involve a full 360 degree spin, which means there's a transition point at 
            //90 degrees and 270 degrees, this isn't really obvious to start with
            int quarterProps = 1;

            // Picks the source and target roll (z degrees) for the orientation pair. 180-degree
            // moves set quarterProps to 2. Portrait-side cases depend on applicationOrientation:
            // Portrait to LandscapeLeft rolls from -90 to 0 if the last landscape was left, and
            // from 90 to 180 otherwise. Pairs not listed leave both rolls at zero.
            switch(runningOrientation){
                case DeviceOrientation.LandscapeLeft:
                    switch(targetOrientation){
                        case DeviceOrientation.Portrait:
                            sourceRotation = new Vector3(0f,0f,0.0f);
                            desiredRotation = new Vector3(0f,0f,-90f);
                          break;
                        //unsupported, but its possible to do stuffs.
                        case DeviceOrientation.PortraitUpsideDown:
                            sourceRotation = new Vector3(0f,0f,0.0f);
                            desiredRotation = new Vector3(0f,0f,90f);
                          break;
                        case DeviceOrientation.LandscapeRight:
                            sourceRotation = new Vector3(0f,0f,0.0f);
                            desiredRotation = new Vector3(0f,0f,180f);
                            quarterProps = 2;
                          break;
                        default:
                          break;
                    }
                  break;
                case DeviceOrientation.Portrait:
                    switch(targetOrientation){
                        case DeviceOrientation.LandscapeLeft:
                            if(applicationOrientation == DeviceOrientation.LandscapeLeft){
                                sourceRotation = new Vector3(0f,0f,-90f);
                                desiredRotation = new Vector3(0f,0f,0f);
                            }else{
                                sourceRotation = new Vector3(0f,0f,90f);
                                desiredRotation = new Vector3(0f,0f,180f);
                            }
                          break;
                        case DeviceOrientation.PortraitUpsideDown:
                            if(applicationOrientation == DeviceOrientation.LandscapeLeft){
                                sourceRotation = new Vector3(0f,0f,-90f);
                                desiredRotation = new Vector3(0f,0f,90f);
                            }else{
                                sourceRotation = new Vector3(0f,0f,90f);
                                desiredRotation = new Vector3(0f,0f,-90f);
                            }
                            quarterProps = 2;
                          break;
                        case DeviceOrientation.LandscapeRight:
                            if(applicationOrientation == DeviceOrientation.LandscapeRight){
                                sourceRotation = new Vector3(0f,0f,90f);
                                desiredRotation = new Vector3(0f,0f,0f);
                            }else{
                                sourceRotation = new Vector3(0f,0f,-90f);
                                desiredRotation = new Vector3(0f,0f,-180f);
                            }
                          break;
                        default:
                          break;
                    }
                  break;
                case DeviceOrientation.LandscapeRight:
                    switch(targetOrientation){
                        case DeviceOrientation.Portrait:
                            sourceRotation = new Vector3(0f,0f,0.0f);
                            desiredRotation = new Vector3(0f,0f,90f);
                          break;
                        //this technically needs four quarters, assuming it should just run a full rotation
                        case DeviceOrientation.PortraitUpsideDown:
                            sourceRotation = new Vector3(0f,0f,0.0f);
                            desiredRotation = new Vector3(0f,0f,-90f);
                          break;
                        case DeviceOrientation.LandscapeLeft:
                            sourceRotation = new Vector3(0f,0f,0.0f);
                            desiredRotation = new Vector3(0f,0f,180f);
                            quarterProps = 2;
                          break;
                        default:
                          break;
                    }
                  break;
                case DeviceOrientation.PortraitUpsideDown:
                    switch(targetOrientation){
                        case DeviceOrientation.Portrait:
                            if(applicationOrientation == DeviceOrientation.LandscapeLeft){
                                sourceRotation = new Vector3(0f,0f,90f);
                                desiredRotation = new Vector3(0f,0f,-90f);
                            }else{
                                sourceRotation = new Vector3(0f,0f,-90f);
                                desiredRotation = new Vector3(0f,0f,90f);
                            }
                            quarterProps = 2;
                          break;
                        case DeviceOrientation.LandscapeLeft:
                            if(applicationOrientation == DeviceOrientation.LandscapeLeft){
                                sourceRotation = new Vector3(0f,0f,90f);
                                desiredRotation = new Vector3(0f,0f,0f);
                            }else{
                                sourceRotation = new Vector3(0f,0f,-90f);
                                desiredRotation = new Vector3(0f,0f,-180f);
                            }
                          break;
                        case DeviceOrientation.LandscapeRight:
                            if(applicationOrientation == DeviceOrientation.LandscapeRight){
                                sourceRotation = new Vector3(0f,0f,-90f);
                                desiredRotation = new Vector3(0f,0f,0f);
                            }else{
                                sourceRotation = new Vector3(0f,0f,90f);
                                desiredRotation = new Vector3(0f,0f,180f);
                            }
                          break;
                        default:
                          break;
                    }
                  break;
                default:
                  break;
            }

            if(charViewerCamera){
                //worried that the rotation might be counting the angles, but not the sides when the 'sides' are both
                //involved. as this is meant to go from one state to another (on orientation change)
                //all we need to check is if the most recent rotation is the rotation we are doing.

                ScreenLog("TimeTaken: " + transitionTimeTaken + "\nTransitionTime:  " + (transitionTimePerQuarter * quarterProps));

                // Linear roll interpolation: Portrait to LandscapeLeft, 0.1 s into a 0.2 s
                // transition, gives -45 degrees.
                if(transitionTimeTaken < (transitionTimePerQuarter * quarterProps)){
                    float proportion = Mathf.Clamp((transitionTimeTaken / (transitionTimePerQuarter * quarterProps)), 0f, 1f);
                    
                    Vector3 lerpRes = new Vector3(0f,0f,0f);

                    //z is roll
                    float currentAngle = Mathf.Lerp(sourceRotation.z, desiredRotation.z, proportion);

                    lerpRes.z = currentAngle;
                    
                    charViewerCamera.transform.localRotation = Quaternion.Euler(lerpRes);
                }else{
                    // On completion the camera snaps to the desired roll and adopts the target
                    // orientation and its home position. For landscape targets Screen.orientation
                    // is set to match and the roll goes back to zero, because the screen itself
                    // now carries the rotation; portrait keeps the camera's roll.
                    charViewerCamera.transform.localRotation = Quaternion.Euler(desiredRotation);
                    runningOrientation = targetOrientation;
                    runningPortrait = runningOrientation == DeviceOrientation.Portrait || runningOrientation == DeviceOrientation.PortraitUpsideDown;
                    currentDefaultPosition = runningPortrait ? defaultPositionPortrait : defaultPositionLandscape;

                    if(runningOrientation == DeviceOrientation.LandscapeRight){
                        Screen.orientation = ScreenOrientation.LandscapeRight;
                        //offset the floating error
                        charViewerCamera.transform.localRotation = Quaternion.Euler(0f,0f,0f);
                    }else if(runningOrientation == DeviceOrientation.LandscapeLeft){
                        Screen.orientation = ScreenOrientation.LandscapeLeft;
                        //offset the floating error
                        charViewerCamera.transform.localRotation = Quaternion.Euler(0f,0f,0f);
                    }
                    
                    rotationTransitionComplete = true;
                }
            }

            // Moves the camera toward home at orientationChangeTranslateSpeed per second, snapping
            // when the remaining gap is shorter than one frame's step.
            Vector3 targetpositiondelta = currentDefaultPosition - charViewerCamera.transform.localPosition;
            if(targetpositiondelta.magnitude < (orientationChangeTranslateSpeed * Time.deltaTime)){
                charViewerCamera.transform.localPosition = currentDefaultPosition;
                translationTransitionComplete = true;
            }else{
                charViewerCamera.transform.localPosition =
                    charViewerCamera.transform.localPosition + (targetpositiondelta.normalized * 
                    (orientationChangeTranslateSpeed * Time.deltaTime));
            }

            // The transition ends only when both roll and position are done.
            // applicationOrientation is updated only for landscape targets, so it keeps the
            // landscape side that portrait rolls are measured from.
            if (rotationTransitionComplete == true && 
                translationTransitionComplete == true)
            {
                transitioningOrientation = false;

                if(targetOrientation == DeviceOrientation.LandscapeLeft || targetOrientation == DeviceOrientation.LandscapeRight){
                    applicationOrientation = targetOrientation;
                }

                SetMenusVisible(true);

                if(buttonBlocker){
                    NGUITools.SetActive(buttonBlocker, false);
                }
            }
        }

        //might not actually need this thing, The Error Message is good in some ways, but the colours dont really match
        //as if theres an actual error, so i cant use it for much. Its a useful place to look in conjuction with
        //the portable device input simulator app
        switch(Input.deviceOrientation){
            case DeviceOrientation.LandscapeLeft:
                ScreenLog ("Device Orientation: LandscapeLeft");
                break;
            case DeviceOrientation.Portrait:
                ScreenLog ("Device Orientation: Portrait");
                break;
            case DeviceOrientation.LandscapeRight:
                ScreenLog ("Device Orientation: LandscapeRight");
                break;
            case DeviceOrientation.PortraitUpsideDown:
                ScreenLog ("Device Orientation: PortraitUpsideDown");
                break;
            case DeviceOrientation.Unknown:
                ScreenLog ("Device Orientation: Unknown");
                break;
            default:
                ScreenLog ("Device Orientation: None of the above");
                break;
        }
    }
    
    /// <summary>
    /// Seconds since the current transition began; zeroed when a transition starts.
    /// </summary>
    float transitionTimeTaken = 0f;

    public FrontendCharViewerHideShowGUIElements guiHider;
    /// <summary>
    /// Passes the running and application orientations to guiHider, which broadcasts OnClick to the
    /// show or hide button groups and rolls the portrait screens. Does nothing without a guiHider.
    /// </summary>
    void SetMenusVisible(bool bVisibility)
    {
        if(guiHider){
            guiHider.SetMenusVisible(bVisibility, runningOrientation, applicationOrientation);
        }
    }

    /// <summary>
    /// Appends a line. The text is cleared at the start of every Update, so it shows only this
    /// frame's messages.
    /// </summary>
    void ScreenLog(string newText)
    {
        if (debugOutputGuiText)
        {
            debugOutputGuiText.text = debugOutputGuiText.text + "\n" + newText;
        }
    }
}
