/*
 * Drives a camera rig made of a pivot that is panned and rotated over the ground plane y = 0, with
 * this camera moved along its local z by the zoom value notFov. Update reads keys and the mouse
 * wheel, along with speeds left by the gesture handlers, and applies zoom. It then rebuilds the
 * pivot rotation for the current state (free, overhead, iso or easing back to free) and clears the
 * orbit speed. LateUpdate writes the zoom to the transform and shifts the pivot so the ground
 * point under the cursor stays put. Gesture events subscribed in OnEnable pan, orbit and zoom, and
 * iTween-based methods move, follow or focus the camera.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour
{
    /// <summary>
    /// Each state sets the pivot rotation in Update in its own way: free keeps user pitch within
    /// limits, overhead eases to a fixed look-down, iso eases pitch to zero with limited yaw, and
    /// the transition eases back to the last free rotation.
    /// </summary>
    public enum CameraState {
        FunkyCamOverhead = 0,
        FunkyCamIso = 1,
        FunkyCamFree = 2,
		FunkyTransitionToFree = 3
    };

    public Transform pivot;
    public Transform isoTrans;
    public Transform overTrans;
    public Transform rotatedPivot;
    public Vector3  minimumPosition;
    public Vector3  maximumPosition;
    
    private Vector2 lastMousePosition;
    public Vector2 worldUnitsPerMousePixel;
    public CameraState state = CameraState.FunkyCamFree;
    
    private bool    lastFrameHadTwoTouches;
    private Vector2 touchdownPosition0;
    private Vector2 touchdownPosition1;
    private Vector2 centerPosition;
    private float angle0;
    private float angle1;
    private float angle0Rotated;
    private float angle1Rotated;
    private bool rotatedThisTouchdown;
    private float lastDelta;
    private float touchdownDelta;
    public bool camMoving = false;
    private float magnitude;
    private bool downLastFrame;
    /// <summary>
    /// Holds the three most recent directions; an x of 10000 marks an empty slot for
    /// AddLastDirection and GetAverageLastDirection.
    /// </summary>
    private Vector2[] lastDirections = new Vector2[3];
    private Vector2 avgLastDirection = Vector2.zero;
    
    public float cameraZoomSpeed = 2.0f;
    public float cameraRotateSpeed = 15.0f;
    public float maxMagnitude = 60.0f;
    public float flingDecayRate = 40.0f;
    public float rotationTime;
    public bool allowCameraMovement = true;
    private Vector2 clampX;
    private Vector2 clampZ;
    public iTween.EaseType rotationEaseType = iTween.EaseType.easeOutQuad;

    /// <summary>
    /// Zoom velocity: ApplyZoomInput moves notFov by funkyTime * zoomSpeed * 2.25 each frame. Pinch
    /// sets it and Update decays it.
    /// </summary>
    private float zoomSpeed;
    /// <summary>
    /// Horizontal plane through the origin; every cursor-to-world lookup in this class raycasts
    /// against it.
    /// </summary>
    Plane groundPlane;
    /// <summary>
    /// Ground point under the cursor at drag start or just before a zoom step; panning and
    /// LateUpdate move the pivot by its offset from the current ground point.
    /// </summary>
    Vector3 mouseDownPos;
    Vector3 targetLocation;
    /// <summary>
    /// Set only when a follow tween completes; while it is set, Update recenters the pivot on
    /// thingFollowing each frame.
    /// </summary>
    bool followingTransform;
    Transform thingFollowing;
    public bool ignoreBounds;
    
    int lastTouchCount;
    Vector2 dragInfoMoveDir = Vector2.zero;

    /// <summary>
    /// Degrees to add this frame (x pitch, y yaw). Gesture handlers and Q/E fill it, and Update
    /// clears it after use, so each input applies once.
    /// </summary>
    Vector2 orbitSpeed = Vector2.zero;
    public float rotXSpeedModifier = 0.25f;
    public float rotYSpeedModifier = 0.25f;

	/// <summary>
	/// notFov is clamped to the range -zoomMax to zoomMin, with zoomMax scaled by 1.75 in Start.
	/// </summary>
	public float zoomMin = 9.0f;
	public float zoomMax = 25.0f;
	public float funSpeed = 0.2f;
    void Start()
    {
        // Scaled once per Start, so the default 25 becomes 43.75 and the zoom range becomes -43.75
        // to 9.
        zoomMax *= 1.75f;
        // Pan bounds for x and z come from the level manager, while y uses this component's
        // minimumPosition and maximumPosition.
        clampX = new Vector2(GameManager.instance.levelManager.cameraMinimumPosition.x,GameManager.instance.levelManager.cameraMaximumPosition.x);
        clampZ = new Vector2(GameManager.instance.levelManager.cameraMinimumPosition.z,GameManager.instance.levelManager.cameraMaximumPosition.z);
        state = CameraState.FunkyCamFree;
        groundPlane = new Plane(new Vector3(0,1,0), new Vector3(0,0,0));
    }

	/// <summary>
	/// Set when notFov changed this frame; LateUpdate consumes it to re-anchor the view on the
	/// cursor.
	/// </summary>
	bool changedZoom = false;
    /// <summary>
    /// Shared across instances: set by the pan, pinch and orbit-drag handlers and cleared on each
    /// left mouse press, so it reports camera use since the last click.
    /// </summary>
    public static bool isBeingUsed = false;
    void Update()
    {
        // Any nonzero input state freezes the whole camera, including zoom decay, rotation easing
        // and following.
        if(GameManager.instance.inputState != 0)
        {
            return;
        }
        if(Input.GetMouseButtonDown(0))
        {
            isBeingUsed = false;
        }

        if(lastTouchCount != 5)
        {
            lastTouchCount = Input.touchCount;
            if(lastTouchCount == 5)
            {
            }
        }
        else
        {
            lastTouchCount = Input.touchCount;
        }
        // Keyboard panning and the R toggle run only in the editor and in desktop players.
        if(
        Application.isEditor || Application.platform==RuntimePlatform.WindowsPlayer ||
        Application.platform==RuntimePlatform.OSXPlayer || Application.platform==RuntimePlatform.LinuxPlayer)
        {
            WasdWorld();
        }
        if((Application.isEditor || Application.platform==RuntimePlatform.WindowsPlayer ||
           Application.platform==RuntimePlatform.OSXPlayer || Application.platform==RuntimePlatform.LinuxPlayer) && Input.GetKeyDown(KeyCode.R))
        {
            ToggleOverhead();
        }
        // Zoom is applied before the decay below, so a pinch's speed acts at full strength for one
        // frame.
        ApplyZoomInput();
        
        // Damping: at 60 fps (funkyTime about 0.0167) zoomSpeed keeps about 93% per frame, and it
        // snaps to 0 once it falls below 0.05.
        zoomSpeed *= 1.0f - FunkyTimer.funkyTime * 4.0f;
        if(Mathf.Abs(zoomSpeed) < 0.05f)
        {
            zoomSpeed = 0.0f;
        }
        float xAngle = pivot.rotation.eulerAngles.x;
        float yAngle = pivot.rotation.eulerAngles.y;
        
        // eulerAngles gives 0..360; mapping values above 180 to negative makes a pitch of 350 read
        // as -10.
        if(xAngle > 180.0f)
            xAngle -= 360.0f;

        // Desktop players outside the editor keep their orbit and zoom speeds. Elsewhere these are
        // dropped unless two touches are down on a device or the right mouse button is held in the
        // editor.
        if((Application.platform==RuntimePlatform.WindowsPlayer || Application.platform==RuntimePlatform.OSXPlayer ||
         Application.platform==RuntimePlatform.LinuxPlayer) && !Application.isEditor)
        {
        }
        else if((Input.touchCount != 2 && !Application.isEditor) || (Application.isEditor && Input.GetMouseButton(1) == false))
        {
            orbitSpeed = Vector2.zero;
            zoomSpeed = 0;
        }
        
        if(Input.GetKey(KeyCode.Q) || Input.GetKey(KeyCode.E))
        {
            // Keyboard yaw at 180 degrees per second; holding Q and E together cancels to 0.
            orbitSpeed.y = ((Input.GetKey(KeyCode.Q) ? -1 : 0) + (Input.GetKey(KeyCode.E) ? 1 : 0)) * FunkyTimer.funkyTime * 180.0f;
        }

        // Overhead ignores yaw input because it eases yaw toward 0 by itself below.
        if(float.IsNaN(orbitSpeed.y) || funOverhead())
        {
            orbitSpeed.y = 0;
        }

        Quaternion yQuat = Quaternion.Euler(0,yAngle,0) * Quaternion.Euler(0,orbitSpeed.y,0);
        Quaternion xQuat = Quaternion.identity;
        // Pitch input is composed only in free mode; the other states set pitch by easing below.
        if(funFree())
        {
            xQuat = Quaternion.Euler(xAngle,0,0) * Quaternion.Euler(orbitSpeed.x,0,0);
        }
        float tempAngle = Mathf.Clamp(xAngle + orbitSpeed.x,-45,-15);

        if(tempAngle == -45 && orbitSpeed.x > 0)
        {
            tempAngle = -15;
        }
        else if(tempAngle == -15 && orbitSpeed.x < 0)
        {
            tempAngle = -45;
        }

        if(!funFree())
        {
            xQuat = Quaternion.Euler(0,0,0);
        }

        // A NaN result leaves the pivot rotation untouched this frame.
        Quaternion final = yQuat * xQuat;
        if(float.IsNaN(final.x) || float.IsNaN(final.y) || float.IsNaN(final.z) || float.IsNaN(final.w))
        {
            
        }
        else
        {
            Vector3 eulerAngles = final.eulerAngles;
            // Overhead eases pitch to 30 degrees at 80 degrees per second, and yaw to whichever of
            // 0 or 360 is nearer at 250 degrees per second. For example, a yaw of 300 rises toward
            // 360 and a yaw of 60 falls toward 0.
            if(funOverhead())
            {
                eulerAngles.x = pivot.eulerAngles.x;
                if(eulerAngles.x < 0)
                {
                    eulerAngles.x += 360;
                }
                eulerAngles.x = Mathf.MoveTowardsAngle(eulerAngles.x , 30 , FunkyTimer.funkyTime * 80);
                if(eulerAngles.y < 0)
                {
                    eulerAngles.y += 360;
                }
                if(eulerAngles.y < 180)
                {
                    eulerAngles.y = Mathf.MoveTowards(eulerAngles.y , 0 , FunkyTimer.funkyTime * 250);
                }
                else
                {
                    eulerAngles.y = Mathf.MoveTowards(eulerAngles.y , 360 , FunkyTimer.funkyTime * 250);
                }
            }
            else if(funIso())
            {
                // Iso eases pitch to 0 and holds yaw within 85 degrees either side of 0, that is
                // 0..85 or 275..360.
                eulerAngles.x = pivot.eulerAngles.x;
                eulerAngles.x = Mathf.MoveTowardsAngle(eulerAngles.x , 0 , FunkyTimer.funkyTime * 80);
                if(eulerAngles.y < 0)
                {
                    eulerAngles.y += 360;
                }
                if(eulerAngles.y < 180)
                {
                    eulerAngles.y = Mathf.Clamp(eulerAngles.y , 0 , 85);
                }
                else
                {
                    eulerAngles.y = Mathf.Clamp(eulerAngles.y , 275 , 360);
                }
            }
			else if(state == CameraState.FunkyTransitionToFree)
			{
				eulerAngles.x = pivot.eulerAngles.x;
				if(eulerAngles.x < 0)
				{
					eulerAngles.x += 360;
				}
				// Returning to free eases both angles back toward the last free-view rotation
				// recorded in freeViewEulerAngles, and is free again once both have reached it.
				eulerAngles.x = Mathf.MoveTowardsAngle(eulerAngles.x , freeViewEulerAngles.x , FunkyTimer.funkyTime * 80);
				eulerAngles.y = Mathf.MoveTowardsAngle(eulerAngles.y , freeViewEulerAngles.y , FunkyTimer.funkyTime * 80);
				if(eulerAngles.x == freeViewEulerAngles.x && eulerAngles.y == freeViewEulerAngles.y)
				{
					state = CameraState.FunkyCamFree;
				}
			}
            else
            {
                if(eulerAngles.y < 0)
                {
                    eulerAngles.y += 360;
                }
                if(eulerAngles.y < 0)
                {
                    eulerAngles.y += 360;
                }
                if(eulerAngles.x < 0)
                {
                    eulerAngles.x += 360;
                }
                // Free pitch stays within 0..50 or 345..360, so from -15 up to 50 degrees; for
                // example 60 becomes 50 and 300 becomes 345.
                if(eulerAngles.x < 180)
                {
                    eulerAngles.x = Mathf.Clamp(eulerAngles.x , 0 , 50);
                }
                else
                {
                    eulerAngles.x = Mathf.Clamp(eulerAngles.x , 345 , 360);
                }
				// Recorded every free frame as the target the transition state eases back to.
				freeViewEulerAngles = eulerAngles;
            }
            pivot.eulerAngles = eulerAngles;
        }
        // Cleared every frame, even when the rotation was skipped, so gesture and key input never
        // accumulates.
        orbitSpeed = Vector2.zero;
        // A destroyed follow target ends following; otherwise the pivot snaps onto it after the
        // rotation step.
        if(followingTransform)
        {
            if(thingFollowing == null)
            {
                followingTransform = false;
                return;
            }
            centerOnLocation(thingFollowing.position);
        }
    }

    /// <summary>
    /// Free or transitioning goes to overhead; overhead or iso goes into the transition, which
    /// becomes free once the angles match.
    /// </summary>
    public void ToggleOverhead()
    {
		if(state == CameraState.FunkyCamFree || state == CameraState.FunkyTransitionToFree)
        {
            state = CameraState.FunkyCamOverhead;
        }
        else
        {
			state = CameraState.FunkyTransitionToFree;
        }
    }

    public bool funOverhead()
    {
        return state == CameraState.FunkyCamOverhead;
    }

    public bool funIso()
    {
        return state == CameraState.FunkyCamIso;
    }

    public bool funFree()
    {
        return state == CameraState.FunkyCamFree;
    }

	float deltaVelocity = 0.0f;

	/// <summary>
	/// Zoom value written to the camera's local z, kept between -zoomMax and zoomMin. It is not
	/// serialized, so it starts at 0 each run.
	/// </summary>
	[System.NonSerialized]
	public float notFov;
	/// <summary>
	/// Stored start pose for the TransToOver blends; the parent's position and rotation interpolate
	/// from these values.
	/// </summary>
	float notFovOnTransitionStart;
	Vector3 posOnTransitionStart;
	Quaternion rotOnTransitionStart;
    void LateUpdate()
    {
        // The zoom is applied here, after Update and any tweens have set notFov for this frame.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, notFov);
        // Zoom about the cursor: mouseDownPos was sampled before the camera moved, so shifting the
        // pivot by its offset from the new ground point keeps that point under the cursor when
        // this camera is Camera.main.
        if(changedZoom)
        {
            float distance = 0;
            Ray rayToMouse = Camera.main.ScreenPointToRay(Input.mousePosition);
            groundPlane.Raycast(rayToMouse,out distance);
            Vector3 mousePosition = rayToMouse.GetPoint(distance);
            pivot.position += mouseDownPos - mousePosition;
            changedZoom = false; 
        }

    }

    /// <summary>
    /// Keeps the pivot's current height and moves only x and z.
    /// </summary>
    public void centerOnLocation(Vector3 location)
    {
        pivot.position = new Vector3(location.x,pivot.position.y,location.z);
    }

    /// <summary>
    /// Pivot and zoom tween together with easeOutExpo over moveTime on unscaled time, so
    /// Time.timeScale does not slow them; the height stays as it is.
    /// </summary>
    public void moveCenterOnLocation(Vector3 location, float zoomLevel , float moveTime)
    {
        location = new Vector3(location.x,pivot.position.y,location.z);
        iTween.MoveTo(pivot.gameObject,iTween.Hash(
            "position",location,
            "time",moveTime,
            "easetype",iTween.EaseType.easeOutExpo,
            "oncomplete", "movedToLocation",
            "oncompletetarget",this.gameObject,
            "ignoretimescale",true
           ));
        iTween.ValueTo(gameObject,iTween.Hash("from",notFov,"to",zoomLevel,"easetype",iTween.EaseType.easeOutExpo,"time",moveTime,"onupdate","UpdateZoom","ignoretimescale",true));
    }

    public void moveCenterOnTransformToFollow(Transform target, float zoomLevel, float moveTime)
    {
        Vector3 location = target.position;
        // Following only starts when the move tween completes (movedToTransToFollow), so the
        // camera does not snap mid-flight; a target followed before is let go now.
        followingTransform = false;
        thingFollowing = target;
        location = new Vector3(location.x,pivot.position.y,location.z);
        iTween.MoveTo(pivot.gameObject,iTween.Hash(
            "position",location,
            "time",moveTime,
            "easetype",iTween.EaseType.easeOutExpo,
            "oncomplete", "movedToTransToFollow",
            "oncompletetarget",this.gameObject,
            "ignoretimescale",true
            ));
        iTween.ValueTo(gameObject,iTween.Hash("from",notFov,"to",zoomLevel,"easetype",iTween.EaseType.easeOutExpo,"time",moveTime,"onupdate","UpdateZoom","ignoretimescale",true));
    }
    
    /// <summary>
    /// Instant placement, including height, with no tween and no state change.
    /// </summary>
    public void setCameraLocationAndRotation(Vector3 location, Vector3 eulerAngles)
    {
        location = new Vector3(location.x,location.y,location.z);
        pivot.position = location;
        pivot.eulerAngles = eulerAngles;
    }

	Vector3 freeViewEulerAngles = new Vector3();
    /// <summary>
    /// Unlike moveCenterOnLocation, this uses the target height too. The rotation is not tweened
    /// but handed to the transition state, which Update eases at 80 degrees per second until it
    /// matches, then returns to free.
    /// </summary>
    public void moveToCameraLocationAndRotation(Vector3 location, Vector3 eulerAngles, float zoomLevel , float moveTime)
    {
        location = new Vector3(location.x,location.y,location.z);
        iTween.MoveTo(pivot.gameObject,iTween.Hash(
            "position",location,
            "time",moveTime,
            "easetype",iTween.EaseType.easeOutExpo,
            "oncomplete", "movedToLocation",
            "oncompletetarget",this.gameObject,
            "ignoretimescale",true
            ));
        iTween.ValueTo(gameObject,iTween.Hash("from",notFov,"to",zoomLevel,"easetype",iTween.EaseType.easeOutExpo,"time",moveTime,"onupdate","UpdateZoom","ignoretimescale",true));
		state = CameraState.FunkyTransitionToFree;
		freeViewEulerAngles = eulerAngles;
    }

    public void movedToLocation()
    {
    }

    public void movedToTransToFollow()
    {
        followingTransform = true;
    }

    /// <summary>
    /// Dropping the target as well means a pending follow tween only sets the flag on completion,
    /// and Update then clears it because the target is null.
    /// </summary>
    public void stopFollowing()
    {
        followingTransform = false;
        thingFollowing = null;
    }

    /// <summary>
    /// Applies at once without waiting for LateUpdate, and without flagging changedZoom, so no
    /// cursor re-anchoring happens.
    /// </summary>
    public void setZoom(float zoomLevel)
    {
        notFov = zoomLevel;
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, notFov);
    }

    /// <summary>
    /// Tween step for the move methods; unlike UpdateFocus, it does not re-anchor on the cursor.
    /// </summary>
    public void UpdateZoom(float val)
    {
        notFov = val;
    }


    /// <summary>
    /// Handlers attach to static Gesture events, so each subscription here must be undone in
    /// OnDisable, or a disabled camera would still react.
    /// </summary>
    private void OnEnable()
    {
        Gesture.onDraggingStartE += OnDraggingStart;
        Gesture.onDraggingE += OnDragging;
        Gesture.onMFDraggingE += OnMFDragging;
        Gesture.onPinchE += OnPinch;
		Gesture.onRotateE += OnRotation;
    }
    
    private void OnDisable()
    {
        Gesture.onDraggingStartE -= OnDraggingStart;
        Gesture.onDraggingE -= OnDragging;
        Gesture.onMFDraggingE -= OnMFDragging;
        Gesture.onPinchE -= OnPinch;
		Gesture.onRotateE -= OnRotation;
    }

	/// <summary>
	/// Normalizing keeps diagonals at the same speed as straight moves; movement is 35 units per
	/// second along the pivot's local axes.
	/// </summary>
	void WasdWorld()
	{
		Vector2 moveDir = new Vector2(Input.GetAxisRaw("Horizontal"),Input.GetAxisRaw("Vertical"));
		moveDir = moveDir.normalized;

		// With Ctrl held, the vertical axis zooms in ApplyZoomInput, so it is dropped here.
		if(Input.GetKey(KeyCode.RightControl) || Input.GetKey(KeyCode.LeftControl))
		{
			moveDir.Set(moveDir.x,0);
		}

		// When the parent's local yaw is above 10, the axes are swapped: vertical drives local x
		// and horizontal drives local z.
		if(transform.parent.localEulerAngles.y > 10)
		{
			pivot.Translate(moveDir.y * FunkyTimer.funkyTime * 35,0,moveDir.x * FunkyTimer.funkyTime * 35,Space.Self);
		}
		else
		{
			pivot.Translate(moveDir.x * FunkyTimer.funkyTime * 35,0,moveDir.y * FunkyTimer.funkyTime * 35,Space.Self);
		}

		// Clamping works on local position: x and z to the level bounds from Start, y to
		// minimumPosition.y..maximumPosition.y.
		if(!ignoreBounds)
		{
			pivot.localPosition = new Vector3(Mathf.Clamp(pivot.localPosition.x,clampX.x,clampX.y),Mathf.Clamp(pivot.localPosition.y,minimumPosition.y,maximumPosition.y),Mathf.Clamp(pivot.localPosition.z,clampZ.x,clampZ.y));
		}
	}

    /// <summary>
    /// Records the grabbed ground point that OnDragging keeps under the cursor; without tutorial
    /// permission nothing is recorded.
    /// </summary>
    private void OnDraggingStart(DragInfo dragInfo)
    {
        if(LevelTutorials.canPanCamera())
        {
            float distance = 0;
            Ray rayToMouse = Camera.main.ScreenPointToRay(Input.mousePosition);
            groundPlane.Raycast(rayToMouse,out distance);
            mouseDownPos = rayToMouse.GetPoint(distance);
        }
    }

    private void OnDraggingEnd(DragInfo dragInfo)
    {
    }

    private void OnMFDraggingStart(DragInfo dragInfo)
    {
    }

    private void OnMFDraggingEnd(DragInfo dragInfo)
    {
    }

    private void OnDragging(DragInfo dragInfo)
    {
        // A mouse drag with index 1 orbits instead of panning.
        if(dragInfo.isMouse && dragInfo.index == 1)
        {
            OnMFDragging(dragInfo);
            return;
        }
        if(LevelTutorials.canPanCamera())
        {
            if(!allowCameraMovement || UICamera.hoveredObject)
                return;
            float distance = 0;
            Ray rayToMouse = Camera.main.ScreenPointToRay(Input.mousePosition);
            groundPlane.Raycast(rayToMouse,out distance);
            Vector3 mousePosition = rayToMouse.GetPoint(distance);
            // Moving the pivot by the down point minus the current point puts the grabbed point
            // back under the cursor; mouseDownPos stays fixed for the whole drag.
            Vector3 delta = mouseDownPos - mousePosition;
            pivot.position += delta;
            float x = delta.x;
            float z = delta.z;
            // The dominant axis of the pan picks the tutorial direction. For example, a delta of
            // (3, 0, -1) counts as right, and ties go to the z branch.
            if(Mathf.Abs(x) > Mathf.Abs(z))
            {
                if(x > 0)
                {
                    LevelTutorials.moveTutorialRight(LevelTutorials.TutorialType.panCamera);
                }
                else
                {
                    LevelTutorials.moveTutorialLeft(LevelTutorials.TutorialType.panCamera);
                }
            }
            else
            {
                if(z > 0)
                {
                    LevelTutorials.moveTutorialUp(LevelTutorials.TutorialType.panCamera);
                }
                else
                {
                    LevelTutorials.moveTutorialDown(LevelTutorials.TutorialType.panCamera);
                }
            }
            isBeingUsed = true;
            
			if(!ignoreBounds)
			{
				pivot.localPosition = new Vector3(Mathf.Clamp(pivot.localPosition.x,clampX.x,clampX.y),Mathf.Clamp(pivot.localPosition.y,minimumPosition.y,maximumPosition.y),Mathf.Clamp(pivot.localPosition.z,clampZ.x,clampZ.y));
			}
        }
    }

	/// <summary>
	/// Drag scale from screen density and zoom: 1.75, halved at 300 dpi and above, times 0.5 + t *
	/// 3.875, where t is 0 at zoomMin and 1 at -zoomMax. With zoomMin 9, zoomMax 43.75 and notFov
	/// -17.375, t is 0.5 and the result is 1.75 * 2.4375, about 4.27.
	/// </summary>
	float DragMultiplier()
	{
		float multVal = 1.75f;
		if(Screen.dpi >= 300.0f)
			multVal *= 0.5f;

		float val = Mathf.InverseLerp(zoomMin,-zoomMax,notFov);
		multVal *= 0.5f + val * (7.75f - 3.875f);
		return multVal;
	}

    /// <summary>
    /// Pinch only sets zoomSpeed, and ApplyZoomInput applies it on the next Update. With the
    /// magnitude clamped to ±30 and cameraZoomSpeed 2, a pinch of 10 gives zoomSpeed 20, and at
    /// funkyTime 0.02 notFov drops by 0.02 * 20 * 2.25 = 0.9.
    /// </summary>
    private void OnPinch(PinchInfo pinchInfo)
    {
        if(!allowCameraMovement)
            return;

        if(LevelTutorials.canZoomCamera())
        {
            
            pinchInfo.magnitude = Mathf.Clamp(pinchInfo.magnitude,-30,30);
            zoomSpeed = pinchInfo.magnitude * cameraZoomSpeed;
            if(pinchInfo.magnitude > 0)
            {
                LevelTutorials.moveTutorialUp(LevelTutorials.TutorialType.zoomCamera);
            }
            else if(pinchInfo.magnitude < 0)
            {
                LevelTutorials.moveTutorialDown(LevelTutorials.TutorialType.zoomCamera);
            }
            isBeingUsed = true;
        }
    }

    /// <summary>
    /// Samples the ground point under the cursor; markZoomChanged calls it before LateUpdate moves
    /// the camera, so the pre-zoom point becomes the anchor.
    /// </summary>
    public void setupMousedownPos()
    {
        float distance = 0;
        Ray rayToMouse = Camera.main.ScreenPointToRay(Input.mousePosition);
        groundPlane.Raycast(rayToMouse,out distance);
        mouseDownPos = rayToMouse.GetPoint(distance);
    }
    void markZoomChanged()
    {
        setupMousedownPos();
        changedZoom = true;
    }

	/// <summary>
	/// Ignored while Q or E is held, so keyboard yaw wins. Twisting sets yaw only outside free
	/// mode, and Update discards it in overhead; a yaw above 0.25 cuts zoomSpeed to 30% so a
	/// rotating pinch zooms less.
	/// </summary>
	private void OnRotation(RotateInfo rotateInfo)
	{
        if(Input.GetKey(KeyCode.Q) || Input.GetKey(KeyCode.E))
        {
            return;
        }
		
        if(!funFree())
        {
            orbitSpeed.y = rotateInfo.magnitude * rotYSpeedModifier;

            if(Mathf.Abs(orbitSpeed.y) > .25f)
            {
                zoomSpeed *= .3f;
            }
        }
	}

    /// <summary>
    /// Orbit dragging needs tutorial permission and switches to free mode first, cancelling
    /// overhead, iso or a transition.
    /// </summary>
    private void OnMFDragging(DragInfo dragInfo)
    {
        if(LevelTutorials.canRotateCamera())
        {
        if(!funFree())
        {
            state = CameraState.FunkyCamFree;
        }
        if(Mathf.Abs(dragInfo.delta.x) > Mathf.Abs(dragInfo.delta.y))
        {
            if(dragInfo.delta.x > 0)
            {
                LevelTutorials.moveTutorialRight(LevelTutorials.TutorialType.rotateCamera);
            }
            else
            {
                LevelTutorials.moveTutorialLeft(LevelTutorials.TutorialType.rotateCamera);
            }
        }
        else
        {
            if(dragInfo.delta.y > 0)
            {
                LevelTutorials.moveTutorialUp(LevelTutorials.TutorialType.rotateCamera);
            }
            else
            {
                LevelTutorials.moveTutorialDown(LevelTutorials.TutorialType.rotateCamera);
            }
        }
            // The net result is orbit.x = delta.y * rotXSpeedModifier and orbit.y = -delta.x *
            // rotYSpeedModifier.
            orbitSpeed.x = -dragInfo.delta.y * rotXSpeedModifier;
            orbitSpeed.y = dragInfo.delta.x * rotYSpeedModifier;
            orbitSpeed.x *= -1;
            orbitSpeed.y *= -1;
            // Zoom speed is cleared so an orbiting drag does not also zoom.
            zoomSpeed = 0;
            isBeingUsed = true;
        }
    }

    /// <summary>
    /// Turns a screen delta by the parent's yaw: the length is kept, and the angle, measured from
    /// screen right and offset by the parent's eulerAngles.y, rebuilds the vector. A zero delta
    /// returns zero.
    /// </summary>
    private Vector2 RotatedMouseDelta(Vector2 rawMouseDelta)
    {
        float rawMag = rawMouseDelta.magnitude;
        rawMouseDelta.Normalize();

        float angle = Vector2.Angle(rawMouseDelta,Vector2.right);
        if(rawMouseDelta.y < 0)
            angle += 180;
        
        angle += transform.parent.eulerAngles.y;

        Vector2 newDir = new Vector2(Mathf.Cos(Mathf.Deg2Rad * angle),Mathf.Sin(Mathf.Deg2Rad * angle)) * rawMag;
        return newDir;
    }

    /// <summary>
    /// Fills the first empty slot. Once all three hold values it shifts left and drops the oldest,
    /// so the array keeps the last three in order.
    /// </summary>
    private void AddLastDirection(Vector2 last)
    {
        if(lastDirections[0].x == 10000)
        {
            lastDirections[0] = last;
        }
        else if(lastDirections[1].x == 10000)
        {
            lastDirections[1] = last;
        }
        else if(lastDirections[2].x == 10000)
        {
            lastDirections[2] = last;
        }
        else
        {
            lastDirections[0] = lastDirections[1];
            lastDirections[1] = lastDirections[2];
            lastDirections[2] = last;
        }
    }

    /// <summary>
    /// Keeps the current zoom while recentring.
    /// </summary>
    public void IsoFocus(Vector3 position)
    {
        IsoFocus(position,notFov);
    }

    /// <summary>
    /// The pivot moves at its current height over 0.3 s while the zoom tweens over 0.2 s through
    /// UpdateFocus; EndFocus clears camMoving when the move completes.
    /// </summary>
    public void IsoFocus(Vector3 position,float zoomLevel)
    {
        position.y = pivot.position.y;
        iTween.MoveTo(pivot.gameObject,iTween.Hash(
            "position",position,
            "time",0.3f,
            "easetype",iTween.EaseType.easeOutQuad,
            "oncomplete", "EndFocus",
            "oncompletetarget",this.gameObject,
			"ignoretimescale",true
            ));
        iTween.ValueTo(gameObject,iTween.Hash("from",notFov,"to",zoomLevel,"easetype",iTween.EaseType.easeOutQuad,"time",.2f,"onupdate","UpdateFocus" , "ignoretimescale",true));
    }

    /// <summary>
    /// Meant to be called repeatedly; each call steers the pivot toward the target at the current
    /// height through iTween.MoveUpdate.
    /// </summary>
    public void IsoFocusConstant(Vector3 position, float time)
    {
        position.y = pivot.position.y;
        iTween.MoveUpdate(pivot.gameObject,position,time,true);
    }

    public void UpdateFocus(float val)
    {
        // Flagging the change, with the ground point under the cursor recorded before the arm
        // moves, lets LateUpdate re-anchor the view, as with manual zoom.
        if(notFov != val)
        {
            markZoomChanged();
        }
        notFov = val;
    }

    public void EndFocus()
    {
        camMoving = false;
    }

    /// <summary>
    /// Averages only the slots not marked with 10000.
    /// </summary>
    private Vector2 GetAverageLastDirection()
    {
        Vector2 ret = Vector2.zero;
        int count = 0;
        for(int i = 0;i < 3; i++)
        {
            if(lastDirections[i].x != 10000)
            {
                ret += lastDirections[i];
                count += 1;
            }
        }
        return ret/count;
    }

    /// <summary>
    /// The pivot lerps from its current rotation on each call, so it approaches rotatedPivot faster
    /// than val alone suggests. The parent blends from the stored start pose toward isoTrans.
    /// </summary>
    private void TransToOver(float val)
    {
        pivot.rotation = Quaternion.Lerp(pivot.rotation, rotatedPivot.rotation, val);
        transform.parent.localPosition = Vector3.Lerp(posOnTransitionStart, isoTrans.localPosition, val);
        transform.parent.localRotation = Quaternion.Lerp(rotOnTransitionStart, isoTrans.localRotation, val);
    }

    private void TransToOverNoMoving(float val)
    {
        pivot.rotation = Quaternion.Lerp(pivot.rotation, rotatedPivot.rotation, val);
        transform.parent.localPosition = Vector3.Lerp(posOnTransitionStart, isoTrans.localPosition, val);
        transform.parent.localRotation = Quaternion.Lerp(rotOnTransitionStart, isoTrans.localRotation, val);
    }

    /// <summary>
    /// Clears leftover motion once the transition ends.
    /// </summary>
    private void FinishedTransToOver()
    {
        magnitude = 0;
        orbitSpeed = Vector2.zero;
    }

    /// <summary>
    /// Zoom sources add up within one frame: pinch velocity, then Ctrl+vertical at 8 per unit of
    /// axis, or otherwise the scroll wheel at 20 per unit, before the clamp. For example, a wheel
    /// value of 0.1 adds 2.
    /// </summary>
    private void ApplyZoomInput()
    {
        float oldZoom = notFov;
        notFov -= FunkyTimer.funkyTime * zoomSpeed * 2.25f;
        
        float wv = Input.GetAxis("Vertical");
        if ((Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)) && wv != 0)
        {
            notFov += wv * 8.0f;
        }
        else if (LevelTutorials.canZoomCamera())
        {
            float mw = Input.GetAxis("Mouse ScrollWheel");
            if (mw != 0)
            {
                if (mw > 0)
                {
                    LevelTutorials.moveTutorialUp(LevelTutorials.TutorialType.zoomCamera);
                }
                else if (mw < 0)
                {
                    LevelTutorials.moveTutorialDown(LevelTutorials.TutorialType.zoomCamera);
                }
                notFov += Input.GetAxis("Mouse ScrollWheel") * 20.0f;
            }	
        }

        // Any net change, including one that comes from the clamp, flags a re-anchor; an unchanged
        // value clears the flag so LateUpdate skips it.
        notFov = Mathf.Clamp(notFov , -zoomMax , zoomMin);
        if(oldZoom == notFov)
        {
            changedZoom = false;
        }
        else
        {
            markZoomChanged();
        }
        
    }

    /// <summary>
    /// Re-enables panning and resets the stored mouse position.
    /// </summary>
    public void allowCameraMove()
    {
        allowCameraMovement = true;
        lastMousePosition = Input.mousePosition;
    }

    public bool isCameraMoving()
    {
        return camMoving;
    }

    /// <summary>
    /// Drives a value from 0 to 1 over 0.9 s on unscaled time, reporting each step to
    /// TweenFlybyUpdate and the end to TweenFlybyDone on this object by name.
    /// </summary>
    public void TweenFlybyCam()
    {
        iTween.ValueTo(gameObject,iTween.Hash("from",0,"to",1,"time",.9f,"onupdatetarget",gameObject,"onupdate","TweenFlybyUpdate", "oncompletetarget",gameObject,"oncomplete","TweenFlybyDone","ignoretimescale",true));
    }

    /// <summary>
    /// Editor aid: draws a red rectangle at y = 0 from the inspector min and max x and z, whereas
    /// panning clamps x and z to the level manager's bounds.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;

        Gizmos.DrawLine(new Vector3(minimumPosition.x,0,minimumPosition.z),new Vector3(minimumPosition.x,0,maximumPosition.z));
        Gizmos.DrawLine(new Vector3(minimumPosition.x,0,minimumPosition.z),new Vector3(maximumPosition.x,0,minimumPosition.z));
        Gizmos.DrawLine(new Vector3(minimumPosition.x,0,maximumPosition.z),new Vector3(maximumPosition.x,0,maximumPosition.z));
        Gizmos.DrawLine(new Vector3(maximumPosition.x,0,minimumPosition.z),new Vector3(maximumPosition.x,0,maximumPosition.z));

        
    }

	/// <summary>
	/// Lifts the pan clamp in WasdWorld and OnDragging until stopIgnoringBounds is called.
	/// </summary>
	public void makeIgnoreBounds()
    {
        ignoreBounds = true;
    }

	public void stopIgnoringBounds()
	{
		ignoreBounds = false;
	}

}
