using UnityEngine;

/// <summary>
/// A copy of a meat or murderbux icon that flies across the HUD from a power-up button to the
/// counter it pays into. GameUIManager ticks it each frame.
/// </summary>
public class FakeMeatMoney : OverlayElement
{
	public float flightTime = 0.5f;

	private Vector3 from;
	private Vector3 to;

	/// <summary>
	/// Starts the flight at FunkyTimer.time startTime; until then the copy stays hidden.
	/// </summary>
	public void Activate(Vector3 fromPos, float startTime, Vector3 toPos)
	{
		from = fromPos;
		to = toPos;
		spawnTime = startTime;
		isActive = true;
	}

	new public void Tick()
	{
		if(!isActive)
		{
			return;
		}
		float t = (FunkyTimer.time - spawnTime) / flightTime;
		if(t < 0f)
		{
			return;
		}
		if(t >= 1f)
		{
			isActive = false;
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);
		transform.position = Vector3.Lerp(from, to, t);
	}
}
