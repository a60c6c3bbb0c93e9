/*
 * Drives a slide-out panel in which the player picks one of five powerups, targets it, and pays
 * for it with an owned charge or with gold. UI clicks come in through ButtonPressed, which opens
 * or closes the panel and either selects a powerup or, when the selected one is pressed again
 * while confirmable, activates it. While the panel is open, Update animates it and turns
 * held-mouse ground hits into fat bomb or pen placements, and CreepClicked picks the duplicator
 * target. refresh reloads the owned counts, labels and sprites and recomputes whether confirmation
 * is possible, so each change to a selection or placement calls it afterwards.
 */
using System;
using UnityEngine;

public class PowerupsPanel : MonoBehaviour
{
	/// <summary>
	/// Member order matches the indices into powerupButtons (Duplicator 0, FatBomb 1, Pen 2,
	/// MeatBarrel 3, MurderBuxBag 4), since Update compares (int)selectedPowerup with the button
	/// index.
	/// </summary>
	public enum SelectedPowerup
	{
		Duplicator,
		FatBomb,
		Pen,
		MeatBarrel,
		MurderBuxBag
	}

	/// <summary>
	/// Assigned in Awake, so the most recently awoken panel is the one reachable through this
	/// field.
	/// </summary>
	public static PowerupsPanel powerupsPanel;

	/// <summary>
	/// Ground hit chosen for the bomb; DropFatBomb replaces its height with 20 before spawning.
	/// </summary>
	private Vector3 bombDropLocation;

	/// <summary>
	/// Point on the nearest path where the pen will be built, with the height of the original
	/// ground hit.
	/// </summary>
	private Vector3 penLocation;

	private CreepPath penPath;

	/// <summary>
	/// Together with isPenPlaced, this decides in canShowConfirmButton whether those two powerups
	/// can be confirmed.
	/// </summary>
	private bool isBombPlaced;

	private bool isPenPlaced;

	/// <summary>
	/// While false, refresh returns at once and Update skips placement input.
	/// </summary>
	public bool isExtended;

	public UISprite openCloseButton;

	public UISprite[] powerupButtons;

	public PowerupsPanel.SelectedPowerup selectedPowerup;

	public UILabel powerupName;

	public UILabel powerupDesc;

	public UILabel powerupCost;

	public UILabel playerNugz;

	public UILabel activateText;

	public GameObject cancelButton;

	public GameObject infoStuff;

	public GameObject confirmIndicator;

	public UILabel duplicatorCountLabel;

	public UILabel penCountLabel;

	public UILabel barrelOMeatCountLabel;

	public UILabel bagOMurderbuxCountLabel;

	public UILabel fatBombCountLabel;

	/// <summary>
	/// These five counts are cached from PizzaPrefs on each refresh and written back whenever a
	/// charge is spent.
	/// </summary>
	public int duplicatorCount;

	public int penCount;

	public int barrelOfMeatCount;

	public int bagOMurderBuxCount;

	public int fatBombCount;

	/// <summary>
	/// Spawned lazily on first use by setXMark, then reused by toggling it active.
	/// </summary>
	private OverlayElement xMark;

	/// <summary>
	/// Set only by showConfirmButton and cleared by hideConfirmButton; ButtonPressed activates a
	/// powerup only while it is true.
	/// </summary>
	private bool confirmable;

	/// <summary>
	/// Duplicator target; its selection particle emits while it is selected.
	/// </summary>
	private Creep selectedCreep;

	[NonSerialized]
	public VisualLivestockPen activeVlp;

	private bool mouseDownForPen;

	private float penSize = 2f;

	/// <summary>
	/// Starts with the duplicator selected and the info and confirm objects hidden; the refresh
	/// call changes nothing unless isExtended was already true.
	/// </summary>
	private void Awake()
	{
		PowerupsPanel.powerupsPanel = this;
		this.infoStuff.SetActive(false);
		this.confirmIndicator.SetActive(false);
		this.selectedPowerup = PowerupsPanel.SelectedPowerup.Duplicator;
		this.powerupName.text = Language.Get("powerDuplicator", "Game Pieces");
		this.powerupDesc.text = Language.Get("powerDuplicatorDesc", "Game Pieces");
		this.powerupCost.text = string.Empty;
		this.refresh();
	}

