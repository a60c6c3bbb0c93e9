using UnityEngine;

/// <summary>
/// An object handed out by the PoolManager. inPlay is true from spawn until it is returned;
/// Tick runs each frame while it sits in PoolManager.tickingObjects.
/// </summary>
public class PooledObject : MonoBehaviour
{
	[System.NonSerialized]
	public bool inPlay;

	// The free list this object goes back to; null once it is back in it.
	[System.NonSerialized]
	internal System.Collections.Generic.Stack<PooledObject> myPool;

	public virtual void Tick()
	{
	}

	/// <summary>
	/// Safe to call more than once: only the first call after a spawn puts it back.
	/// </summary>
	public void ReturnToPool()
	{
		inPlay = false;
		if(myPool == null || PoolManager.p == null)
		{
			return;
		}
		PoolManager.p.tickingObjects.Remove(this);
		transform.parent = PoolManager.p.transform;
		gameObject.SetActive(false);
		myPool.Push(this);
		myPool = null;
	}
}
