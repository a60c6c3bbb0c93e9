/*
 * Lays a string out as quads along a circle or spiral and builds a mesh with font-atlas UVs and
 * one shared alpha. It then rotates the object so the text is centered. Start must create the mesh
 * before Update runs, and Update rebuilds only when the text changes and is non-empty.
 * ExecuteInEditMode makes this run in the editor as well.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class CurvedTextRenderer : MonoBehaviour {
    public UIFont font;
    public string text;
	public Vector2 fontImageSize;
	public float characterHeight;
	
	public float angleStep= 2;
	public float offsetStepMultiplier = 3f;
	
	private Transform cachedTransform;
	private MeshFilter filter;
	private MeshRenderer renderer;
	
	private string lastText = "FFFFFFFFF";
	
	public float innerCircleRadius;
	public float minStepOffset;
	public float spiralAmount;
	public int alphaColor;

    // Use this for initialization
    void Start () {
		filter = GetComponent<MeshFilter>();
		filter.sharedMesh = new Mesh();
    }

    // Update is called once per frame
    void Update () {
        // Text equal to the last build skips the rebuild, so changing other fields alone leaves
        // the mesh as it is.
        if (text.Length == 0 || text == lastText)
            return;

        lastText = text;
		
		List<Vector3> vertices = new List<Vector3>();
		List<Vector2> uv = new List<Vector2>();
		List<int> tris = new List<int>();
		
		float charWidth = 0f; // the combined width of all the characters;
		float angle = 0f;
		float extraRadius = 0f;
		float stepOffset = 0f;
		
		for (int i = 0; i < text.Length; ++i) {
			BMGlyph glyph = font.bmFont.GetGlyph(text[i]);
			// A character the font lacks, such as a newline, gets no quad.
			if (glyph == null)
				continue;

			Rect normGlyph = NormalizedGlyph(glyph);
			
            // r, s, t and u are the bottom-left, top-left, top-right and bottom-right corners of a
            // quad centered on x = 0 with its base on y = 0, sized as atlas fractions times
            // characterHeight.
            Vector3 r = new Vector3(-normGlyph.width * characterHeight * 0.5f, 0, 0f);
            Vector3 s = new Vector3(-normGlyph.width * characterHeight * 0.5f, normGlyph.height * characterHeight * 1f, 0f);
            Vector3 t = new Vector3(normGlyph.width * characterHeight * 0.5f, normGlyph.height * characterHeight * 1f, 0f);
            Vector3 u = new Vector3(normGlyph.width * characterHeight * 0.5f, 0, 0f);
			
			Vector3 mid = r + u;
			mid *= 0.5f;
			
			r = RotatePoint(r, mid, angle, innerCircleRadius+extraRadius);
			s = RotatePoint(s, mid, angle, innerCircleRadius+extraRadius);
			t = RotatePoint(t, mid, angle, innerCircleRadius+extraRadius);
			u = RotatePoint(u, mid, angle, innerCircleRadius+extraRadius);
			
			vertices.Add(r);
			vertices.Add(s);
			vertices.Add(t);
			vertices.Add(u);
			
			charWidth += (normGlyph.width * characterHeight) + glyph.offsetX / fontImageSize.x;
			
			uv.Add(new Vector2(normGlyph.x, normGlyph.y));
			uv.Add(new Vector2(normGlyph.x, normGlyph.y + normGlyph.height));
			uv.Add(new Vector2(normGlyph.x + normGlyph.width, normGlyph.y + normGlyph.height));
			uv.Add(new Vector2(normGlyph.x + normGlyph.width, normGlyph.y));
			
			//putting the verts together; this quad's four are the last added
			int firstVertex = vertices.Count - 4;
			// The triangles (0,1,2) and (0,2,3) wind clockwise for a camera looking along +Z,
			// which Unity renders as the front face.
			tris.Add(firstVertex);//1
			tris.Add(firstVertex + 1);//2
			tris.Add(firstVertex + 2);//3
			tris.Add(firstVertex);//1
			tris.Add(firstVertex + 2);//3
			tris.Add(firstVertex + 3);//4

			// The angle advances by the glyph's width times offsetStepMultiplier, but never by
			// less than minStepOffset degrees.
			stepOffset = offsetStepMultiplier * ((normGlyph.width * characterHeight) + glyph.offsetX / fontImageSize.x);
			stepOffset = Mathf.Max(stepOffset, minStepOffset);
			// After the loop, angle is minus the sum of the steps, and the z rotation set below
			// works out to (angle + last stepOffset)/2. For example, three steps of 10 give angle
			// -30 and a rotation of -10.
			angle -= stepOffset;
			extraRadius += spiralAmount;
		}
		
		// now boop everything down so it's centered around the 12:00 position
		transform.localEulerAngles = new Vector3(0f, 0f, angle + stepOffset*0.5f - 0.5f*angle);
		
		Color32[] colors = new Color32[vertices.Count];
		
		for (int i = 0; i < colors.Length; ++i) {
			// The cast to byte keeps the low 8 bits, so 256 becomes 0.
			colors[i] = new Color32(255, 255, 255, (byte)alphaColor);
		}
		
		filter.sharedMesh.Clear();
		filter.sharedMesh.vertices = vertices.ToArray();
		filter.sharedMesh.uv = uv.ToArray();
		filter.sharedMesh.triangles = tris.ToArray();
		filter.sharedMesh.colors32 = colors;
    }

    Vector3 RotatePoint(Vector3 vec, Vector3 rotatePoint, float angle, float radius) {
		// The pivot lies on a circle of the given radius: at angle 0 it is (0, -radius) and at -90
		// it is (radius, 0). The point is then turned by -angle degrees about the shifted base
		// midpoint, so the glyph tilts with the circle.
		Vector3 newPivot = new Vector3(Mathf.Sin(angle * Mathf.Deg2Rad) * -radius, Mathf.Cos(angle * Mathf.Deg2Rad) * -radius, 0);
		vec = vec + newPivot;
		rotatePoint = rotatePoint + newPivot;
		
        var sin = Mathf.Sin(-angle * Mathf.Deg2Rad);
        var cos = Mathf.Cos(-angle * Mathf.Deg2Rad);

        vec.x -= rotatePoint.x;
        vec.y -= rotatePoint.y;

        float newX = vec.x * cos - vec.y * sin;
        float newY = vec.x * sin + vec.y * cos;

        vec.x = newX + rotatePoint.x;
        vec.y = newY + rotatePoint.y;

        return vec;
    }

    private Rect NormalizedGlyph(BMGlyph glyph) 
	{
        // V is flipped because atlas y counts down from the top. In a 256-high atlas, a glyph at y
        // 0 with height 32 spans v 0.875 to 1.
        return new Rect() 
		{
            x = glyph.x / fontImageSize.x,
            y = 1 - (glyph.y / fontImageSize.y) - (glyph.height / fontImageSize.y),
            width = glyph.width / fontImageSize.x, 
			height = glyph.height / fontImageSize.y,
        };
    }
}
