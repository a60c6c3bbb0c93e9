/*
 * Slide-out panel for buying and upgrading the two slaughterhouse crews, tracked by the static
 * levels of DragginCrew and Meatmobile. Shared state is the static instance and isExtended, so
 * other code opens and closes the panel through slideOut and slideIn. slideOut closes the two
 * tower panels, marks the panel extended and refreshes the buttons. Update then slides the panel
 * toward its on-screen or hidden position each frame. A button press acts only if
 * updateButtonSprites left its sprite without the "Inactive" suffix, so that refresh must run
 * before presses mean anything.
 */
using System;
using UnityEngine;

public class SlaughterHouseButtonsPanel : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; the static slideOut reaches the panel through it, so
	/// calling slideOut with no live panel throws.
	/// </summary>
	public static SlaughterHouseButtonsPanel instance = null;
	
	public UISprite meatmobileButton;
	public UILabel meatmobileText;
	public UISprite draggersButton;
	public UILabel draggersText;
	
	public Slaughterhouse slaughterhouse;
	/// <summary>
	/// Selects Update's target position and gates both ButtonPressed and updateButtonSprites; Start
	/// and OnDestroy reset it so each level begins with the panel hidden.
	/// </summary>
	public static bool isExtended;
	/// <summary>
	/// updateCapsules indexes element 2 directly, so both capsule arrays need at least three
	/// entries.
	/// </summary>
	public UISprite[] draggerCapsules;
	public UISprite[] meatmobileCapsules;
	
	private void Awake()
	{
		SlaughterHouseButtonsPanel.instance = this;
	}
	
	private void Start()
	{
		LevelManager levelManager = GameManager.instance.levelManager;
		// Starts at the hidden x of -200; Update's targets also carry z -400, so the panel drifts
		// to that depth during its first frames.
		transform.localPosition = new Vector3(-200f, 0f, 0f);
		this.meatmobileButton.gameObject.SetActive(levelManager.allowMeatletCrew);
		this.draggersButton.gameObject.SetActive(levelManager.allowDragger);
		SlaughterHouseButtonsPanel.isExtended = false;
	}
	
	/// <summary>
	/// Does nothing while the panel is retracted; a press on an unknown id is ignored.
	/// </summary>
	public void ButtonPressed(string buttonId)
	{
		if (SlaughterHouseButtonsPanel.isExtended)
		{
			if (buttonId == "Meatmobile")
			{
				// The sprite name is the only affordability and cap check here:
				// updateButtonSprites writes the Inactive variant when the crew is maxed, capped
				// or too expensive.
				if (this.meatmobileButton.spriteName.Contains("Inactive"))
				{
					JalvazoAudio.PlayAndForget("HUDNull");
					return;
				}
				// The panel closes and the confirm sound plays even if the purchase itself does
				// nothing.
				this.tryToUpgradeMeatmobile();
				this.deselect();
				JalvazoAudio.PlayAndForget("HUDConfirm");
			}
			if (buttonId == "Draggers")
			{
				if (this.draggersButton.spriteName.Contains("Inactive"))
				{
					JalvazoAudio.PlayAndForget("HUDNull");
					return;
				}
				this.tryToUpgradeDragginCrew();
				this.deselect();
				JalvazoAudio.PlayAndForget("HUDConfirm");
			}
		}
	}
	
	public void deselect()
	{
		SlaughterHouseButtonsPanel.slideIn();
	}
	
	private bool canAfford(int cost)
	{
		// Equal amounts count as affordable, e.g. a cost of 100 with exactly 100 murderbux.
		return GameManager.instance.murderbux >= cost;
	}
	
	/// <summary>
	/// For each allowed crew picks one of three states: maxed when the level reaches the cost table
	/// length, capped at level 2 without the persistent unlock flag, or priced, with the Inactive
	/// sprite if the price can't be paid.
	/// </summary>
	public void updateButtonSprites()
	{
		if (!SlaughterHouseButtonsPanel.isExtended)
		{
			return;
		}
		if (GameManager.instance.levelManager.allowDragger)
		{
			this.draggersButton.gameObject.SetActive(true);
			// With a three-entry cost table, levels 0, 1 and 2 are buyable and level 3 shows
			// "max".
			if (DragginCrew.level >= PersistentData.data.draggerUpgradeCost.Length)
			{
				this.draggersButton.spriteName = "FCInGame_Slaughterhouse_Dragger Card_Inactive";
				this.draggersText.text = Language.Get("max", "General Strings");
			}
			else if (DragginCrew.level == 2 && !PersistentData.data.FastScoop)
			{
				// Level 2 without FastScoop is shown as maxed, so the third dragger upgrade needs
				// that persistent flag.
				this.draggersButton.spriteName = "FCInGame_Slaughterhouse_Dragger Card_Inactive";
				this.draggersText.text = Language.Get("max", "General Strings");
			}
			else
			{
				this.draggersButton.spriteName = "FCInGame_Slaughterhouse_Dragger Card";
				// Level 0 shows only the price; later levels put the localized "upgrade" word
				// above it.
				if (DragginCrew.level == 0)
				{
					this.draggersText.text = "$" + PersistentData.data.DraggerCost(0);
					if (!this.canAfford(PersistentData.data.DraggerCost(0)))
					{
						this.draggersButton.spriteName = "FCInGame_Slaughterhouse_Dragger Card_Inactive";
					}
				}
				else
				{
					this.draggersText.text = Language.Get("upgrade", "General Strings") + "\n$" + PersistentData.data.DraggerCost(DragginCrew.level);
					if (!this.canAfford(PersistentData.data.DraggerCost(DragginCrew.level)))
					{
						this.draggersButton.spriteName = "FCInGame_Slaughterhouse_Dragger Card_Inactive";
					}
				}
			}
		}
		if (GameManager.instance.levelManager.allowMeatletCrew)
		{
			this.meatmobileButton.gameObject.SetActive(true);
			if (Meatmobile.level >= PersistentData.data.meatletCrewUpgradeCost.Length)
			{
				this.meatmobileButton.spriteName = "FCInGame_Slaughterhouse_Meatlet Card_Inactive";
				this.meatmobileText.text = Language.Get("max", "General Strings");
			}
			else if (Meatmobile.level == 2 && !PersistentData.data.SoupedUp)
			{
				this.meatmobileButton.spriteName = "FCInGame_Slaughterhouse_Meatlet Card_Inactive";
				this.meatmobileText.text = Language.Get("max", "General Strings");
			}
			else
			{
				this.meatmobileButton.spriteName = "FCInGame_Slaughterhouse_Meatlet Card";
				if (Meatmobile.level == 0)
				{
					this.meatmobileText.text = "$" + PersistentData.data.MeatletCrewCost(0);
				}
				else
				{
					this.meatmobileText.text = Language.Get("upgrade", "General Strings") + "\n$" + PersistentData.data.MeatletCrewCost(Meatmobile.level);
				}
				// Checked after both text branches with the current level, which is 0 in the buy
				// case, so it matches the dragger branch's result.
				if (!this.canAfford(PersistentData.data.MeatletCrewCost(Meatmobile.level)))
				{
					this.meatmobileButton.spriteName = "FCInGame_Slaughterhouse_Meatlet Card_Inactive";
				}
			}
		}
		this.updateCapsules();
	}
	
	/// <summary>
	/// Fills one capsule per owned level: at level 2 with three capsules, capsules 0 and 1 show
	/// Fill and capsule 2 shows Container. Capsules of a crew that the level forbids are all
	/// hidden.
	/// </summary>
	public void updateCapsules()
	{
		if (GameManager.instance.levelManager.allowMeatletCrew)
		{
			if (PersistentData.data.SoupedUp)
			{
				// The third capsule is visible only with the unlock flag, matching the level-2 cap
				// in updateButtonSprites.
				this.meatmobileCapsules[2].gameObject.SetActive(true);
			}
			else
			{
				this.meatmobileCapsules[2].gameObject.SetActive(false);
			}
			for (int i = 0; i < this.meatmobileCapsules.Length; i++)
			{
				if (i >= Meatmobile.level)
				{
					this.meatmobileCapsules[i].spriteName = "FCInGame_Towers_Upgrade Level Container";
				}
				else
				{
					this.meatmobileCapsules[i].spriteName = "FCInGame_Towers_Upgrade Level Fill";
				}
			}
		}
		else
		{
			for (int i = 0; i < this.meatmobileCapsules.Length; i++)
			{
				this.meatmobileCapsules[i].gameObject.SetActive(false);
			}
		}
		if (GameManager.instance.levelManager.allowDragger)
		{
			if (PersistentData.data.FastScoop)
			{
				this.draggerCapsules[2].gameObject.SetActive(true);
			}
			else
			{
				this.draggerCapsules[2].gameObject.SetActive(false);
			}
			for (int j = 0; j < this.draggerCapsules.Length; j++)
			{
				if (j >= DragginCrew.level)
				{
					this.draggerCapsules[j].spriteName = "FCInGame_Towers_Upgrade Level Container";
				}
				else
				{
					this.draggerCapsules[j].spriteName = "FCInGame_Towers_Upgrade Level Fill";
				}
			}
		}
		else
		{
			for (int j = 0; j < this.draggerCapsules.Length; j++)
			{
				this.draggerCapsules[j].gameObject.SetActive(false);
			}
		}
	}
	
	private void Update()
	{
		if (!SlaughterHouseButtonsPanel.isExtended)
		{
			// The step size scales with FunkyTimer.funkyTime at 2200 units per unit of it, and
			// MoveTowards never overshoots the target.
			transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(-200f, 0f, -400f), FunkyTimer.funkyTime * 2200f);
		}
		else
		{
			transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(0f, 0f, -400f), FunkyTimer.funkyTime * 2200f);
		}
		// While the pointer is over any UI object, including this panel's own buttons, a click
		// never closes the panel.
		if (UICamera.hoveredObject)
		{
			return;
		}
		if (SlaughterHouseButtonsPanel.isExtended && !UICamera.hoveredObject && !GameCamera.isBeingUsed)
		{
			// A left-button release elsewhere closes the panel, unless the camera is in use or a
			// tutorial is showing.
			if (Input.GetMouseButtonUp(0))
			{
				if (!LevelTutorials.isTutorialUp())
				{
					this.deselect();
				}
			}
		}
	}
	
	private void tryToUpgradeDragginCrew()
	{
		if (DragginCrew.level >= PersistentData.data.draggerUpgradeCost.Length)
		{
			return;
		}
		// The cost is read before upgradeLevel, so it is the price of the current level. The
		// level-2 cap is not checked here; ButtonPressed relies on the Inactive sprite for it.
		if (PersistentData.data.DraggerCost(DragginCrew.level) <= GameManager.instance.murderbux)
		{
			// Negative amount spends the cost, with the transaction placed at the slaughterhouse's
			// position.
			GameManager.instance.MurderbuxTransaction(this.slaughterhouse.transform.position, -PersistentData.data.DraggerCost(DragginCrew.level), true);
			DragginCrew.upgradeLevel();
		}
	}
	
	private void tryToUpgradeMeatmobile()
	{
		if (Meatmobile.level >= PersistentData.data.meatletCrewUpgradeCost.Length)
		{
			return;
		}
		if (PersistentData.data.MeatletCrewCost(Meatmobile.level) <= GameManager.instance.murderbux)
		{
			GameManager.instance.MurderbuxTransaction(this.slaughterhouse.transform.position, -PersistentData.data.MeatletCrewCost(Meatmobile.level), true);
			// Only the first purchase activates the slaughterhouse's meat mobile object and counts
			// it in hiredHandsBought; later purchases only raise the level.
			if (Meatmobile.level == 0 && this.slaughterhouse.meatMobile != null)
			{
				this.slaughterhouse.meatMobile.gameObject.SetActive(true);
				GameManager.instance.hiredHandsBought++;
			}
			Meatmobile.upgradeLevel();
		}
	}
	
	public static void slideOut()
	{
		// Closing the tower panels first keeps only one side panel extended at a time.
		if (TowerSelectionPanel.isExtended)
		{
			TowerSelectionPanel.instance.deselect();
		}
		if (TowerUpgradeSelectionPanel.isExtended)
		{
			TowerUpgradeSelectionPanel.instance.deselect();
		}
		if (!SlaughterHouseButtonsPanel.isExtended)
		{
			// The open sound plays only on a real transition, not when the panel is already open.
			JalvazoAudio.PlayAndForget("HUDOpenUI");
		}
		SlaughterHouseButtonsPanel.isExtended = true;
		// Must follow setting isExtended, because updateButtonSprites returns early while the
		// panel is retracted.
		SlaughterHouseButtonsPanel.instance.updateButtonSprites();
	}
	
	public static void slideIn()
	{
		if (SlaughterHouseButtonsPanel.isExtended)
		{
			JalvazoAudio.PlayAndForget("HUDCloseUI");
		}
		// Only clears the flag; Update animates the slide back.
		SlaughterHouseButtonsPanel.isExtended = false;
	}
	
	private void OnDestroy()
	{
		// Clearing static state stops a later scene from starting with a stale instance or an
		// extended panel.
		SlaughterHouseButtonsPanel.instance = null;
		SlaughterHouseButtonsPanel.isExtended = false;
	}
}
