using UnityEngine;

/// <summary>
/// The bars over a livestock animal: health, growth potential, size, hydration and immunity,
/// with the size text. The bars show only while the animal's info is shown.
/// </summary>
public class CreepHealthOverlay : OverlayElement
{
	public GameObject bars;
	public UISprite healthBar;
	public UISprite maxSizeBar;
	public UISprite sizeBar;
	public UISprite hydrationBar;
	public UISprite immunityBar;
	public UILabel sizeLabel;

	public void SetHealthPercentages(float health, float maxSize, float size, float hydration, float immunity, string sizeText)
	{
		healthBar.fillAmount = Mathf.Clamp01(health);
		maxSizeBar.fillAmount = Mathf.Clamp01(maxSize);
		sizeBar.fillAmount = Mathf.Clamp01(size);
		hydrationBar.fillAmount = Mathf.Clamp01(hydration);
		immunityBar.fillAmount = Mathf.Clamp01(immunity);
		sizeLabel.text = sizeText;
	}

	public void showHealthBar()
	{
		bars.SetActive(true);
	}

	public void hideHealthBar()
	{
		bars.SetActive(false);
	}
}