	/// <summary>
	/// When the panel is open, ends any pending tower move, reloads the counts and, for the
	/// selected powerup, shows an empty cost if a charge is owned and the negated gold cost
	/// otherwise. For example, zero fat bombs with FatBombCost 50 shows "-50".
	/// </summary>
	public void refresh()
	{
		if (this.isExtended)
		{
			// Prevents a tower-move placement from staying active while powerups are being chosen.
			TowerSelectionPanel towerSelectionPanel = GameManager.instance.uiManager.towerSelectionPanel;
			if (towerSelectionPanel.selectingPlacementForMove)
			{
				towerSelectionPanel.selectingPlacementForMove = false;
				towerSelectionPanel.towerSelectedForMove.myBase.becomeUnselected();
			}
			this.duplicatorCount = PizzaPrefs.GetInt("DuplicatorsOwned", 0);
			this.penCount = PizzaPrefs.GetInt("PensOwned", 0);
			this.barrelOfMeatCount = PizzaPrefs.GetInt("MeatBarrelsOwned", 0);
			this.bagOMurderBuxCount = PizzaPrefs.GetInt("MurderBuxBagsOwned", 0);
			this.fatBombCount = PizzaPrefs.GetInt("FatBombsOwned", 0);
			this.duplicatorCountLabel.text = "x" + this.duplicatorCount;
			this.penCountLabel.text = "x" + this.penCount;
			this.barrelOMeatCountLabel.text = "x" + this.barrelOfMeatCount;
			this.bagOMurderbuxCountLabel.text = "x" + this.bagOMurderBuxCount;
			this.fatBombCountLabel.text = "x" + this.fatBombCount;
			this.powerupName.gameObject.SetActive(false);
			// Only the selected button's sprite is switched here; cancelSelectedPowerUp restores a
			// button's active sprite when the selection leaves it.
			switch (this.selectedPowerup)
			{
			case PowerupsPanel.SelectedPowerup.Duplicator:
				GameManager.instance.uiManager.setHelperLabel(Language.Get("duplicatorHelp", "PowerUps"));
				if (this.duplicatorCount > 0)
				{
					this.powerupCost.text = string.Empty;
				}
				else
				{
					this.powerupCost.text = "-" + PersistentData.data.DuplicatorCost.ToString();
				}
				if (!this.isSelectedPowerUpAllowed() || !this.canAffordSelectedPowerUp())
				{
					this.powerupButtons[0].spriteName = "FCInGame_Powerups_Duplicator_Inactive";
				}
				else
				{
					this.powerupButtons[0].spriteName = "FCInGame_Powerups_Duplicator";
				}
				break;
			case PowerupsPanel.SelectedPowerup.FatBomb:
				GameManager.instance.uiManager.setHelperLabel(Language.Get("fatBombHelp", "PowerUps"));
				if (this.fatBombCount > 0)
				{
					this.powerupCost.text = string.Empty;
				}
				else
				{
					this.powerupCost.text = "-" + PersistentData.data.FatBombCost.ToString();
				}
				if (!this.isSelectedPowerUpAllowed() || !this.canAffordSelectedPowerUp())
				{
					this.powerupButtons[1].spriteName = "FCInGame_Powerups_Corn Bomb_Inactive";
				}
				else
				{
					this.powerupButtons[1].spriteName = "FCInGame_Powerups_Corn Bomb";
				}
				break;
			case PowerupsPanel.SelectedPowerup.Pen:
				GameManager.instance.uiManager.setHelperLabel(Language.Get("tempHoldingPenHelp", "PowerUps"));
				if (this.penCount > 0)
				{
					this.powerupCost.text = string.Empty;
				}
				else
				{
					this.powerupCost.text = "-" + PersistentData.data.PenCost.ToString();
				}
				if (!this.isSelectedPowerUpAllowed() || !this.canAffordSelectedPowerUp())
				{
					this.powerupButtons[2].spriteName = "FCInGame_Powerups_Fence_Inactive";
				}
				else
				{
					this.powerupButtons[2].spriteName = "FCInGame_Powerups_Fence";
				}
				break;
			case PowerupsPanel.SelectedPowerup.MeatBarrel:
				GameManager.instance.uiManager.setHelperLabel(Language.Get("barrelOfMeatHelp", "PowerUps"));
				if (this.barrelOfMeatCount > 0)
				{
					this.powerupCost.text = string.Empty;
				}
				else
				{
					this.powerupCost.text = "-" + PersistentData.data.BarrelOfMeatCost.ToString();
				}
				if (!this.isSelectedPowerUpAllowed() || !this.canAffordSelectedPowerUp())
				{
					this.powerupButtons[3].spriteName = "FCInGame_Powerups_Meat Barrels_Inactive";
				}
				else
				{
					this.powerupButtons[3].spriteName = "FCInGame_Powerups_Meat Barrels";
				}
				break;
			case PowerupsPanel.SelectedPowerup.MurderBuxBag:
				GameManager.instance.uiManager.setHelperLabel(Language.Get("bagOfMurderBuxHelp", "PowerUps"));
				if (this.bagOMurderBuxCount > 0)
				{
					this.powerupCost.text = string.Empty;
				}
				else
				{
					this.powerupCost.text = "-" + PersistentData.data.BagOfMurderbuxCost.ToString();
				}
				if (!this.isSelectedPowerUpAllowed() || !this.canAffordSelectedPowerUp())
				{
					this.powerupButtons[4].spriteName = "FCInGame_Powerups_MurderBux_Inactive";
				}
				else
				{
					this.powerupButtons[4].spriteName = "FCInGame_Powerups_MurderBux";
				}
				break;
			}
			// Overrides the help text set in the switch; the not-allowed message takes precedence
			// over the can't-afford message.
			if (!this.isSelectedPowerUpAllowed())
			{
				GameManager.instance.uiManager.setHelperLabel(Language.Get("powerUpNotAllowed", "PowerUps"));
			}
			else if (!this.canAffordSelectedPowerUp())
			{
				GameManager.instance.uiManager.setHelperLabel(Language.Get("cantAffordPowerUp", "PowerUps"));
			}
			// The confirm state is recomputed only here, so code that sets a target or placement
			// must call refresh before the powerup can be confirmed.
			if (this.canShowConfirmButton())
			{
				this.showConfirmButton();
			}
			else
			{
				this.hideConfirmButton();
			}
		}
	}

