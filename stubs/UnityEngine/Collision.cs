// Stand-in for UnityEngine.Collision (Unity 4 API): the other collider of a contact.
namespace UnityEngine
{
	public class Collision
	{
		public Collider collider;
	}
}
