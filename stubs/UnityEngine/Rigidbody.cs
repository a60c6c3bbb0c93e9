// Stand-in for UnityEngine.Rigidbody (Unity 4 API): holds its values; Physics moves it under gravity (see Physics.Simulate); no other forces.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool useGravity = true, isKinematic, detectCollisions = true;

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { }
	}
}
