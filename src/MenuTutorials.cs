/*
 * Runs the main menu's scripted tutorials, each a list of steps, with at most one tutorial running
 * at a time. _checkForTutorialsToStart starts the first ready tutorial. Each step shows a popup or
 * help text plus an optional arrow, and game actions report through completeTutorialStep, which
 * advances only on a matching step type. While a tutorial runs, the static canPress and
 * canPurchase checks let through only what the current step allows. Completion is saved to
 * PizzaPrefs, read back in Awake, and Update ends the run once the tutorial reports complete.
 */
using UnityEngine;
using System;

public class MenuTutorials : MonoBehaviour {
	public enum UpgradeType {
		Animals,
		Antibiotics,
		Corn,
		Flak,
		Geneto,
		GrowthHormone,
		HiredHand,
		WaterTower,
	}

	public enum PowerupType {
		Duplicator,
		FatBomb,
		Pen,
		MeatBarrel,
		MurderbuxBag,
	}

	public enum TutorialType {
		tapFarmUpgradesOption,
		buyTowerUpgrade,
		pressBackButton,
		popup,
		pressPowerUpsButton,
		purchasePowerUp,
		tapFarmHeroesButton,
		narrative,
	}

	/// <summary>
	/// The progress fields are private, which Unity does not serialize, so they start at false and
	/// 0 and only PizzaPrefs carries completion across sessions.
	/// </summary>
	[Serializable]
	public class Tutorial {
		public string tutorialID;
		public string levelTutorialFollows;	// if set, doesn't start until the player beats this level. Otherwise can start immediately
		public TutorialStep[] steps;

		public bool skipIfAlreadyBoughtPowerUp = false;

		private bool isComplete = false;
		private int currentStep = 0;

		public bool isAlreadyCompleted() {
			return isComplete;
		}

		public void complete() {
			isComplete = true;
			// The key is "Tutorial" plus the ID, so tutorials that share an ID also share
			// completion; the value is written to disk at once.
			PizzaPrefs.SetInt("Tutorial"+tutorialID, 1);
			PizzaPrefs.SaveToDisk();
		}

		public void checkAlreadyComplete() {
			// A missing entry, or any stored value other than 1, reads as not complete.
			isComplete = PizzaPrefs.GetInt("Tutorial"+tutorialID, 0) == 1;
		}

		public bool isReadyToStart() {
			if (isComplete)
				return false;
			// An empty string lets the tutorial start at once; otherwise the level needs at least
			// one star.
			if (levelTutorialFollows == string.Empty)
				return true;
			return LevelList.getStars(levelTutorialFollows) > 0;
		}

		public bool shouldSkip() {
			if (skipIfAlreadyBoughtPowerUp) {
				// Once the power-up purchase flag is 1, such tutorials are skipped, and the caller
				// marks them complete.
				return PizzaPrefs.GetInt("HasBoughtPowerUp",0) == 1;
			}
			return false;
		}

		public void startTutorial() {
			currentStep = 0;
			// Needs at least one step; the flag tells the step whether it is the last one, which
			// it passes to the popup's setup.
			steps[currentStep].startStep(currentStep == steps.Length-1);
		}

		public TutorialType getCurrentStepType() {
			return steps[currentStep].tutorialType;
		}

		public PowerupType getCurrentStepPowerup() {
			return steps[currentStep].powerupType;
		}

		public UpgradeType getCurrentStepUpgradeType() {
			return steps[currentStep].upgradeType;
		}

		/// <summary>
		/// Past the last step, currentStep equals steps.Length, so the current-step getters must
		/// not be called after completion. canSwipe, canBuyUpgrades and noRestictions test
		/// isComplete first.
		/// </summary>
		public void completeStep() {
			steps[currentStep].completeStep();
			currentStep++;
			if (currentStep >= steps.Length)
				complete();
			else
				steps[currentStep].startStep(currentStep == steps.Length-1);
		}

		public bool canSwipe() {
			if (isComplete)
				return true;
			return steps[currentStep].allowSwiping;
		}

		public bool canBuyUpgrades() {
			if (isComplete)
				return true;
			return steps[currentStep].canBuyUpgrades;
		}

		public bool noRestictions() {
			if (isComplete)
				return true;
			return steps[currentStep].noRestrictions;
		}
	}

	/// <summary>
	/// Each step is set up in the inspector. Its type decides which reported action ends it, and
	/// its popup, arrow and permission fields decide what is shown and allowed while it is current.
	/// </summary>
	[Serializable]
	public class TutorialStep {
		public TutorialType tutorialType;

