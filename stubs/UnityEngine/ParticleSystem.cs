// Stand-in for UnityEngine.ParticleSystem (Unity 4 API): draws nothing. It plays for duration seconds (game time), or until
// stopped when loop is set; IsAlive is false once it has ended or been stopped. Simulate fast-forwards and pauses it.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float duration = 1f;
		public bool loop, enableEmission = true;
		float start, held;
		bool running, paused;

		float elapsed => running ? Time.time - start : held;
		public bool isPlaying => running && (loop || elapsed < duration);
		public bool IsAlive() => isPlaying;

		public void Play(bool withChildren = true)
		{
			if (isPlaying) return;
			start = Time.time - (paused ? held : 0f);
			running = true;
			paused = false;
		}

		public void Stop() => running = paused = false;

		public void Simulate(float t, bool withChildren = true, bool restart = true)
		{
			held = (restart ? 0f : elapsed) + t;
			running = false;
			paused = true;
		}
	}
}
