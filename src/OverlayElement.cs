using UnityEngine;

/// <summary>
/// A UI element held over a point in the world: worldParent's position when it is set, else
/// worldPosition. OverlayManager spawns it from the pool and ticks it each LateUpdate.
/// </summary>
public class OverlayElement : MonoBehaviour
{
	public enum OverlayMovement
	{
		StayOnWorld,
		BloomOnWorld
	}

	public OverlayMovement movementType;
	public bool isActive;
	public float zDepth;
	public Transform worldParent;
	public Vector3 worldPosition;
	public float spawnTime;

	// BloomOnWorld: grows from nothing over bloomTime, rises riseHeight world units and ends
	// after lifeTime, all in real time since spawnTime.
	public float bloomTime = 0.25f;
	public float riseHeight = 1.5f;
	public float lifeTime = 1.5f;

	public void Tick()
	{
		if(!gameObject.activeInHierarchy)
		{
			return;
		}
		Vector3 point = worldParent != null ? worldParent.position : worldPosition;
		if(movementType == OverlayMovement.BloomOnWorld)
		{
			float age = Time.realtimeSinceStartup - spawnTime;
			if(age >= lifeTime)
			{
				// OverlayManager hands an inactive element back to the pool.
				isActive = false;
				return;
			}
			transform.localScale = Vector3.one * Mathf.Clamp01(age / bloomTime);
			point.y += riseHeight * age / lifeTime;
		}
		InitializePosition(point);
	}

	/// <summary>
	/// Puts the element on the UI where the game camera sees point, at local depth zDepth.
	/// </summary>
	public void InitializePosition(Vector3 point)
	{
		Camera ui = UICamera.mainCamera;
		if(GameManager.instance == null || GameManager.instance.gameCamera == null || ui == null)
		{
			return;
		}
		Vector3 screen = GameManager.instance.gameCamera.WorldToScreenPoint(point);
		screen.z = 0f;
		transform.position = ui.ScreenToWorldPoint(screen);
		Vector3 local = transform.localPosition;
		local.z = zDepth;
		transform.localPosition = local;
	}
}
