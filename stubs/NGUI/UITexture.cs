// Stand-in for NGUI's UITexture: a widget that holds its colour.
public class UITexture : UIWidget
{
}
