// Stand-in for UnityEngine.Animation (Unity 4 API): plays nothing, but times its clips. The host adds clips by name and
// length with AddClip; a clip plays until its time passes its length (or 0 when speed is negative), or forever if looped.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		[SerializeField] List<AnimationState> states = new List<AnimationState>();
		string queued;

		public void AddClip(string name, float length, bool loop = false)
		{
			AnimationState s = this[name];
			if (s == null) states.Add(s = new AnimationState { name = name });
			s.length = length;
			s.loop = loop;
		}

		public AnimationState this[string name] => states.Find(s => s.name == name);

		public bool isPlaying => states.Exists(s => s.enabled);

		public bool Play() => states.Count > 0 && Play(states[0].name);

		// As in Unity, a clip already playing goes on from its time; the others stop and rewind.
		public bool Play(string animation)
		{
			AnimationState p = this[animation];
			if (p == null) return false;
			foreach (AnimationState s in states) if (s != p && s.enabled) { s.enabled = false; s.time = 0f; }
			p.enabled = true;
			queued = null;
			return true;
		}

		public void CrossFade(string animation, float fadeLength = 0.3f) => Play(animation);

		public void CrossFadeQueued(string animation, float fadeLength = 0.3f)
		{
			if (isPlaying) queued = animation; else Play(animation);
		}

		public void Stop()
		{
			foreach (AnimationState s in states) { s.enabled = false; s.time = 0f; }
			queued = null;
		}

		void Update()
		{
			foreach (AnimationState s in states)
			{
				if (!s.enabled) continue;
				s.time += s.speed * Time.deltaTime;
				if (!s.loop && (s.speed >= 0f ? s.time >= s.length : s.time <= 0f)) { s.enabled = false; s.time = 0f; }
			}
			if (queued != null && !isPlaying) Play(queued);
		}
	}
}