	/// <summary>
	/// Updates the gold label on every press. The toggle id is handled first; then, while the panel
	/// is open, pressing a different powerup selects it if the tutorial allows, and pressing the
	/// selected one activates it only when confirmable. Rejected presses play the null sound.
	/// </summary>
	public void ButtonPressed(string buttonId)
	{
		this.playerNugz.text = PlayerValues.getGold().ToString() + string.Empty;
		if (buttonId == "PowerupsButton")
		{
			// Opening and closing are both gated by LevelTutorials; when refused, nothing changes
			// apart from the gold label.
			if (!this.isExtended)
			{
				if (LevelTutorials.canOpenPowerups())
				{
					LevelTutorials.completeTutorial(LevelTutorials.TutorialType.openPowerupMenu, LevelTutorials.TowerType.antibiotics);
				}
				else
				{
					JalvazoAudio.PlayAndForget("HUDNull");
					return;
				}
			}
			else if (LevelTutorials.canClosePowerups())
			{
				LevelTutorials.completeTutorial(LevelTutorials.TutorialType.closePowerupMenu, LevelTutorials.TowerType.antibiotics);
			}
			else
			{
				JalvazoAudio.PlayAndForget("HUDNull");
				return;
			}
			// Closing cancels the selection first, which clears the creep highlight, reticule or X
			// mark and hides the confirm indicator.
			if (this.isExtended)
			{
				this.cancelSelectedPowerUp();
			}
			this.isExtended = !this.isExtended;
			if (this.isExtended)
			{
				JalvazoAudio.PlayAndForget("HUDConfirm");
				JalvazoAudio.PlayAndForget("HUDOpenUI");
				this.refresh();
			}
			else
			{
				JalvazoAudio.PlayAndForget("HUDCancelBack");
				JalvazoAudio.PlayAndForget("HUDCloseUI");
				GameManager.instance.uiManager.clearHelperLabel();
			}
		}
		// Also runs right after the toggle, but the toggle id matches none of these branches, so
		// nothing more happens.
		if (this.isExtended)
		{
			if (buttonId == "DuplicatorButton")
			{
				// The duplicator branch plays its confirm sound inside each case, while the
				// branches below share one confirm sound after their ifs.
				if (this.selectedPowerup == PowerupsPanel.SelectedPowerup.Duplicator)
				{
					if (this.confirmable)
					{
						this.activateSelectedPowerup();
						JalvazoAudio.PlayAndForget("HUDConfirm");
					}
					else
					{
						JalvazoAudio.PlayAndForget("HUDNull");
					}
				}
				else if (this.doesTutorialAllow(PowerupsPanel.SelectedPowerup.Duplicator))
				{
					this.SelectPowerUp(PowerupsPanel.SelectedPowerup.Duplicator);
					JalvazoAudio.PlayAndForget("HUDConfirm");
				}
				else
				{
					JalvazoAudio.PlayAndForget("HUDNull");
				}
			}
			else if (buttonId == "FatBombButton")
			{
				if (this.selectedPowerup == PowerupsPanel.SelectedPowerup.FatBomb)
				{
					if (this.confirmable)
					{
						this.activateSelectedPowerup();
					}
					else
					{
						JalvazoAudio.PlayAndForget("HUDNull");
						return;
					}
				}
				else if (this.doesTutorialAllow(PowerupsPanel.SelectedPowerup.FatBomb))
				{
					this.SelectPowerUp(PowerupsPanel.SelectedPowerup.FatBomb);
				}
				else
				{
					JalvazoAudio.PlayAndForget("HUDNull");
					return;
				}
				JalvazoAudio.PlayAndForget("HUDConfirm");
			}
			else if (buttonId == "PenButton")
			{
				if (this.selectedPowerup == PowerupsPanel.SelectedPowerup.Pen)
				{
					if (this.confirmable)
					{
						this.activateSelectedPowerup();
					}
					else
					{
						JalvazoAudio.PlayAndForget("HUDNull");
						return;
					}
				}
				else if (this.doesTutorialAllow(PowerupsPanel.SelectedPowerup.Pen))
				{
					this.SelectPowerUp(PowerupsPanel.SelectedPowerup.Pen);
				}
				else
				{
					JalvazoAudio.PlayAndForget("HUDNull");
					return;
				}
				JalvazoAudio.PlayAndForget("HUDConfirm");
			}
			else if (buttonId == "GimmeMeatButton")
			{
				// Here confirmable is tested together with the selection, so pressing an
				// already-selected but unconfirmable meat barrel reaches SelectPowerUp, which does
				// nothing when the selection is unchanged, and then plays the confirm sound.
				if (this.confirmable && this.selectedPowerup == PowerupsPanel.SelectedPowerup.MeatBarrel)
				{
					this.activateSelectedPowerup();
				}
				else if (this.doesTutorialAllow(PowerupsPanel.SelectedPowerup.MeatBarrel))
				{
					this.SelectPowerUp(PowerupsPanel.SelectedPowerup.MeatBarrel);
				}
				else
				{
					JalvazoAudio.PlayAndForget("HUDNull");
					return;
				}
				JalvazoAudio.PlayAndForget("HUDConfirm");
			}
			else if (buttonId == "GimmeBuxButton")
			{
				if (this.selectedPowerup == PowerupsPanel.SelectedPowerup.MurderBuxBag)
				{
					if (this.confirmable)
					{
						this.activateSelectedPowerup();
					}
					else
					{
						JalvazoAudio.PlayAndForget("HUDNull");
						return;
					}
				}
				else if (this.doesTutorialAllow(PowerupsPanel.SelectedPowerup.MurderBuxBag))
				{
					this.SelectPowerUp(PowerupsPanel.SelectedPowerup.MurderBuxBag);
				}
				else
				{
					JalvazoAudio.PlayAndForget("HUDNull");
					return;
				}
				JalvazoAudio.PlayAndForget("HUDConfirm");
			}
		}
	}

