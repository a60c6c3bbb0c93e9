using UnityEngine;

/// <summary>
/// Spins the object each frame by the enabled axis rates, in degrees per second.
/// </summary>
public class RotateObject : MonoBehaviour {
	// These three are set on a per inspector basis
	public bool rotateInX = false;
	public bool rotateInY = false;
	public bool rotateInZ = false;
	public bool isLocal = true; 
	
	/// the X axis rotation speed.
	/// a value of 0 means no effect.
	public float rotateXRate = 1.00f;
	/// the Y axis rotation speed. 
	/// a value of 0 means no effect.
	public float rotateYRate = 1.00f;
	/// the Z axis rotation speed, 
	/// a value of 0 means no effect.
	public float rotateZRate = 1.00f;
	
	/// <summary>
	/// whether or not this object rotation is affected by time scale.
	/// </summary>
	public bool ignoreTimeScale = true;
	/// Update is called once per frame
	void Update () {
		float xRotate = 0.0f;
		float yRotate = 0.0f;
		float zRotate = 0.0f;
		if(rotateInX)
		{
			xRotate = rotateXRate;
		}
		if(rotateInY)
		{
			yRotate = rotateYRate;
		}
		if(rotateInZ)
		{
			zRotate = rotateZRate;
		}
		Vector3 rotateVector = new Vector3(xRotate, yRotate, zRotate);
		if(ignoreTimeScale)
		{
			// FunkyTimer.funkyTime is used as the per-frame step here, so the spin continues when
			// Time.timeScale is zero.
			rotateVector *= FunkyTimer.funkyTime;
		}
		else
		{
			rotateVector *= Time.deltaTime;
		}
		transform.Rotate(rotateVector);
	}
}