		public UpgradeType upgradeType;
		public PowerupType powerupType;

		public int goldToAdd = 0;
		
		// popup stuff
		public GameObject popupPrefab;
		public bool slideInPopup;
		public bool slideOutPopup;
		public NarrativePopup.CharacterPortrait characterPortrait;
		public string localizedTitle;
		public string localizedDesc;
		public bool uniqueLocalizationOnPC;
		
		// arrow stuff
		public HelperArrow.ArrowType arrowType = HelperArrow.ArrowType.none;
		public GameObject arrowTarget;
		public HelperArrow.ArrowAnchorPoint arrowAnchorPoint = HelperArrow.ArrowAnchorPoint.bottom;
		public float topAnchorOffset = 0f;
		public float bottomAnchorOffset = 0f;
		public float leftAnchorOffset = 0f;
		public float rightAnchorOffset = 0f;
		public bool hideArrow;
		public Color arrowColor = Color.white;

		// swiping?
		public bool allowSwiping = false;

		// no restrictions
		public bool noRestrictions = false;

		// can buy upgrades
		public bool canBuyUpgrades = false;

		public void startStep(bool isLastPopup = false) {
			// The menus are refreshed first so their buttons reflect this step's restrictions.
			MainMenuPowerUpsMenu.Refresh();
			MainMenuUpgradesMenu.Refresh();
			switch (tutorialType) {
			case TutorialType.popup:
				// One popup is created lazily under popupParent from the first popup step's prefab
				// and then reused, so later steps' popupPrefab has no effect once it exists.
				if (null == MenuTutorials.instance.tutPopup) {
					MenuTutorials.instance.tutPopup = NGUITools.AddChild(MenuTutorials.instance.popupParent, popupPrefab).GetComponent<TutorialPopup>();
				}

				// With uniqueLocalizationOnPC set, the description key gets "_PC" appended; the
				// title key never does.
				if (uniqueLocalizationOnPC) {
					MenuTutorials.instance.tutPopup.descLocString = localizedDesc+"_PC";
				}
				else {
					MenuTutorials.instance.tutPopup.descLocString = localizedDesc;
				}
				MenuTutorials.instance.tutPopup.headingLocString = localizedTitle;
				MenuTutorials.instance.tutPopup.setup(isLastPopup, false);
				// Popup steps hide the help panel and clear its label.
				MenuTutorials.hideHelpStuff();
				if (slideInPopup)
					MenuTutorials.instance.tutPopup.slideIn ();
				MenuTutorials.instance.tutPopup.willSlideOut = slideOutPopup;
				break;
			case TutorialType.narrative:
				if (null == MenuTutorials.instance.narPopup) {
					MenuTutorials.instance.narPopup = NGUITools.AddChild(MenuTutorials.instance.popupParent, popupPrefab).GetComponent<NarrativePopup>();
				}
				if (uniqueLocalizationOnPC) {
					MenuTutorials.instance.narPopup.descLocString = localizedDesc+"_PC";
				}
				else {
					MenuTutorials.instance.narPopup.descLocString = localizedDesc;
				}
				MenuTutorials.instance.narPopup.headingLocString = localizedTitle;
				MenuTutorials.instance.narPopup.setup(this.characterPortrait, isLastPopup);
				MenuTutorials.hideHelpStuff();
				if (slideInPopup)
					MenuTutorials.instance.narPopup.slideIn ();
				MenuTutorials.instance.narPopup.willSlideOut = slideOutPopup;
				break;
			case TutorialType.buyTowerUpgrade:
				break;
			case TutorialType.pressBackButton:
				break;
			case TutorialType.pressPowerUpsButton:
				break;
			case TutorialType.purchasePowerUp:
				// The gold is added each time this step starts, before the player makes the
				// purchase.
				if (goldToAdd > 0)
					PlayerValues.addGold(goldToAdd);
				break;
			case TutorialType.tapFarmUpgradesOption:
				break;
			}

			// Every other step type shows its description on the help label instead of in a popup.
			if (tutorialType != TutorialType.popup && tutorialType != TutorialType.narrative) {
				if (uniqueLocalizationOnPC) {
					MenuTutorials.showHelpText(Language.Get(localizedDesc+"_PC", "Tutorial"));
				} else {
					MenuTutorials.showHelpText(Language.Get(localizedDesc, "Tutorial"));
				}
			}

			// Arrows, like popups, are created once and reused: the 2D one under the menu's
			// tutorial panel and the 3D one under this object. The type none leaves any existing
			// arrow as it was.
			switch (arrowType)
			{
			case HelperArrow.ArrowType.twoD:
				if (null == MenuTutorials.instance.twoDArrow) {
					MenuTutorials.instance.twoDArrow = NGUITools.AddChild(MainMenuUI.mainMenuUi.tutorialPanel, MenuTutorials.instance.twoDArrowPrefab).GetComponent<HelperArrow>();
				}
				MenuTutorials.instance.twoDArrow.Setup(
					arrowTarget,
					arrowAnchorPoint,
					topAnchorOffset,
					bottomAnchorOffset,
					leftAnchorOffset,
					rightAnchorOffset,
					arrowColor
				);
				break;
			case HelperArrow.ArrowType.threeD:
				if (null == MenuTutorials.instance.threeDArrow) {
					MenuTutorials.instance.threeDArrow = NGUITools.AddChild(MenuTutorials.instance.gameObject, MenuTutorials.instance.threeDArrowPrefab).GetComponent<HelperArrow>();
				}
				MenuTutorials.instance.threeDArrow.Setup(
					arrowTarget,
					arrowAnchorPoint,
					topAnchorOffset,
					bottomAnchorOffset,
					leftAnchorOffset,
					rightAnchorOffset,
					arrowColor
				);
				break;
			}
		}

