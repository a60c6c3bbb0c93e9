/*
 * Overlay for a StartBuilding with a main label, a helper label, a bonus label and a button that
 * forwards clicks to the building. setupForStartWave and setupForEarlyRelease switch the button's
 * localized caption between starting a wave and early release.
 */
using UnityEngine;

public class StartBuildingOverlay : OverlayElement
{
	public UILabel overlayText;
	
	public UILabel helperLabel;
	
	public UILabel murderBuxRewardLabel;
	public UILabel buttonLabel;
	
	public StartBuilding myBuilding;
	
	public GameObject letOutButton;
	/// <summary>
	/// Once past the first wave, or outside WaitingForWaveStart, the label shows the live
	/// early-release bonus every frame.
	/// </summary>
	private void Update()
	{
		if (murderBuxRewardLabel != null)
		{
			if (GameManager.instance.levelManager.currentWave > 0 || GameManager.instance.gameState != GameState.WaitingForWaveStart)
			{
				murderBuxRewardLabel.text = "BONUS +$" + GameManager.instance.earlyReleaseMurderbux;
				// Runs every frame along with the label refresh while the condition holds.
				GameManager.instance.uiManager.updateEarlyReleaseLabel(false);
			}
		}
	}
	
	public void SetText(string text)
	{
		this.overlayText.text = text;
	}
	
	public void ToggleLetOutButton(bool enable)
	{
		this.letOutButton.SetActive(enable);
	}
	
	public void OnClick(GameObject o)
	{
		// Only the object named LetOutButton triggers the building's click.
		if (o.name == "LetOutButton")
		{
			this.myBuilding.OnMouseClick();
		}
	}
	
	public void SetHelperText(string text)
	{
		this.helperLabel.text = text;
	}
	
	public void hideHelperLabel()
	{
		// The helper and main labels are hidden and shown together.
		helperLabel.gameObject.SetActive(false);
		overlayText.gameObject.SetActive(false);
	}
	
	public void showHelperLabel()
	{
		helperLabel.gameObject.SetActive(true);
		overlayText.gameObject.SetActive(true);
	}
	
	public void setupForStartWave()
	{
		GameManager.instance.uiManager.showEarlyReleaseButton(true);
		// Cleared here; Update refills it once the first wave has begun or the state leaves
		// WaitingForWaveStart.
		murderBuxRewardLabel.text = string.Empty;
		buttonLabel.text = Language.Get("startWave", "General Strings");
		// Also centres the game camera on this overlay's building.
		GameManager.instance.gameCamera.GetComponent<GameCamera>().centerOnLocation(myBuilding.transform.position);
	}
	
	public void setupForEarlyRelease()
	{
		buttonLabel.text = Language.Get("releaseEarly", "General Strings");
	}		
}
