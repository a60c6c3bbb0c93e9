using UnityEngine;

/// <summary>
/// Slide-out panel for the selected tower, after TowerSelectionPanel. Only one panel is open at a
/// time; its upgrade buttons come with the towers' actions.
/// </summary>
public class TowerUpgradeSelectionPanel : MonoBehaviour
{
	public static bool isExtended;

	public static Tower selectedTower;

	public static TowerUpgradeSelectionPanel instance = null;

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		// Starts hidden off to the left, like the tower selection panel.
		base.transform.localPosition = new Vector3(-135f, 0f, 0f);
		isExtended = false;
	}

	public void deselect()
	{
		selectedTower = null;
		slideIn();
	}

	/// <summary>
	/// Nothing to refresh until the panel has its upgrade buttons.
	/// </summary>
	public void updateButtonSprites()
	{
	}

	private void Update()
	{
		if (!isExtended)
		{
			base.transform.localPosition = Vector3.MoveTowards(base.transform.localPosition, new Vector3(-135f, 0f, -400f), FunkyTimer.funkyTime * 2200f);
		}
		else
		{
			base.transform.localPosition = Vector3.MoveTowards(base.transform.localPosition, new Vector3(0f, 0f, -400f), FunkyTimer.funkyTime * 2200f);
		}
		// A click outside the UI closes the panel, unless a tutorial is up.
		if (isExtended && !(bool)UICamera.hoveredObject && !GameCamera.isBeingUsed && Input.GetMouseButtonUp(0) && !LevelTutorials.isTutorialUp())
		{
			deselect();
			JalvazoAudio.PlayAndForget("HUDTowerPadDeselection");
		}
	}

	/// <summary>
	/// Opening this panel closes the tower and slaughterhouse panels. The sound plays only on the
	/// closed-to-open transition.
	/// </summary>
	public static void slideOut(Tower tower)
	{
		if (!isExtended)
		{
			JalvazoAudio.PlayAndForget("HUDOpenUI");
		}
		isExtended = true;
		if (TowerSelectionPanel.isExtended)
		{
			TowerSelectionPanel.instance.deselect();
		}
		if (SlaughterHouseButtonsPanel.isExtended)
		{
			SlaughterHouseButtonsPanel.instance.deselect();
		}
		selectedTower = tower;
		instance.updateButtonSprites();
	}

	public static void slideIn()
	{
		if (isExtended)
		{
			JalvazoAudio.PlayAndForget("HUDCloseUI");
		}
		isExtended = false;
	}

	/// <summary>
	/// Static state survives a scene reload, so it is reset here.
	/// </summary>
	private void OnDestroy()
	{
		selectedTower = null;
		instance = null;
		isExtended = false;
	}
}
