/// <summary>
/// Fixed layer numbers for the scenes and the raycast masks built from them. Layer 9 is the
/// overlays' GUI layer.
/// </summary>
public static class LayerMasks
{
	public const int groundLayer = 8;
	public const int mouseOverLayer = 10;
	public const int charactersLayer = 11;

	public const int groundTypesOnly = 1 << groundLayer;
	public const int mouseOverOrGroundOrCharacters = (1 << groundLayer) | (1 << mouseOverLayer) | (1 << charactersLayer);
}
