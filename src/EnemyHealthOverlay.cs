using UnityEngine;

/// <summary>
/// A single bar over a UFO, drone or the boss.
/// </summary>
public class EnemyHealthOverlay : OverlayElement
{
	public GameObject bars;
	public UISprite healthBar;

	public void SetHealthPercentage(float health)
	{
		healthBar.fillAmount = Mathf.Clamp01(health);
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
