// Stand-in for UnityEngine.AnimationState (Unity 4 API): one clip of an Animation, with its playback time, speed and length.
using System;

namespace UnityEngine
{
	[Serializable]
	public class AnimationState
	{
		public string name;
		public float length, speed = 1f, time;
		public bool enabled, loop;
	}
}
