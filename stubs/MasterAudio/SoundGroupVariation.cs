// Stand-in for MasterAudio's SoundGroupVariation: one sound that "plays" (nothing is heard) until stopped.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class SoundGroupVariation
	{
		public readonly string GroupName, Bus;
		public readonly float Volume;
		public readonly Transform Transform;
		public readonly Vector3 Position;

		public SoundGroupVariation(string groupName, string bus, float volume, Transform transform, Vector3 position)
		{
			GroupName = groupName;
			Bus = bus;
			Volume = volume;
			Transform = transform;
			Position = position;
		}

		public void Stop(bool stopEndDetection = false)
		{
			global::MasterAudio.Playing.Remove(this);
		}
	}
}