		public void completeStep() {
			// Arrows are hidden only when hideArrow is set; otherwise they stay where they are.
			if (null != MenuTutorials.instance.twoDArrow && hideArrow) {
				MenuTutorials.instance.twoDArrow.gameObject.SetActive(false);
			}
			if (null != MenuTutorials.instance.threeDArrow && hideArrow) {
				MenuTutorials.instance.threeDArrow.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Set in Awake. While it is null, the static checks return their permissive answers and
	/// completeTutorialStep does nothing, but hideHelpStuff and showHelpText need it set.
	/// </summary>
	private static MenuTutorials instance;
	public static MenuTutorials Instance {
		get {
			return instance;
		}
	}

	public GameObject twoDArrowPrefab;
	public GameObject threeDArrowPrefab;
	public GameObject popupParent;
	public GameObject tutorialHelpStuff;
	public UILabel helpLabel;
	
	public Tutorial[] tutorials;
	/// <summary>
	/// Stays -1 until a tutorial starts, and is read only while runningTutorial is true.
	/// </summary>
	private int tutorialIndex = -1;
	
	private bool runningTutorial = false;

	[HideInInspector]
	public TutorialPopup tutPopup;
	[HideInInspector]
	public NarrativePopup narPopup;

	[HideInInspector]
	public HelperArrow twoDArrow;
	[HideInInspector]
	public HelperArrow threeDArrow;

	// methods
	#region awake, update
	void Awake() {
		// Completion flags load before instance is set, so no static check can see a tutorial
		// before its saved state is known.
		for (int i = 0; i < tutorials.Length; ++i) {
			tutorials[i].checkAlreadyComplete();
		}
		instance = this;
	}
	
	void Update() {
		if (runningTutorial) {
			// Completion happens inside completeStep; this check clears the run one frame later
			// and refreshes the menus.
			if (tutorials[tutorialIndex].isAlreadyCompleted()) {
				runningTutorial = false;
				hideHelpStuff();
				MainMenuPowerUpsMenu.Refresh();
				MainMenuUpgradesMenu.Refresh();
			}
		}
	}
	#endregion

	#region tutorial stuff
	public static void checkForTutorialsToStart() {
		// Does nothing while a tutorial is running, which keeps it to one run at a time.
		if (instance != null && !instance.runningTutorial) {
			instance._checkForTutorialsToStart();
		}
	}

	public static bool isRunningTutorial() {
		if (instance == null) {
			return false;
		}
		return instance.runningTutorial;
	}

	private void _checkForTutorialsToStart() {
		// Array order is the priority. Skippable tutorials reached before the first ready one are
		// marked complete for good, then that one starts and the loop stops. If none is ready,
		// nothing changes.
		for (int i = 0; i < tutorials.Length; ++i) {
			if (tutorials[i].shouldSkip()) {
				tutorials[i].complete();
				continue;
			}
			if (tutorials[i].isReadyToStart()) {
				runningTutorial = true;
				tutorialIndex = i;
				tutorials[i].startTutorial();
				break;
			}
		}
	}

	public static void completeTutorialStep(TutorialType tutType) {
		if (instance != null)
			instance._completeTutorialStep(tutType);
	}

	private void _completeTutorialStep(TutorialType tutType) {
		// Reports for any other step type are ignored; for example, pressing back during a
		// purchasePowerUp step does not advance it.
		if (runningTutorial && tutorialIndex < tutorials.Length && !tutorials[tutorialIndex].isAlreadyCompleted()) {
			TutorialType curType = tutorials[tutorialIndex].getCurrentStepType();
			if (curType == tutType) {
				tutorials[tutorialIndex].completeStep();
			}
		}
	}
	#endregion

	#region can p stuff
	/// <summary>
	/// The premium, home and settings buttons are blocked for the whole run unless the current step
	/// lifts restrictions. The other buttons open only on their own step type.
	/// </summary>
	public static bool canPressPremiumButton() {
		if (instance == null) {
			return true;
		}
		// This is checked before the private helpers. In the frame between a tutorial completing
		// and Update clearing the run, it returns true, so the helpers never read a step past the
		// end.
		if (noRestrictions()) {
			return true;
		}
		
		if (instance.runningTutorial) {
			return false;
		}
		return true;
	}

	public static bool canPressHomeButton() {
		if (instance == null) {
			return true;
		}
		if (noRestrictions()) {
			return true;
		}
		
		if (instance.runningTutorial) {
			return false;
		}
		return true;
	}

	public static bool canPressFarmHeroesButton() {
		if (instance == null) {
			return true;
		}
		if (noRestrictions()) {
			return true;
		}
		
		return instance._canPressFarmHeroesButton();
	}
	private bool _canPressFarmHeroesButton() {
		if (runningTutorial) {
			if (tutorials[tutorialIndex].getCurrentStepType() == TutorialType.tapFarmHeroesButton) {
				return true;
			} else {
				return false;
			}
		}
		return true;
	}

	public static bool canPressUpgradesButton() {
		if (instance == null) {
			return true;
		}
		if (noRestrictions()) {
			return true;
		}
		
		return instance._canPressUpgradesButton();
	}
	private bool _canPressUpgradesButton() {
		if (runningTutorial) {
			if (tutorials[tutorialIndex].getCurrentStepType() == TutorialType.tapFarmUpgradesOption) {
				return true;
			} else {
				return false;
			}
		}
		return true;
	}

	public static bool canPressPowerupsButton() {
		if (instance == null) {
			return true;
		}
		if (noRestrictions()) {
			return true;
		}
		
		return instance._canPressPowerupsButton();
	}
	private bool _canPressPowerupsButton() {
		if (runningTutorial) {
			if (tutorials[tutorialIndex].getCurrentStepType() == TutorialType.pressPowerUpsButton) {
				return true;
			} else {
				return false;
			}
		}
		return true;
	}

	public static bool canPressSettingsButton() {
		if (instance == null) {
			return true;
		}
		if (noRestrictions()) {
			return true;
		}
		
		return instance._canPressSettingsButton();
	}
	private bool _canPressSettingsButton() {
		if (runningTutorial) {
			return false;
		}
		return true;
	}

	public static bool canPressBackButton() {
		if (instance == null) {
			return true;
		}
		if (noRestrictions()) {
			return true;
		}
		
		return instance._canPressBackButton();
	}
	private bool _canPressBackButton() {
		if (runningTutorial) {
			if (tutorials[tutorialIndex].getCurrentStepType() == TutorialType.pressBackButton) {
				return true;
			} else {
				return false;
			}
		}
		return true;
	}

	public static bool canPurchaseDuplicator() {
		if (instance == null) {
			return true;
		}
		if (noRestrictions()) {
			return true;
		}
		
		return instance._canPurchaseDuplicator();
	}
	/// <summary>
	/// During a run, each power-up can be bought only on a purchasePowerUp step naming that
	/// power-up, so a FatBomb step blocks the Duplicator.
	/// </summary>
	private bool _canPurchaseDuplicator() {
		if (runningTutorial) {
			if (tutorials[tutorialIndex].getCurrentStepType() == TutorialType.purchasePowerUp) {
				return tutorials[tutorialIndex].getCurrentStepPowerup() == PowerupType.Duplicator;
			} else {
				return false;
			}
		}
		return true;
	}

	public static bool canPurchaseFatbomb() {
		if (instance == null) {
			return true;
		}
		if (noRestrictions()) {
			return true;
		}
		
		return instance._canPurchaseFatbomb();
	}
	private bool _canPurchaseFatbomb() {
		if (runningTutorial) {
			if (tutorials[tutorialIndex].getCurrentStepType() == TutorialType.purchasePowerUp) {
				return tutorials[tutorialIndex].getCurrentStepPowerup() == PowerupType.FatBomb;
			} else {
				return false;
			}
		}
		return true;
	}

	public static bool canPurchaseMeatBarrel() {
		if (instance == null) {
			return true;
		}
		if (noRestrictions()) {
			return true;
		}
		
		return instance._canPurchaseMeatBarrel();
	}
	private bool _canPurchaseMeatBarrel() {
		if (runningTutorial) {
			if (tutorials[tutorialIndex].getCurrentStepType() == TutorialType.purchasePowerUp) {
				return tutorials[tutorialIndex].getCurrentStepPowerup() == PowerupType.MeatBarrel;
			} else {
				return false;
			}
		}
		return true;
	}

	public static bool canPurchaseMurderbuxBag() {
		if (instance == null) {
			return true;
		}
		if (noRestrictions()) {
			return true;
		}
		
		return instance._canPurchaseMurderbuxBag();
	}
	private bool _canPurchaseMurderbuxBag() {
		if (runningTutorial) {
			if (tutorials[tutorialIndex].getCurrentStepType() == TutorialType.purchasePowerUp) {
				return tutorials[tutorialIndex].getCurrentStepPowerup() == PowerupType.MurderbuxBag;
			} else {
				return false;
			}
		}
		return true;
	}

	public static bool canPurchasePen() {
		if (instance == null) {
			return true;
		}
		if (noRestrictions()) {
			return true;
		}
		
		return instance._canPurchasePen();
	}
	private bool _canPurchasePen() {
		if (runningTutorial) {
			if (tutorials[tutorialIndex].getCurrentStepType() == TutorialType.purchasePowerUp) {
				return tutorials[tutorialIndex].getCurrentStepPowerup() == PowerupType.Pen;
			} else {
				return false;
			}
		}
		return true;
	}

	public static bool canPurchaseUpgradeOfType(UpgradeType upgradeType) {
		if (instance == null) {
			return true;
		}
		if (noRestrictions()) {
			return true;
		}
		// A step's canBuyUpgrades flag opens every upgrade. Otherwise only the upgrade named by a
		// buyTowerUpgrade step is allowed.
		if (canBuyUpgrades()) {
			return true;
		}

		return instance._canPurchaseUpgradeOfType(upgradeType);
	}
	private bool _canPurchaseUpgradeOfType(UpgradeType upgradeType) {
		if (runningTutorial) {
			if (tutorials[tutorialIndex].getCurrentStepType() == TutorialType.buyTowerUpgrade) {
				return tutorials[tutorialIndex].getCurrentStepUpgradeType() == upgradeType;
			} else {
				return false;
			}
		}
		return true;
	}
	#endregion

	#region can swipe
	/// <summary>
	/// Swiping is allowed outside a run and once the tutorial is complete; otherwise it follows the
	/// current step's allowSwiping.
	/// </summary>
	public static bool canSwipeMenu() {
		if (instance == null || !instance.runningTutorial) {
			return true;
		}
		return instance.tutorials[instance.tutorialIndex].canSwipe();
	}
	#endregion

	#region can buy upgrades
	public static bool canBuyUpgrades() {
		if (instance == null || !instance.runningTutorial) {
			return true;
		}
		return instance.tutorials[instance.tutorialIndex].canBuyUpgrades();
	}
	#endregion

	#region no restrictions
	/// <summary>
	/// Returns true outside a run, so callers treat having no tutorial as having no restrictions.
	/// </summary>
	public static bool noRestrictions() {
		if (instance == null || !instance.runningTutorial) {
			return true;
		}
		return instance.tutorials[instance.tutorialIndex].noRestictions();
	}
	#endregion

	#region help stuff
	/// <summary>
	/// Clears the label text as well as hiding the panel.
	/// </summary>
	public static void hideHelpStuff() {
		instance.tutorialHelpStuff.SetActive(false);
		instance.helpLabel.text = string.Empty;
	}

	public static void showHelpText(string words) {
		instance.tutorialHelpStuff.SetActive(true);
		instance.helpLabel.text = words;
	}
	#endregion
}
