/*
 * Overlay with one label whose text can be set and whose object can be shown or hidden.
 */
using UnityEngine;

public class SlaughterhouseOverlay : OverlayElement
{
	public UILabel overlayText;
	
	public void SetText(string text)
	{
		this.overlayText.text = text;
	}

    public void hideText()
    {
        this.overlayText.gameObject.SetActive(false);
    }

    public void showText()
    {
        this.overlayText.gameObject.SetActive(true);
    }
}
