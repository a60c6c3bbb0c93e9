/*
 * Collects vertex, triangle, UV and normal lists that callers fill in step, then copies them into
 * a new Mesh.
 */
using UnityEngine;
using System.Collections.Generic;

public class GridMeshBuilder {
	
	public List<Vector3> verts;
	public List<int> tris;
	public List<Vector2> uv;
	public List<Vector2> uv2;
	public List<Vector3> normals;

	public GridMeshBuilder() {
		verts = new List<Vector3>();
		tris = new List<int>();
		uv = new List<Vector2>();
		uv2 = new List<Vector2>();
		normals = new List<Vector3>();
	}
	
	public Mesh BuildMesh() {
		Mesh m = new Mesh();

		// Out-of-range triangle indices are only logged. Vertices are assigned before triangles so
		// that the indices refer to existing vertices.
		for (int i = 0; i < tris.Count; i++) {
			if (tris[i] >= verts.Count) {
				Debug.Log("wat "+tris[i]+" "+verts.Count);
			}
		}

		m.vertices = verts.ToArray();
		m.triangles = tris.ToArray();

		m.normals = normals.ToArray();
		m.uv = uv.ToArray();
		m.uv2 = uv2.ToArray();
		m.Optimize();
		return m;
	}
}
