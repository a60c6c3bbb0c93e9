/*
 * Keeps an on-screen marker pointing at a world target, drawn from a GUI camera. Each frame while
 * a target is set, UpdatePosition projects the target through the main camera. Inside the central
 * 0.1–0.9 viewport box the marker either follows the target or hides its icons; outside that box
 * it is clamped to the box edge and its arrow turns toward the target. Setup must run first, since
 * it parents the marker to guiCam and picks the icon for the creep type; hideWaypoint and
 * showWaypoint control whether the off-screen icons are drawn.
 */
using UnityEngine;

public class Waypoint : MonoBehaviour {

	public Camera guiCam;
	public UISprite sprite;
	public UISprite arrowSprite;
	public Transform arrowPivot;
	public GameObject circleBackground;

	public Transform target;
	public bool showWhenInView;

	private Vector3 positionInView;
	private Vector2 screenSize;
	private Vector2 halfScreenSize;
	private float screenAspect;
	private CreepType type = CreepType.Chicken;

	/// <summary>
	/// 1 means hidden in view, 2 shown off screen, 3 off screen while hidden.
	/// </summary>
	public int myState = 0;

	private bool isHidden;
	// Use this for initialization
	void Start () {
		if(target != null)
		{
			Setup(target, type);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(target != null)
		{
			UpdatePosition(guiCam.transform.position);
		}
	}

	public Vector3 GetPosition()
	{
		return target.position;
	}

	public void UpdatePosition(Vector3 anchor)
	{
		// Deactivating the object also stops its Update, so the marker stays off until something
		// re-enables it.
		if(target == null || !GameManager.instance.uiManager.mainUIGroup.activeSelf)
		{
			gameObject.SetActive(false);
			return;
		}
		positionInView = Camera.main.WorldToViewportPoint(target.position);
		
		// Points behind the camera have negative z and x and y mirrored about the viewport's
		// centre; mirroring them back keeps the arrow on the correct side.
		if(positionInView.z < 0)
		{
			positionInView = new Vector3(1f - positionInView.x, 1f - positionInView.y, -positionInView.z);
		}
		
		if(positionInView.x > .1 && positionInView.x <= .9f && positionInView.y > .1 && positionInView.y <= .9f)
		{
			if(showWhenInView)
			{
				// In view with showWhenInView set, the marker tracks the target's screen position
				// and the icons keep their current active state.
				positionInView = guiCam.ViewportToWorldPoint(new Vector3(positionInView.x, positionInView.y, transform.position.z));
				transform.position = new Vector3 (positionInView.x, positionInView.y, transform.position.z);
			}
			else
			{
				sprite.gameObject.SetActive(false);
				arrowPivot.gameObject.SetActive(false);
				circleBackground.SetActive(false);
				myState = 1;
			}
		}
		else
		{
			myState = 3;
			// showWaypoint only clears the flag; the icons come back on here, at the next
			// off-screen update.
			if(!isHidden)
			{
				sprite.gameObject.SetActive(true);
				arrowPivot.gameObject.SetActive(true);
				circleBackground.SetActive(true);
				myState = 2;
			}

			// e.g. a target at viewport (0.5, 0.95) is outside the box, so the marker is clamped
			// to (0.5, 0.9).
			float x = Mathf.Clamp(positionInView.x, .1f, .9f);
			float y = Mathf.Clamp(positionInView.y, .1f, .9f);
			
			positionInView = guiCam.ViewportToWorldPoint(new Vector3(x,y, transform.position.z));
			transform.position = new Vector3 (positionInView.x, positionInView.y,transform.position.z);
			
			// The anchor is the GUI camera position passed in by Update, so the direction runs
			// from the view centre out to the clamped marker.
			Vector2 dirAngle = new Vector2(transform.position.x, transform.position.y) - new Vector2(anchor.x, anchor.y);
			dirAngle.Normalize();

			// Vector3.Angle is unsigned, so x supplies the sign: directions to the right turn
			// clockwise, e.g. straight right gives -90.
			arrowPivot.eulerAngles = new Vector3(0, 0, dirAngle.x > 0 ? -Vector3.Angle(Vector3.up,dirAngle) : Vector3.Angle(Vector3.up,dirAngle));
			// Keeps the icon at zero world rotation whatever rotation its parents have.
			sprite.transform.eulerAngles = Vector3.zero;
		}
	}
	
	public void Setup(Transform newPosition, CreepType creepType = CreepType.Chicken)
	{
		type = creepType;


		screenAspect = guiCam.aspect;
		
		// The orthographic size is half the view height, so height is twice it and width is height
		// times aspect.
		screenSize.x = guiCam.orthographicSize * 2f * screenAspect;
		screenSize.y = guiCam.orthographicSize * 2f;
		
		target = newPosition;
		
		halfScreenSize = screenSize / 2f;
		
		
		transform.parent = guiCam.transform;
		
		transform.position = new Vector3 (0f, 0f, guiCam.transform.position.z);


		// Any other creep type keeps the sprite's current icon.
		switch(creepType)
		{
		case CreepType.Chicken:
			sprite.spriteName = "FB_UI_ICON_animal_spawn_chicken_002";
			break;
		case CreepType.Cow:
			sprite.spriteName = "FB_UI_ICON_animal_spawn_cow_002";
			break;
		case CreepType.Pig:
			sprite.spriteName = "FB_UI_ICON_animal_spawn_pig_002";
			break;
		}
	}

	/// <summary>
	/// A hidden waypoint still updates its position; only its icons stay off.
	/// </summary>
	public void hideWaypoint()
	{
		isHidden = true;
		sprite.gameObject.SetActive(false);
		arrowPivot.gameObject.SetActive(false);
		circleBackground.SetActive(false);
	}

	public void showWaypoint()
	{
		isHidden = false;
	}
}
