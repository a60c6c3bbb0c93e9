/// <summary>
/// Overlay that shows progress by passing setFill's amount directly to a sprite's fillAmount.
/// </summary>
public class ShutdownClockOverlay : OverlayElement
{
	public UISprite fillCircle;
	
	public void setFill(float amount)
	{
		this.fillCircle.fillAmount = amount;
	}
}
