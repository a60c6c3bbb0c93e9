// Stand-in for UnityEngine.ParticleEmitter (Unity 4 legacy particles): holds its emit flag and draws nothing.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}
}
