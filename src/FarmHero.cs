/*
 * Moves an object along a spline at a steady world-space speed, tracking progress as a 0–1
 * parameter that either wraps to the start or reverses at the ends. Update calls Tick only while
 * the timescale is above 0.3. Walking can be paused by random idle breaks with random durations,
 * and startAction freezes the object until startWalking is called.
 */
using UnityEngine;

public class FarmHero : MonoBehaviour {
	public enum HeroState { followingPath, idle, doingAction };
	private HeroState myState = HeroState.followingPath;
	public enum SplineEndAction { startOver, turnAround }
	
	public Spline splineToFollow;
	public SplineEndAction splineEndAction = SplineEndAction.startOver;
	public Animation myAnimation;
	public string walkAnim;
	public string idleAnim;
	
	public bool idlesRandomly;
	
	public float speed = 5;
	public float minIdleTime = 1;
	public float maxIdleTime = 4;
	public float minTimeBetweenIdles = 2;
	public float maxTimeBetweenIdles = 10;
	
	private float pointOnSpline = 0;
	private float timeToNextIdle = 2f;
	private float timeIdling = 2f;
	private bool goingForward = true;
	
	void Start () {
		if (idlesRandomly) {
			prepareNextIdle();
		}
	}
	
	void Update () {
		if (Time.timeScale > 0.3f) {
		    Tick();
        }
	}
	
	public void Tick() {
		if (splineToFollow == null) {
			return;
		}

		if (myState == HeroState.followingPath) {
			// Dividing by the spline length turns world speed into a parameter step. With speed 5,
			// length 50 and a 0.02 s frame, that gives 0.002 per frame.
			float inverseLength = 1 / splineToFollow.Length;
			float multiplier = Time.deltaTime * speed * inverseLength;
			if (!goingForward) {
				multiplier *= -1;
			}
			pointOnSpline += multiplier;
			if (pointOnSpline < 0 && splineEndAction == SplineEndAction.turnAround) {
				goingForward = true;
			}

			// On a frame where the parameter reaches 1 the object is not moved. startOver jumps
			// back to 0, while turnAround clamps to 1 and reverses.
			if (pointOnSpline < 1) {
				positionOnSplinePoint();
			} else {
				switch (splineEndAction) {
					case SplineEndAction.startOver:
						pointOnSpline = 0;
						break;
					case SplineEndAction.turnAround:
						pointOnSpline = 1;
						goingForward = false;
						break;
				}
			}

			if (!myAnimation.isPlaying) {
				myAnimation.Play(walkAnim);
			}
			// The countdown to the next break runs only while walking.
			if (idlesRandomly) {
				timeToNextIdle -= Time.deltaTime;
				if (timeToNextIdle <= 0) {
					startIdling();
				}
			}
		} else if (myState == HeroState.idle) {
			timeIdling -= Time.deltaTime;
			// Without idlesRandomly the idle length is never redrawn, so each break lasts the last
			// value drawn or the initial 2 seconds.
			if (timeIdling <= 0) {
				if (idlesRandomly) {
					prepareNextIdle();
				}
				startWalking();
			}
			if (!myAnimation.isPlaying) {
				// Restarts the idle clip if it has finished during a long pause.
				myAnimation.Play(idleAnim);
			}
		} else if (myState == HeroState.doingAction) {

		}
	}
	
	private void positionOnSplinePoint() {
		if (splineToFollow == null) { return; }
		transform.position = splineToFollow.GetPositionOnSpline(pointOnSpline);
		transform.rotation = splineToFollow.GetOrientationOnSpline(pointOnSpline);
		// Only yaw is kept, so the object stays upright. Adding 180 when going backward turns it
		// to face its direction of travel.
		if (goingForward) {
			transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
		} else {
			transform.eulerAngles = new Vector3(0, 180 + transform.eulerAngles.y, 0);
		}
		transform.Rotate(new Vector3(0,0,0), Space.Self);
	}
	
	public void prepareNextIdle() {
		timeToNextIdle = Random.Range(minTimeBetweenIdles, maxTimeBetweenIdles);
		timeIdling = Random.Range(minIdleTime, maxIdleTime);
	}
	
	public void startWalking() {
		myState = HeroState.followingPath;
	}
	
	public void startIdling() {
		myState = HeroState.idle;
		myAnimation.Play(idleAnim);
	}
	
	public void startAction() {
		myState = HeroState.doingAction;
	}
	
	public void setSpline(Spline s) {
		// The object is placed at once, at the current parameter on the new spline.
		splineToFollow = s; 
		positionOnSplinePoint();
	}
}
