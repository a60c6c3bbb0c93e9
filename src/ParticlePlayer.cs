/*
 * Keeps a pool of PooledParticle copies for each listed effect, looked up by its prefab name.
 * Awake fills the name table and makes the first copies. Both playParticleEffect overloads ask
 * GetFree for an idle copy, which makes a new one when every copy is in play. The copy is then
 * activated at a transform or at a point. A null or unknown name yields null and plays nothing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays pooled particle effects by name (the prefab's name). Each effect keeps count copies
/// under this object, set up at Awake; a busy pool grows by one copy.
/// </summary>
public class ParticlePlayer : MonoBehaviour
{
	[System.Serializable]
	public class ParticleEntry
	{
		public PooledParticle prefab;
		public int count = 1;
		public string sfxID = string.Empty;
		public float chanceToPlaySound = 1f;
		public Vector3 offset;
		public bool followParent;
		[System.NonSerialized]
		public List<PooledParticle> copies = new List<PooledParticle>();
	}

	public ParticleEntry[] particles = new ParticleEntry[0];

	private Dictionary<string, ParticleEntry> byName = new Dictionary<string, ParticleEntry>();

	private void Awake()
	{
		foreach(ParticleEntry e in particles)
		{
			// A later entry with the same prefab name replaces the earlier one in the table, so
			// the earlier entry's copies are never handed out.
			byName[e.prefab.name] = e;
			for(int i = 0; i < e.count; i++)
			{
				MakeCopy(e);
			}
		}
	}

	private PooledParticle MakeCopy(ParticleEntry e)
	{
		PooledParticle p = Instantiate(e.prefab, transform.position, Quaternion.identity) as PooledParticle;
		p.transform.parent = transform;
		p.Setup(e.prefab.name, e.sfxID, e.chanceToPlaySound, e.offset, e.followParent, transform);
		e.copies.Add(p);
		return p;
	}

	public bool hasParticle(string pName)
	{
		return byName.ContainsKey(pName);
	}

	/// <summary>
	/// Null when no effect has that name.
	/// </summary>
	private PooledParticle GetFree(string pName)
	{
		ParticleEntry e;
		if(pName == null || !byName.TryGetValue(pName, out e))
		{
			return null;
		}
		foreach(PooledParticle p in e.copies)
		{
			if(p != null && !p.InPlay)
			{
				return p;
			}
		}
		// When every copy is busy or destroyed, the new copy joins the list, so the pool keeps its
		// larger size.
		return MakeCopy(e);
	}

	public GameObject playParticleEffect(string pName, Transform location, float preWarmAmount = 0f)
	{
		PooledParticle p = GetFree(pName);
		if(p == null)
		{
			return null;
		}
		p.Activate(location, preWarmAmount);
		return p.gameObject;
	}

	public GameObject playParticleEffect(string pName, Vector3 location, float preWarmAmount = 0f)
	{
		PooledParticle p = GetFree(pName);
		if(p == null)
		{
			return null;
		}
		p.Activate(location, preWarmAmount);
		return p.gameObject;
	}
}
