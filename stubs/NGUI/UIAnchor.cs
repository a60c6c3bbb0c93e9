// Stand-in for NGUI's UIAnchor: a marker component; anchors nothing.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
}
