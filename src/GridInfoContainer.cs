using UnityEngine;

/// <summary>
/// Sits on a ground collider and tells the environment under a point from its quads.
/// </summary>
public class GridInfoContainer : MonoBehaviour
{
	public FunQuad[] funQuads = new FunQuad[0];

	/// <summary>
	/// The first quad containing the point (in this object's space) wins; ground outside every
	/// quad is Regular. debug is passed true for one creep only and changes nothing.
	/// </summary>
	public CreepEnvironment GetEnvironmentAtPoint(Vector3 point, bool debug)
	{
		Vector3 local = transform.InverseTransformPoint(point);
		float cellX = (local.x + 1f) / 2f;
		float cellZ = (local.z + 1f) / 2f;
		foreach(FunQuad q in funQuads)
		{
			if(cellX >= q.left && cellX < q.left + q.width && cellZ >= q.top && cellZ < q.top + q.height)
			{
				return q.environment;
			}
		}
		return CreepEnvironment.Regular;
	}
}
