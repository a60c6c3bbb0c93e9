/*
 * Draws a circle of the given radius in the local XY plane with a LineRenderer and rebuilds the
 * points whenever setRadius is called. Show and Hide need the renderer to be assigned or built by
 * setRadius first.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CircleLineRenderer : MonoBehaviour {
	
	public LineRenderer lineRenderer;
	public float radius = 10f;
	
	public float deltaTheta = 0.1f;
	
	void Start () {
	    
	}
	
	void Update () {
	    
	}
	
	void Refresh () {
		// Setting the parent keeps the world transform, so the scale ends up one in world terms
		// and the radius is in world units whatever the parent's scale.
		Transform parentTransform = transform.parent;
		transform.parent = null;
		transform.localScale = Vector3.one;
		transform.parent = parentTransform;
		
		if (lineRenderer == null)
		{
			lineRenderer = gameObject.GetComponent<LineRenderer>();
			if (lineRenderer == null)
			{
				lineRenderer = gameObject.AddComponent<LineRenderer>();
				// An added renderer draws in world space by default; the points below are local.
				lineRenderer.useWorldSpace = false;
			}
		}
		
		// With deltaTheta 0.1 this gives ceil(62.83)+1 = 64 points, and the last sits at 6.3 rad,
		// just past 2π, which closes the loop.
		int numPoints = Mathf.CeilToInt(2 * Mathf.PI / deltaTheta) + 1;
		
		lineRenderer.SetVertexCount(numPoints);
		
		float theta = 0f;
		for (int i = 0; i < numPoints; ++i)
		{
			float x = radius * Mathf.Cos(theta);
			float y = radius * Mathf.Sin(theta);
			
			Vector3 pos = new Vector3(x, y, 0f);
			
			lineRenderer.SetPosition(i, pos);
			
			theta += deltaTheta;
		}
	}
	
	public void setRadius(float r) {
		radius = r;
		Refresh();
	}
	
	public void Show() {
		lineRenderer.enabled = true;
	}
	
	public void Hide() {
		lineRenderer.enabled = false;
	}
}
