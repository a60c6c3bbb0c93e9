// Stand-in for NGUI's BMGlyph: one character's place (pixels) in a bitmap font.
[System.Serializable]
public class BMGlyph
{
	public int index, x, y, width, height, offsetX;
}
