/*
 * Sums vertex and triangle index counts over every MeshFilter on this object and its children,
 * once in Awake.
 */
using UnityEngine;

public class VertsHelper : MonoBehaviour {
	
	public int numVerts;
	public int numTries;

	void Awake()
	{
		numVerts = 0;
		numTries = 0;
		MeshFilter[] meshFilters = gameObject.GetComponentsInChildren<MeshFilter>();
		
		foreach(MeshFilter mFilter in  meshFilters)
		{
			numVerts += mFilter.mesh.vertexCount;
			// triangles.Length counts indices, three per triangle.
			numTries += mFilter.mesh.triangles.Length;
		}
	}
}
