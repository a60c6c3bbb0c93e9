// Stand-in for UnityEngine.NavMeshAgent (Unity 4 API): no navmesh; each frame it moves its transform in a straight line
// toward the destination at speed, keeping its own height (as on a flat navmesh), facing along the move. Stop halts it;
// Resume or a new SetDestination sets it going again.
namespace UnityEngine
{
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		Vector3 target;
		bool hasPath, stopped;

		public Vector3 velocity { get; private set; }

		public Vector3 destination { get => hasPath ? target : transform.position; set => SetDestination(value); }

		public bool SetDestination(Vector3 target)
		{
			this.target = target;
			hasPath = true;
			stopped = false;
			return true;
		}

		public void Stop() { stopped = true; velocity = Vector3.zero; }
		public void Resume() => stopped = false;

		void Update()
		{
			Vector3 p = transform.position, d = new Vector3(target.x, p.y, target.z) - p;
			if (!hasPath || stopped || d == Vector3.zero) { velocity = Vector3.zero; return; }
			velocity = d.normalized * speed;
			transform.position = Vector3.MoveTowards(p, p + d, speed * Time.deltaTime);
			if (d != Vector3.zero) transform.rotation = Quaternion.LookRotation(d);
		}
	}
}
