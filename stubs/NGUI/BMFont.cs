// Stand-in for NGUI's BMFont: the glyphs of a bitmap font; a glyph asked for and missing is added blank.
using System.Collections.Generic;

[System.Serializable]
public class BMFont
{
	public List<BMGlyph> glyphs = new List<BMGlyph>();

	public BMGlyph GetGlyph(int index)
	{
		foreach (BMGlyph g in glyphs)
			if (g.index == index) return g;
		BMGlyph glyph = new BMGlyph { index = index };
		glyphs.Add(glyph);
		return glyph;
	}
}
