// Stand-in for MegaFiers' MegaBulge modifier: holds its offset; deforms nothing.
using UnityEngine;

public class MegaBulge : MonoBehaviour
{
	public Vector3 Offset;
}
