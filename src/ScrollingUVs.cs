using UnityEngine;

/// <summary>
/// Scrolls a material's texture offset continuously, in UV units per second.
/// </summary>
public class ScrollingUVs : MonoBehaviour {
	/// material's index for animation, if the mesh has more than 1 index.
	public int materialIndex = 0;
	/// the scrolling rate
	public Vector2 uvAnimationRate = new Vector2( 1.0f, 0.0f );
	public string textureName = "_MainTex";
	Vector2 uvOffset = Vector2.zero;
	void LateUpdate()
	{
		// The offset accumulates even while the renderer is disabled, so scrolling resumes at the
		// advanced position.
		uvOffset += ( uvAnimationRate * Time.deltaTime );
		if( GetComponent<Renderer>().enabled )
		{
			// Accessing .materials gives this renderer its own material instances.
			GetComponent<Renderer>().materials[ materialIndex ].SetTextureOffset( textureName, uvOffset );
		}
	}
}
