using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps inactive copies of each pooled prefab, keyed by the prefab's name, and hands them out.
/// A pool that runs dry grows by one copy. Objects added to tickingObjects are ticked each frame.
/// </summary>
public class PoolManager : MonoBehaviour
{
	[System.Serializable]
	public class PoolEntry
	{
		public PooledObject prefab;
		public int count = 1;
	}

	public static PoolManager p;

	public PoolEntry[] pools = new PoolEntry[0];

	[System.NonSerialized]
	public List<PooledObject> tickingObjects = new List<PooledObject>();

	private Dictionary<string, PoolEntry> entries = new Dictionary<string, PoolEntry>();
	private Dictionary<string, Stack<PooledObject>> free = new Dictionary<string, Stack<PooledObject>>();
	private List<PooledObject> ticking = new List<PooledObject>();

	/// <summary>
	/// True while a meat blob is still being ticked, that is still lying in the level.
	/// </summary>
	public static bool isTickingMeatblobs
	{
		get
		{
			if(p == null)
			{
				return false;
			}
			foreach(PooledObject o in p.tickingObjects)
			{
				if(o is MeatBlob && o.inPlay)
				{
					return true;
				}
			}
			return false;
		}
	}

	private void Awake()
	{
		p = this;
		foreach(PoolEntry e in pools)
		{
			entries[e.prefab.name] = e;
			Stack<PooledObject> stack = new Stack<PooledObject>();
			free[e.prefab.name] = stack;
			for(int i = 0; i < e.count; i++)
			{
				stack.Push(MakeCopy(e));
			}
		}
	}

	private PooledObject MakeCopy(PoolEntry e)
	{
		PooledObject o = Instantiate(e.prefab) as PooledObject;
		o.transform.parent = transform;
		o.gameObject.SetActive(false);
		return o;
	}

	public PooledObject SpawnPooledObject(string name)
	{
		return SpawnPooledObject(name, transform.position, Quaternion.identity);
	}

	/// <summary>
	/// The copy is placed before it is activated and stays parented under the pool.
	/// </summary>
	public PooledObject SpawnPooledObject(string name, Vector3 position, Quaternion rotation)
	{
		Stack<PooledObject> stack;
		if(!free.TryGetValue(name, out stack))
		{
			Debug.LogError("No pool named " + name);
			return null;
		}
		PooledObject o = stack.Count > 0 ? stack.Pop() : MakeCopy(entries[name]);
		o.transform.position = position;
		o.transform.rotation = rotation;
		o.myPool = stack;
		o.inPlay = true;
		o.gameObject.SetActive(true);
		return o;
	}

	/// <summary>
	/// Drops what is out of play, then ticks a copy of the list, so a Tick may spawn, add or
	/// return objects. An object set inactive while in play (a blob on the meat truck) waits.
	/// </summary>
	private void Update()
	{
		tickingObjects.RemoveAll(o => o == null || !o.inPlay);
		ticking.Clear();
		ticking.AddRange(tickingObjects);
		foreach(PooledObject o in ticking)
		{
			if(o.inPlay && o.gameObject.activeInHierarchy)
			{
				o.Tick();
			}
		}
	}

	private void OnDestroy()
	{
		if(p == this)
		{
			p = null;
		}
	}
}
