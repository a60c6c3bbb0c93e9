/*
 * Moves an object back and forth along each axis at a steady speed, inside a box around a stored
 * origin, in local or world space. It can also blend a UISprite's color between two colors. Awake
 * stores the origin, and Update steps the position and the flash on every frame.
 */
using UnityEngine;

public class BobThing : MonoBehaviour {
	public bool isLocal = true;

	public float xBobAmount;
	public float yBobAmount = 1;
	public float zBobAmount;
	
	public float xBobRate = 1f;
	public float yBobRate = 1f;
	public float zBobRate = 1f;

	private float movedThisX;
	private float movedThisY;
	private float movedThisZ;
	
	private int directionX = 1;
	private int directionY = 1;
	private int directionZ = 1;

	private float originalX;
	private float originalY;
	private float originalZ;

	public UISprite mySprite;
	public bool isFlashing;
	public Color flashColor1 = Color.white;
	public Color flashColor2;
	private float flashRate = 3f;
	
	// Methods
	#region awake update
	// when the thing appears
	void Awake() {
		// Any later call reads the stored origin in whichever space isLocal selects at that time.
		if (isLocal) {
			SetOriginalPosition(transform.localPosition);
		} else {
			SetOriginalPosition(transform.position);
		}
	}

	// every frame
	void Update() {
		move();
		
		if (isFlashing && mySprite != null) {
			// PingPong of Time.time*3 over length 1 goes from 0 to 1 and back every 2/3 of a
			// second.
			mySprite.color = Color.Lerp(flashColor1, flashColor2, Mathf.PingPong(Time.time*flashRate, 1));
		}
	}
	#endregion

	#region bobThing specific
	// do the work
	void move() {
		// This is a linear triangle wave, not a sine. With yBobAmount 1 and rate 1, starting at
		// the origin, y reaches +1 after 1 s and then takes 2 s to reach -1.
		float moveX = Time.deltaTime*xBobRate * directionX;
		float moveY = Time.deltaTime*yBobRate * directionY;
		float moveZ = Time.deltaTime*zBobRate * directionZ;
		
		float x = originalX;
		float y = originalY;
		float z = originalZ;
		// Each step starts from the current position, so if something moves the object out of
		// range it is clamped back on the next frame.
		if (isLocal) {
			x = transform.localPosition.x + moveX;
			y = transform.localPosition.y + moveY;
			z = transform.localPosition.z + moveZ;
		} else {
			x = transform.position.x + moveX;
			y = transform.position.y + moveY;
			z = transform.position.z + moveZ;
		}
		
		// An overshoot is clamped to the bound and the direction flips. An amount of 0, which x
		// and z have by default, pins that axis to its origin.
		if (x >= originalX + xBobAmount) {
			x = originalX + xBobAmount;
			directionX *= -1;
		} else if (x <= originalX - xBobAmount) {
			x = originalX - xBobAmount;
			directionX *= -1;
		}
		if (y >= originalY + yBobAmount) {
			y = originalY + yBobAmount;
			directionY *= -1;
		} else if (y <= originalY - yBobAmount) {
			y = originalY - yBobAmount;
			directionY *= -1;
		}
		if (z >= originalZ + zBobAmount) {
			z = originalZ + zBobAmount;
			directionZ *= -1;
		} else if (z <= originalZ - zBobAmount) {
			z = originalZ - zBobAmount;
			directionZ *= -1;
		}
		
		if (isLocal) {
			transform.localPosition = new Vector3 (x, y, z);
		} else {
			transform.position = new Vector3 (x, y, z);
		}
	}

	public void SetOriginalPosition(Vector3 newPos) {
		originalX = newPos.x;
		originalY = newPos.y;
		originalZ = newPos.z;
	}

	public void putAtOriginalPosition() {
		if (isLocal) {
			transform.localPosition = new Vector3 (originalX, originalY, originalZ);
		} else {
			transform.position = new Vector3 (originalX, originalY, originalZ);
		}
	}
	#endregion

	#region setters
	public void setBobRate(float rate) {
		xBobRate = rate;
		yBobRate = rate;
		zBobRate = rate;
	}
	#endregion

	#region flashing
	public void startFlashing(Color c) {
		if (!isFlashing) {
			isFlashing = true;
		}
		flashColor2 = c;
	}

	/// <summary>
	/// The color changes only when a sprite is set, and it also becomes flashColor1, the starting
	/// color of the next flash.
	/// </summary>
	public void stopFlashing(Color c) {
		if (isFlashing) {
			isFlashing = false;
			if (mySprite != null) {
				mySprite.color = c;
				flashColor1 = c;
			}
		}
	}
	#endregion
}
