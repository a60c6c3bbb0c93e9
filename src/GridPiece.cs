using UnityEngine;

/// <summary>
/// One ground tile of the grid that GridManager keeps.
/// </summary>
public class GridPiece : MonoBehaviour
{
}