	/// <summary>
	/// When closed, the open/close button is mirrored on x. The panel slides toward its open or
	/// closed local position by up to funkyTime × 2200 per frame.
	/// </summary>
	private void Update()
	{
		if (this.isExtended)
		{
			this.openCloseButton.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		else
		{
			this.openCloseButton.gameObject.transform.localScale = new Vector3(-1f, 1f, 1f);
		}
		if (!this.isExtended)
		{
			transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(125f, 0f, -400f), FunkyTimer.funkyTime * 2200f);
		}
		else
		{
			transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(0f, 0f, -400f), FunkyTimer.funkyTime * 2200f);
			// The selected button grows to full size and white; the others shrink to 0.75 and
			// grey, each moving at funkyTime × 2 per frame.
			for (int i = 0; i < 5; i++)
			{
				if (i == (int)this.selectedPowerup)
				{
					this.powerupButtons[i].transform.localScale = Vector3.MoveTowards(this.powerupButtons[i].transform.localScale, Vector3.one, FunkyTimer.funkyTime * 2f);
					this.powerupButtons[i].color = FunkyEx.CMoveTowards(this.powerupButtons[i].color, Color.white, FunkyTimer.funkyTime * 2f);
				}
				else
				{
					this.powerupButtons[i].transform.localScale = Vector3.MoveTowards(this.powerupButtons[i].transform.localScale, Vector3.one * 0.75f, FunkyTimer.funkyTime * 2f);
					this.powerupButtons[i].color = FunkyEx.CMoveTowards(this.powerupButtons[i].color, Color.gray, FunkyTimer.funkyTime * 2f);
				}
			}
		}
		// Placement is accepted only while open, affordable and allowed, with the left button
		// held, the pointer not over a UI object, and a ground hit within 200 units.
		if (this.isExtended && this.canAffordSelectedPowerUp() && this.isSelectedPowerUpAllowed())
		{
			if (this.selectedPowerup == PowerupsPanel.SelectedPowerup.FatBomb)
			{
				RaycastHit raycastHit;
				// Runs on every frame the button is held, so the drop point follows the cursor,
				// and each frame calls refresh again.
				if (Input.GetMouseButton(0) && UICamera.hoveredObject == null && Physics.Raycast(GameManager.instance.gameCamera.ScreenPointToRay(Input.mousePosition), out raycastHit, 200f, LayerMasks.groundTypesOnly))
				{
					this.bombDropLocation = raycastHit.point;
					this.setReticule(this.bombDropLocation);
					this.isBombPlaced = true;
					this.refresh();
				}
			}
			else
			{
				RaycastHit raycastHit;
				if (this.selectedPowerup == PowerupsPanel.SelectedPowerup.Pen && Input.GetMouseButton(0) && UICamera.hoveredObject == null && Physics.Raycast(GameManager.instance.gameCamera.ScreenPointToRay(Input.mousePosition), out raycastHit, 200f, LayerMasks.groundTypesOnly))
				{
					Vector3 point = raycastHit.point;
					Vector3 pathPoint = GameManager.instance.levelManager.closestPointOnPaths(raycastHit.point);
					float distanceToPath = Vector3.Distance(point, pathPoint);
					// A hit within distanceToTapPath of its nearest path point is moved onto that
					// point, keeping its own height. For example, with a limit of 3, a hit 2 units
					// from the path snaps, while one 4 units away returns and leaves any earlier
					// placement unchanged.
					if (distanceToPath <= PersistentData.data.distanceToTapPath)
					{
						point = new Vector3(pathPoint.x, raycastHit.point.y, pathPoint.z);
					}
					else
					{
						return;
					}
					this.penLocation = point;
					// The path comes from the raw hit rather than the snapped point, and BuildPen
					// later samples this path's spline.
					this.penPath = GameManager.instance.levelManager.pathClicked(raycastHit.point);
					this.setXMark(point);
					this.isPenPlaced = true;
					this.refresh();
					// Plays on every frame the mouse stays down over a valid spot.
					JalvazoAudio.PlayAndForget("HUDPlaceHoldingPen");
				}
			}
		}
	}

	/// <summary>
	/// Spawns the bomb prefab 20 units above the chosen x/z, spends a charge or gold, then hides
	/// the reticule and clears the placement. The sound plays at the raised point.
	/// </summary>
	private void DropFatBomb()
	{
		this.bombDropLocation = new Vector3(this.bombDropLocation.x, 20f, this.bombDropLocation.z);
		UnityEngine.Object.Instantiate(Resources.Load("Powerups/FatBomb") as GameObject, this.bombDropLocation, Quaternion.identity);
		if (this.fatBombCount > 0)
		{
			this.fatBombCount--;
			PizzaPrefs.SetInt("FatBombsOwned", this.fatBombCount);
		}
		else
		{
			PlayerValues.removeGold(PersistentData.data.FatBombCost);
			this.playerNugz.text = PlayerValues.getGold().ToString() + string.Empty;
		}
		this.hideReticule();
		this.isBombPlaced = false;
		JalvazoAudio.PlayAndForget("CornBombFall", this.bombDropLocation);
	}

	/// <summary>
	/// Ignored unless the duplicator is selected and the panel is open, and also ignored for creeps
	/// that already have a duplicate. The previous target's particle is turned off first, so at
	/// most one creep shows as selected.
	/// </summary>
	public void CreepClicked(Creep c)
	{
		if (this.selectedPowerup == PowerupsPanel.SelectedPowerup.Duplicator && this.isExtended && !c.hasDuplicate)
		{
			if (this.selectedCreep)
			{
				this.selectedCreep.selectionParticle.enableEmission = false;
			}
			this.selectedCreep = c;
			this.selectedCreep.selectionParticle.enableEmission = true;
			JalvazoAudio.PlayAndForget("SelectDuplicationTarget");
			this.refresh();
		}
	}

	/// <summary>
	/// Draws a red circle of radius 10 at the bomb point in the editor's scene view.
	/// </summary>
	private void OnDrawGizmos()
	{
		if (this.isExtended && this.selectedPowerup == PowerupsPanel.SelectedPowerup.FatBomb && this.isBombPlaced)
		{
			Gizmos.color = Color.red;
			FunkyEx.DrawCircle(this.bombDropLocation, 10f);
		}
	}

	/// <summary>
	/// Spends a charge or gold, then grants bagOfMurderbuxAmount through GameManager at the
	/// slaughterhouse's position.
	/// </summary>
	public void bagOfMurderbux()
	{
		if (this.bagOMurderBuxCount > 0)
		{
			this.bagOMurderBuxCount--;
			PizzaPrefs.SetInt("MurderBuxBagsOwned", this.bagOMurderBuxCount);
		}
		else
		{
			PlayerValues.removeGold(PersistentData.data.BagOfMurderbuxCost);
			this.playerNugz.text = PlayerValues.getGold().ToString() + string.Empty;
		}
		GameManager.instance.MurderbuxTransaction(GameManager.instance.levelManager.slaughterhouse.transform.position, PersistentData.data.bagOfMurderbuxAmount, false);
		GameManager.instance.uiManager.GetBonusBux();
	}

	/// <summary>
	/// Same payment rule as bagOfMurderbux, but grants barrelOfMeatAmount of meat.
	/// </summary>
	public void barrelOfMeat()
	{
		if (this.barrelOfMeatCount > 0)
		{
			this.barrelOfMeatCount--;
			PizzaPrefs.SetInt("MeatBarrelsOwned", this.barrelOfMeatCount);
		}
		else
		{
			PlayerValues.removeGold(PersistentData.data.BarrelOfMeatCost);
			this.playerNugz.text = PlayerValues.getGold().ToString() + string.Empty;
		}
		GameManager.instance.MeatTransaction(GameManager.instance.levelManager.slaughterhouse.transform.position, PersistentData.data.barrelOfMeatAmount, false);
		GameManager.instance.uiManager.GetBonusMeats();
	}

	/// <summary>
	/// Requires the panel to be open and the powerup affordable; the placement powerups also need
	/// their target set, while the two payout powerups need only be selected.
	/// </summary>
	public bool canShowConfirmButton()
	{
		if (!this.isExtended)
		{
			return false;
		}
		if (!this.canAffordSelectedPowerUp())
		{
			return false;
		}
		switch (this.selectedPowerup)
		{
		case PowerupsPanel.SelectedPowerup.Duplicator:
			// The creep must still be set and must still be targetable at the time of this check.
			return this.selectedCreep != null && this.selectedCreep.isTargetable();
		case PowerupsPanel.SelectedPowerup.FatBomb:
			return this.isBombPlaced;
		case PowerupsPanel.SelectedPowerup.MeatBarrel:
			return true;
		case PowerupsPanel.SelectedPowerup.MurderBuxBag:
			return true;
		case PowerupsPanel.SelectedPowerup.Pen:
			return this.isPenPlaced;
		default:
			return false;
		}
	}

	/// <summary>
	/// Sends each powerup to its own LevelTutorials check; the final line returns true for any
	/// value that is not Duplicator.
	/// </summary>
	public bool doesTutorialAllow(PowerupsPanel.SelectedPowerup powerUp)
	{
		if (powerUp == PowerupsPanel.SelectedPowerup.Pen)
		{
			return LevelTutorials.canConfirmPen();
		}
		if (powerUp == PowerupsPanel.SelectedPowerup.MurderBuxBag)
		{
			return LevelTutorials.canConfirmMurderbuxBag();
		}
		if (powerUp == PowerupsPanel.SelectedPowerup.MeatBarrel)
		{
			return LevelTutorials.canConfirmMeatBarrel();
		}
		if (powerUp == PowerupsPanel.SelectedPowerup.FatBomb)
		{
			return LevelTutorials.canConfirmCornBomb();
		}
		return powerUp != PowerupsPanel.SelectedPowerup.Duplicator || LevelTutorials.canConfirmDuplicator();
	}

	/// <summary>
	/// While waiting for the first wave to start, only the meat barrel and currency bag may be used.
	/// </summary>
	public bool isPowerUpAllowed(PowerupsPanel.SelectedPowerup powerUp)
	{
		// Waiting between later waves (currentWave above 0) allows every powerup.
		return GameManager.instance.gameState != GameState.WaitingForWaveStart || GameManager.instance.levelManager.currentWave != 0 || powerUp == PowerupsPanel.SelectedPowerup.MurderBuxBag || powerUp == PowerupsPanel.SelectedPowerup.MeatBarrel;
	}

	public bool isSelectedPowerUpAllowed()
	{
		return this.isPowerUpAllowed(this.selectedPowerup);
	}

	public bool canAffordSelectedPowerUp()
	{
		return this.canAffordPowerUp(this.selectedPowerup);
	}

	/// <summary>
	/// An owned charge is enough even with no gold; otherwise gold must be at least the cost. For
	/// example, gold 49 against cost 50 gives false, and 50 gives true.
	/// </summary>
	public bool canAffordPowerUp(PowerupsPanel.SelectedPowerup powerUp)
	{
		switch (powerUp)
		{
		case PowerupsPanel.SelectedPowerup.Duplicator:
			return this.duplicatorCount > 0 || PlayerValues.getGold() >= PersistentData.data.DuplicatorCost;
		case PowerupsPanel.SelectedPowerup.FatBomb:
			return this.fatBombCount > 0 || PlayerValues.getGold() >= PersistentData.data.FatBombCost;
		case PowerupsPanel.SelectedPowerup.MeatBarrel:
			return this.barrelOfMeatCount > 0 || PlayerValues.getGold() >= PersistentData.data.BarrelOfMeatCost;
		case PowerupsPanel.SelectedPowerup.MurderBuxBag:
			return this.bagOMurderBuxCount > 0 || PlayerValues.getGold() >= PersistentData.data.BagOfMurderbuxCost;
		case PowerupsPanel.SelectedPowerup.Pen:
			return this.penCount > 0 || PlayerValues.getGold() >= PersistentData.data.PenCost;
		default:
			return true;
		}
	}

	/// <summary>
	/// Reselecting the current powerup keeps its target. Switching cancels the old one first, so
	/// its highlight, reticule or X mark is cleared before refresh evaluates the new one.
	/// </summary>
	public void SelectPowerUp(PowerupsPanel.SelectedPowerup powerup)
	{
		if (this.selectedPowerup != powerup)
		{
			this.cancelSelectedPowerUp();
			this.selectedPowerup = powerup;
			this.refresh();
		}
	}

	/// <summary>
	/// Restores the current button's active sprite, drops that powerup's target or placement and
	/// hides the confirm indicator. It leaves selectedPowerup itself unchanged.
	/// </summary>
	public void cancelSelectedPowerUp()
	{
		switch (this.selectedPowerup)
		{
		case PowerupsPanel.SelectedPowerup.Duplicator:
			if (this.selectedCreep != null)
			{
				this.selectedCreep.selectionParticle.enableEmission = false;
				this.selectedCreep = null;
			}
			this.selectedCreep = null;
			this.powerupButtons[0].spriteName = "FCInGame_Powerups_Duplicator";
			break;
		case PowerupsPanel.SelectedPowerup.FatBomb:
			this.powerupButtons[1].spriteName = "FCInGame_Powerups_Corn Bomb";
			this.isBombPlaced = false;
			this.hideReticule();
			break;
		case PowerupsPanel.SelectedPowerup.MeatBarrel:
			this.powerupButtons[3].spriteName = "FCInGame_Powerups_Meat Barrels";
			break;
		case PowerupsPanel.SelectedPowerup.MurderBuxBag:
			this.powerupButtons[4].spriteName = "FCInGame_Powerups_MurderBux";
			break;
		case PowerupsPanel.SelectedPowerup.Pen:
			this.powerupButtons[2].spriteName = "FCInGame_Powerups_Fence";
			this.isPenPlaced = false;
			this.hideXMark();
			break;
		default:
			this.hideConfirmButton();
			return;
		}
		this.hideConfirmButton();
	}

	public void hideConfirmButton()
	{
		this.confirmable = false;
		this.confirmIndicator.SetActive(false);
	}

	/// <summary>
	/// Moves the indicator to a fixed local position beside the selected button, then shows it.
	/// </summary>
	public void showConfirmButton()
	{
		this.confirmable = true;
		switch (this.selectedPowerup)
		{
		case PowerupsPanel.SelectedPowerup.Duplicator:
			this.confirmIndicator.transform.localPosition = new Vector3(-48f, 128f, 0f);
			break;
		case PowerupsPanel.SelectedPowerup.FatBomb:
			this.confirmIndicator.transform.localPosition = new Vector3(-48f, 13f, 0f);
			break;
		case PowerupsPanel.SelectedPowerup.Pen:
			this.confirmIndicator.transform.localPosition = new Vector3(-48f, -104f, 0f);
			break;
		case PowerupsPanel.SelectedPowerup.MurderBuxBag:
			this.confirmIndicator.transform.localPosition = new Vector3(-48f, -325f, 0f);
			break;
		case PowerupsPanel.SelectedPowerup.MeatBarrel:
			this.confirmIndicator.transform.localPosition = new Vector3(-48f, -200f, 0f);
			break;
		}
		this.confirmIndicator.SetActive(true);
	}

	/// <summary>
	/// If the duplicator, bomb or pen has no target or placement, it does nothing but close. Every
	/// path closes the panel by setting isExtended directly, which stops placement input and makes
	/// refresh return early until reopened. Tutorial steps complete only when a powerup actually
	/// fires.
	/// </summary>
	public void activateSelectedPowerup()
	{
		switch (this.selectedPowerup)
		{
		case PowerupsPanel.SelectedPowerup.Duplicator:
			if (this.selectedCreep != null)
			{
				this.selectedCreep.DuplicateMesh();
				if (this.duplicatorCount > 0)
				{
					this.duplicatorCount--;
					PizzaPrefs.SetInt("DuplicatorsOwned", this.duplicatorCount);
				}
				else
				{
					PlayerValues.removeGold(PersistentData.data.DuplicatorCost);
					this.playerNugz.text = PlayerValues.getGold().ToString() + string.Empty;
				}
				this.selectedCreep.selectionParticle.enableEmission = false;
				this.selectedCreep = null;
				JalvazoAudio.PlayAndForget("HUDActivatePowerup");
				LevelTutorials.completeTutorial(LevelTutorials.TutorialType.confirmDuplicatorPowerup, LevelTutorials.TowerType.antibiotics);
			}
			break;
		case PowerupsPanel.SelectedPowerup.FatBomb:
			if (this.isBombPlaced)
			{
				this.DropFatBomb();
				JalvazoAudio.PlayAndForget("HUDActivatePowerup");
				LevelTutorials.completeTutorial(LevelTutorials.TutorialType.confirmCornBombPowerup, LevelTutorials.TowerType.antibiotics);
			}
			break;
		case PowerupsPanel.SelectedPowerup.MeatBarrel:
			this.barrelOfMeat();
			JalvazoAudio.PlayAndForget("HUDActivatePowerup");
			JalvazoAudio.PlayAndForget("BarrelMeatPayout");
			LevelTutorials.completeTutorial(LevelTutorials.TutorialType.confirmMeatBarrelPowerup, LevelTutorials.TowerType.antibiotics);
			break;
		case PowerupsPanel.SelectedPowerup.MurderBuxBag:
			this.bagOfMurderbux();
			JalvazoAudio.PlayAndForget("HUDActivatePowerup");
			JalvazoAudio.PlayAndForget("BagMurderbuxPayout");
			LevelTutorials.completeTutorial(LevelTutorials.TutorialType.confirmMurderbuxBagPowerup, LevelTutorials.TowerType.antibiotics);
			break;
		case PowerupsPanel.SelectedPowerup.Pen:
			if (this.isPenPlaced)
			{
				this.BuildPen();
				JalvazoAudio.PlayAndForget("HUDActivatePowerup");
				LevelTutorials.completeTutorial(LevelTutorials.TutorialType.confirmPenPowerup, LevelTutorials.TowerType.antibiotics);
			}
			break;
		}
		this.isExtended = false;
		GameManager.instance.uiManager.clearHelperLabel();
	}

	/// <summary>
	/// Moves and reactivates the existing mark rather than spawning a new one.
	/// </summary>
	public void setXMark(Vector3 location)
	{
		if (this.xMark == null)
		{
			this.xMark = OverlayManager.m.SpawnXMark(location);
		}
		else
		{
			this.xMark.gameObject.SetActive(true);
			this.xMark.worldPosition = location;
		}
	}

	public void hideXMark()
	{
		if (this.xMark != null)
		{
			this.xMark.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The shared reticule is placed at a fixed height of 0.15 over the given x/z; the location's y
	/// is ignored.
	/// </summary>
	public void setReticule(Vector3 location)
	{
		GameManager.instance.targetReticule.transform.position = new Vector3(location.x, 0.15f, location.z);
		GameManager.instance.targetReticule.gameObject.SetActive(true);
	}

	public void hideReticule()
	{
		GameManager.instance.targetReticule.gameObject.SetActive(false);
	}

	/// <summary>
	/// Pays, spawns the pen at penLocation on penPath, then finds where the path leaves the pen's
	/// collider bounds and gives that to the pen as its exit point before enabling the collider.
	/// </summary>
	public void BuildPen()
	{
		if (this.penCount > 0)
		{
			this.penCount--;
			PizzaPrefs.SetInt("PensOwned", this.penCount);
		}
		else
		{
			PlayerValues.removeGold(PersistentData.data.PenCost);
			this.playerNugz.text = PlayerValues.getGold().ToString() + string.Empty;
		}
		LivestockPen livestockPen = UnityEngine.Object.Instantiate(Resources.Load("LivestockPenTrigger", typeof(LivestockPen)), this.penLocation, Quaternion.identity) as LivestockPen;
		livestockPen.myPath = this.penPath;
		Vector3 entryPoint = Vector3.zero;
		Vector3 exitPoint = Vector3.zero;
		Bounds bounds = livestockPen.collider.bounds;
		// Samples 150 evenly spaced spline parameters from 0 to 149/150; for example, sample 30
		// reads t = 0.2.
		for (float sample = 0f; sample < 150f; sample += 1f)
		{
			Vector3 positionOnSpline = this.penPath.mySpline.GetPositionOnSpline(sample / 150f);
			if (bounds.Contains(positionOnSpline))
			{
				// Vector3.zero stands for "not found yet", so only the first sample inside the
				// bounds sets the entry point.
				if (entryPoint == Vector3.zero)
				{
					entryPoint = positionOnSpline - new Vector3(1f, 0f, 0f);
				}
			}
			else if (entryPoint != Vector3.zero && exitPoint == Vector3.zero)
			{
				exitPoint = positionOnSpline - new Vector3(1f, 0f, 0f);
				// Stops at the first sample outside after entering, so only the first crossing
				// counts; if the path never leaves the bounds, exitPoint stays zero.
				break;
			}
		}
		livestockPen.exitPoint = exitPoint;
		livestockPen.Initialize();
		livestockPen.collider.enabled = true;
		GameManager.instance.particlePlayer.playParticleEffect("penCreateCoverup", this.penLocation);
		JalvazoAudio.PlayAndForget("HUDPlaceHoldingPen");
		JalvazoAudio.PlayAndForget("PlaceHoldingPen", this.penLocation);
		// Clears the pen state so a new pen must be placed before the next one.
		this.activeVlp = null;
		this.hideXMark();
		this.isPenPlaced = false;
	}
}
