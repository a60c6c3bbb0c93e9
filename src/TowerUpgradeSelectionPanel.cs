using System;
using UnityEngine;

/// <summary>
/// Slide-out panel for the selected tower, after TowerSelectionPanel. Only one panel is open at a
/// time. Its buttons upgrade, sell or relocate the tower, and buy or upgrade its guard and prodder.
/// </summary>
public class TowerUpgradeSelectionPanel : MonoBehaviour
{
	public static bool isExtended;

	public static Tower selectedTower;

	public static TowerUpgradeSelectionPanel instance = null;

	// In this order: UpgradeButton, SellButton, RelocateButton, SecurityButton, ProdderButton.
	public UISprite[] buttons;

	public UILabel[] texts;

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		// Starts hidden off to the left, like the tower selection panel.
		transform.localPosition = new Vector3(-135f, 0f, 0f);
		isExtended = false;
	}

	public void deselect()
	{
		selectedTower = null;
		slideIn();
	}

	/// <summary>
	/// A press on a button whose sprite is "_Inactive" (maxed, unaffordable or held by the
	/// tutorial) does nothing.
	/// </summary>
	public void ButtonPressed(string buttonId)
	{
		if (!isExtended || selectedTower == null)
		{
			return;
		}
		if (Array.Find(buttons, b => b.name == buttonId).spriteName.EndsWith("_Inactive"))
		{
			JalvazoAudio.PlayAndForget("HUDNull");
			return;
		}
		Tower tower = selectedTower;
		deselect();
		JalvazoAudio.PlayAndForget("HUDConfirm");
		switch (buttonId)
		{
		case "UpgradeButton":
			tower.myBase.UpgradeTower();
			LevelTutorials.completeTutorial(LevelTutorials.TutorialType.upgradeSelectedTower);
			break;
		case "SellButton":
			tower.myBase.startRemoving();
			LevelTutorials.completeTutorial(LevelTutorials.TutorialType.sellTower);
			break;
		case "RelocateButton":
			tower.myBase.MoveCurrentTower();
			LevelTutorials.completeTutorial(LevelTutorials.TutorialType.selectRelocateOption);
			break;
		case "SecurityButton":
			tower.BuyPaulBlart();
			LevelTutorials.completeTutorial(LevelTutorials.TutorialType.purchaseSecurity);
			break;
		case "ProdderButton":
			tower.BuyProdder();
			LevelTutorials.completeTutorial(LevelTutorials.TutorialType.purchaseProdder);
			break;
		}
	}

	/// <summary>
	/// Sets each button's price (or "max") and sprite from the selected tower, money and unlocks,
	/// with the limits of TowerRadialMenu.Show.
	/// </summary>
	public void updateButtonSprites()
	{
		if (!isExtended || selectedTower == null)
		{
			return;
		}
		Tower t = selectedTower;
		PersistentData d = PersistentData.data;
		LevelManager lm = GameManager.instance.levelManager;
		int guard = t.myPaulBlart != null ? t.myPaulBlart.level : 0;
		int prod = t.prodder != null ? t.prodder.level : 0;
		bool canUpgrade = t.currentLevel == 1 || t.CanBuildLevel3();
		bool moreGuard = guard < d.paulBlartUpgradeCost.Length && (guard != 2 || d.MallCopSegway);
		bool moreProd = prod < 3 && (prod != 2 || d.MegaProd);
		SetButton(0, true, canUpgrade, canUpgrade ? t.UpgradeSettings.buildCost : 0, LevelTutorials.canUpgradeTower());
		SetButton(1, true, true, -t.CashMoneyValU, LevelTutorials.canSellTower());
		SetButton(2, lm.allowRelocate, true, d.RelocationCost, LevelTutorials.canChooseRelocateOption());
		SetButton(3, lm.allowSecurity, moreGuard, moreGuard ? d.SecurityCost(guard) : 0, LevelTutorials.canPurchaseSecurity());
		SetButton(4, lm.allowProdder, moreProd, moreProd ? d.ProdderCost(prod) : 0, LevelTutorials.canPurchaseProdder());
	}

	// A negative cost is a refund, shown as +$.
	private void SetButton(int i, bool shown, bool more, int cost, bool allowed)
	{
		buttons[i].gameObject.SetActive(shown);
		texts[i].text = !more ? Language.Get("max", "General Strings") : cost < 0 ? "+$" + -cost : "$" + cost;
		bool active = more && allowed && cost <= GameManager.instance.murderbux;
		buttons[i].spriteName = buttons[i].name + (active ? "" : "_Inactive");
	}

	private void Update()
	{
		if (!isExtended)
		{
			transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(-135f, 0f, -400f), FunkyTimer.funkyTime * 2200f);
		}
		else
		{
			transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(0f, 0f, -400f), FunkyTimer.funkyTime * 2200f);
		}
		// A click outside the UI closes the panel, unless a tutorial is up.
		if (isExtended && !UICamera.hoveredObject && !GameCamera.isBeingUsed && Input.GetMouseButtonUp(0) && !LevelTutorials.isTutorialUp())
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
