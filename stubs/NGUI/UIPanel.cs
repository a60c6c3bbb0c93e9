// Stand-in for NGUI's UIPanel: holds its alpha.
public class UIPanel : UIRect
{
	public float alpha = 1f;
}
