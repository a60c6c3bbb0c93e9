/*
 * Runs the side panel of tower-type buttons that slides in and out for a selected build spot. The
 * static `slideOut` receives a TowerPlacementArea, stores it in the shared
 * `selectedTowerPlacement` and closes the other two panels, so only one is open at a time. A click
 * on a tower button checks tutorial limits and funds, buys through the stored placement area, then
 * calls `deselect` to clear the selection and slide the panel back. Update animates the panel
 * position every frame. It also closes the panel on a click outside the UI. Because `instance`,
 * `isExtended` and the selection are static, OnDestroy resets them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TowerSelectionPanel : MonoBehaviour
{
	private const string ButtonName_HormoneButton = "HormoneButton";

	private const string ButtonName_GenetoButton = "GenetoButton";

	private const string ButtonName_FlakButton = "FlakButton";

	private const string ButtonName_AntibioButton = "AntibioButton";

	private const string ButtonName_WaterButton = "WaterButton";

	private const string ButtonName_CornButton = "CornButton";

	public UILabel towerText;

	/// <summary>
	/// Indices 0–5 are geneto, hormone, corn, water, antibiotics and flak. These match the
	/// `towerPrefabs` indices that `selectedTowerType` and `updateButtonSprites` use.
	/// </summary>
	public List<Transform> towerButtons;

	public List<UILabel> towerCosts;

	public List<Transform> popouts;

	[NonSerialized]
	public bool selectingPlacementForMove;

	[NonSerialized]
	public Tower towerSelectedForMove;

	public GameObject towerOptionBG;

	/// <summary>
	/// This holds one value per button, from 0 to 1. Update lets each value fall toward 0 and uses
	/// it to scale the button and its popout.
	/// </summary>
	private List<float> popLerps = new List<float>();

	public static bool isExtended;

	[NonSerialized]
	public int selectedTowerType = 1;

	public static TowerPlacementArea selectedTowerPlacement;

	public static TowerSelectionPanel instance = null;

	private void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Start needs at least six entries in `towerButtons`, `towerCosts` and `towerPrefabs`. Update
	/// indexes `popLerps` and `popouts` by `towerButtons.Count`, so those lists must be at least as
	/// long.
	/// </summary>
	private void Start()
	{
		LevelManager levelManager = GameManager.instance.levelManager;
		transform.localPosition = new Vector3(-135f, 0f, 0f);
		towerButtons[0].gameObject.SetActive(levelManager.allowGenetoCannon);
		towerButtons[1].gameObject.SetActive(levelManager.allowHormoneTower);
		towerButtons[2].gameObject.SetActive(levelManager.allowCornFeedTower);
		towerButtons[3].gameObject.SetActive(levelManager.allowWaterTower);
		towerButtons[4].gameObject.SetActive(levelManager.allowAntiBioTower);
		towerButtons[5].gameObject.SetActive(levelManager.allowFlakTower);
		isExtended = false;
		// `buttonY` advances even past hidden buttons, so each type keeps a fixed slot. Index 0
		// sits at -275 with key 6, 3 at -191 with key 5, 5 at -107 with key 4, 4 at -23 with key
		// 3, 1 at 61 with key 2, and 2 at 145 with key 1.
		float buttonY = -275f;
		float buttonSpacing = 84f;
		if (towerButtons[0].gameObject.activeSelf)
		{
			towerButtons[0].localPosition = new Vector3(16f, buttonY, 0f);
			SetTowerButtonHotkey(towerButtons[0], KeyCode.Alpha6);
		}
		buttonY += buttonSpacing;
		if (towerButtons[3].gameObject.activeSelf)
		{
			towerButtons[3].localPosition = new Vector3(16f, buttonY, 0f);
			SetTowerButtonHotkey(towerButtons[3], KeyCode.Alpha5);
		}
		buttonY += buttonSpacing;
		if (towerButtons[5].gameObject.activeSelf)
		{
			towerButtons[5].localPosition = new Vector3(16f, buttonY, 0f);
			SetTowerButtonHotkey(towerButtons[5], KeyCode.Alpha4);
		}
		buttonY += buttonSpacing;
		if (towerButtons[4].gameObject.activeSelf)
		{
			towerButtons[4].localPosition = new Vector3(16f, buttonY, 0f);
			SetTowerButtonHotkey(towerButtons[4], KeyCode.Alpha3);
		}
		buttonY += buttonSpacing;
		if (towerButtons[1].gameObject.activeSelf)
		{
			towerButtons[1].localPosition = new Vector3(16f, buttonY, 0f);
			SetTowerButtonHotkey(towerButtons[1], KeyCode.Alpha2);
		}
		buttonY += buttonSpacing;
		if (towerButtons[2].gameObject.activeSelf)
		{
			towerButtons[2].localPosition = new Vector3(16f, buttonY, 0f);
			SetTowerButtonHotkey(towerButtons[2], KeyCode.Alpha1);
		}
		selectedTowerType = 2;
		for (int i = 0; i < 6; i++)
		{
			popLerps.Add(0f);
			towerCosts[i].text = "$" + GameManager.instance.towerPrefabs[i].settings.BuildCost;
		}
	}

	/// <summary>
	/// This does nothing for a null transform. A non-null transform must carry a
	/// SetButtonHotkeyAndLabel component.
	/// </summary>
	public void SetTowerButtonHotkey(Transform buttonTransform, KeyCode newKey)
	{
		if (buttonTransform != null)
		{
			buttonTransform.GetComponent<SetButtonHotkeyAndLabel>().SetNewHotkeyForButtonAndUpdateLabel(newKey);
		}
	}

	public void OnClick()
	{
	}

	/// <summary>
	/// Clicks count only while the panel is out. In each branch, a tutorial block plays the null
	/// sound and buys nothing. A failed purchase for lack of funds also plays the null sound, but
	/// it still reports the build-specific-tower tutorial as completed.
	/// </summary>
	public void ButtonPressed(string buttonId)
	{
		if (!isExtended)
		{
			return;
		}
		if (buttonId == ButtonName_AntibioButton)
		{
			if (LevelTutorials.canBuildTower(LevelTutorials.TowerType.antibiotics))
			{
				selectedTowerType = 4;
				if (BuySelectedTower())
				{
					JalvazoAudio.PlayAndForget("HUDConfirm");
				}
				else
				{
					JalvazoAudio.PlayAndForget("HUDNull");
				}
				LevelTutorials.completeTutorial(LevelTutorials.TutorialType.buildSpecificTower, LevelTutorials.TowerType.antibiotics);
			}
			else
			{
				JalvazoAudio.PlayAndForget("HUDNull");
			}
		}
		else if (buttonId == ButtonName_CornButton)
		{
			if (LevelTutorials.canBuildTower(LevelTutorials.TowerType.corn))
			{
				selectedTowerType = 2;
				if (BuySelectedTower())
				{
					JalvazoAudio.PlayAndForget("HUDConfirm");
				}
				else
				{
					JalvazoAudio.PlayAndForget("HUDNull");
				}
				LevelTutorials.completeTutorial(LevelTutorials.TutorialType.buildSpecificTower, LevelTutorials.TowerType.corn);
			}
			else
			{
				JalvazoAudio.PlayAndForget("HUDNull");
			}
		}
		else if (buttonId == ButtonName_FlakButton)
		{
			if (LevelTutorials.canBuildTower(LevelTutorials.TowerType.flak))
			{
				selectedTowerType = 5;
				if (BuySelectedTower())
				{
					JalvazoAudio.PlayAndForget("HUDConfirm");
				}
				else
				{
					JalvazoAudio.PlayAndForget("HUDNull");
				}
				LevelTutorials.completeTutorial(LevelTutorials.TutorialType.buildSpecificTower, LevelTutorials.TowerType.flak);
			}
			else
			{
				JalvazoAudio.PlayAndForget("HUDNull");
			}
		}
		else if (buttonId == ButtonName_GenetoButton)
		{
			if (LevelTutorials.canBuildTower(LevelTutorials.TowerType.geneto))
			{
				selectedTowerType = 0;
				if (BuySelectedTower())
				{
					JalvazoAudio.PlayAndForget("HUDConfirm");
				}
				else
				{
					JalvazoAudio.PlayAndForget("HUDNull");
				}
				LevelTutorials.completeTutorial(LevelTutorials.TutorialType.buildSpecificTower, LevelTutorials.TowerType.geneto);
			}
			else
			{
				JalvazoAudio.PlayAndForget("HUDNull");
			}
		}
		else if (buttonId == ButtonName_HormoneButton)
		{
			if (LevelTutorials.canBuildTower(LevelTutorials.TowerType.hormone))
			{
				selectedTowerType = 1;
				if (BuySelectedTower())
				{
					JalvazoAudio.PlayAndForget("HUDConfirm");
				}
				else
				{
					JalvazoAudio.PlayAndForget("HUDNull");
				}
				LevelTutorials.completeTutorial(LevelTutorials.TutorialType.buildSpecificTower, LevelTutorials.TowerType.hormone);
			}
			else
			{
				JalvazoAudio.PlayAndForget("HUDNull");
			}
		}
		else if (buttonId == ButtonName_WaterButton)
		{
			if (LevelTutorials.canBuildTower(LevelTutorials.TowerType.water))
			{
				selectedTowerType = 3;
				if (BuySelectedTower())
				{
					JalvazoAudio.PlayAndForget("HUDConfirm");
				}
				else
				{
					JalvazoAudio.PlayAndForget("HUDNull");
				}
				LevelTutorials.completeTutorial(LevelTutorials.TutorialType.buildSpecificTower, LevelTutorials.TowerType.water);
			}
			else
			{
				JalvazoAudio.PlayAndForget("HUDNull");
			}
		}
	}

	public void deselect()
	{
		if (selectedTowerPlacement != null)
		{
			selectedTowerPlacement.becomeUnselected();
			selectedTowerPlacement = null;
		}
		slideIn();
	}

	/// <summary>
	/// The purchase compares `murderbux` with the prefab's `CurrSettings.BuildCost` for
	/// `selectedTowerType`. It needs a non-null `selectedTowerPlacement`. On success, deselect
	/// clears that placement and slides the panel in.
	/// </summary>
	private bool BuySelectedTower()
	{
		if (GameManager.instance.murderbux >= GameManager.instance.towerPrefabs[selectedTowerType].CurrSettings.BuildCost)
		{
			selectedTowerPlacement.BuyTower();
			deselect();
			return true;
		}
		return false;
	}

	private bool canAffordTower(int towerType)
	{
		return GameManager.instance.murderbux >= GameManager.instance.towerPrefabs[towerType].CurrSettings.BuildCost;
	}

	/// <summary>
	/// This runs only from `slideOut`, so the greyed-out "_Inactive" sprites match the funds and
	/// tutorial limits at the moment the panel opened. A type is greyed out when it is unaffordable
	/// or blocked by the tutorial.
	/// </summary>
	public void updateButtonSprites()
	{
		if (!isExtended || selectedTowerPlacement == null)
		{
			return;
		}
		for (int i = 0; i < 6; i++)
		{
			UISprite sprite = towerButtons[i].gameObject.GetComponent<UISprite>();
			string spriteName = string.Empty;
			LevelTutorials.TowerType towerType = LevelTutorials.TowerType.water;
			switch (i)
			{
			case 0:
				towerType = LevelTutorials.TowerType.geneto;
				spriteName = "FCInGame_Towers_Gene Card";
				break;
			case 1:
				towerType = LevelTutorials.TowerType.hormone;
				spriteName = "FCInGame_Towers_Syringe Card";
				break;
			case 2:
				towerType = LevelTutorials.TowerType.corn;
				spriteName = "FCInGame_Towers_Corn Card";
				break;
			case 3:
				towerType = LevelTutorials.TowerType.water;
				spriteName = "FCInGame_Towers_Water Card";
				break;
			case 4:
				towerType = LevelTutorials.TowerType.antibiotics;
				spriteName = "FCInGame_Towers_Pill Card";
				break;
			case 5:
				towerType = LevelTutorials.TowerType.flak;
				spriteName = "FCInGame_Towers_Ammo Card";
				break;
			}
			if (!canAffordTower(i))
			{
				spriteName += "_Inactive";
			}
			else if (!LevelTutorials.canBuildTower(towerType))
			{
				spriteName += "_Inactive";
			}
			sprite.spriteName = spriteName;
		}
	}

	private void ProcessKeyInput()
	{
		if (Input.GetKeyDown(KeyCode.Alpha1))
		{
		}
	}

	/// <summary>
	/// The panel moves toward x = -135 when closed and x = 0 when open, both at z = -400, at 2200
	/// units per `funkyTime`. The trip covers the x distance of 135 in about 0.06 units.
	/// </summary>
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
		// While the pointer is over any UI object, Update stops here. This skips both the
		// click-outside close and the pop animation.
		if (UICamera.hoveredObject)
		{
			return;
		}
		if (isExtended && !UICamera.hoveredObject && !GameCamera.isBeingUsed && Input.GetMouseButtonUp(0) && !LevelTutorials.isTutorialUp())
		{
			deselect();
			JalvazoAudio.PlayAndForget("HUDTowerPadDeselection");
		}
		for (int i = 0; i < towerButtons.Count; i++)
		{
			// Each value falls by 7 per `funkyTime` and is clamped to 0..1. It drives the button
			// scale from 0.5 to 0.7 and the popout scale directly. A popout is deactivated once
			// its value reaches 0.
			popLerps[i] -= FunkyTimer.funkyTime * 7f;
			popLerps[i] = Mathf.Clamp01(popLerps[i]);
			towerButtons[i].localScale = Vector3.one * Mathf.Lerp(0.5f, 0.7f, popLerps[i]);
			if (popLerps[i] == 0f && popouts[i].gameObject.activeSelf)
			{
				popouts[i].gameObject.SetActive(false);
			}
			else if (popLerps[i] > 0f && popouts[i].gameObject.activeSelf)
			{
				popouts[i].localScale = Vector3.one * popLerps[i];
			}
		}
	}

	/// <summary>
	/// The open sound plays only when the panel was closed, so moving to another spot while open
	/// stays silent. A spot that was selected before, and is not the new one, is unselected first.
	/// </summary>
	public static void slideOut(TowerPlacementArea tpa)
	{
		if (!isExtended)
		{
			JalvazoAudio.PlayAndForget("HUDOpenUI");
		}
		isExtended = true;
		if (selectedTowerPlacement != null && selectedTowerPlacement != tpa)
		{
			selectedTowerPlacement.becomeUnselected();
		}
		if (TowerUpgradeSelectionPanel.isExtended)
		{
			TowerUpgradeSelectionPanel.instance.deselect();
		}
		if (SlaughterHouseButtonsPanel.isExtended)
		{
			SlaughterHouseButtonsPanel.instance.deselect();
		}
		selectedTowerPlacement = tpa;
		instance.updateButtonSprites();
	}

	/// <summary>
	/// This clears the selection without calling `becomeUnselected`. `deselect` calls that before
	/// it gets here.
	/// </summary>
	public static void slideIn()
	{
		if (isExtended)
		{
			JalvazoAudio.PlayAndForget("HUDCloseUI");
		}
		isExtended = false;
		if (selectedTowerPlacement != null)
		{
			selectedTowerPlacement = null;
		}
	}

	/// <summary>
	/// The statics outlive this object, so they are cleared here to keep a stale placement or
	/// `isExtended` flag out of the next scene.
	/// </summary>
	private void OnDestroy()
	{
		selectedTowerPlacement = null;
		instance = null;
		isExtended = false;
	}
}
