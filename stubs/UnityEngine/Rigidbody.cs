// Stand-in for UnityEngine.Rigidbody (Unity 4 API): holds its values; no forces, no gravity.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool useGravity = true, isKinematic, detectCollisions = true;

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { }
	}
}
