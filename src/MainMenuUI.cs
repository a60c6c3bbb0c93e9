/*
 * Drives the main menu scene. Awake makes sure the shared audio and saved-data objects exist and
 * restores the saved volumes, and Start shows either the title overlay or, when returning from a
 * level, jumps straight into level select. Every navigation goes through ButtonPressed, which
 * receives a button name. It hides the other submenu objects, records currentScreen, lets
 * SetOverlayButtonArrangement show the matching overlay buttons and refresh the star and gold
 * labels, and tells the panel handler to slide forward or back. Update maps Escape onto the same
 * button names, so key and button navigation share one path, and MenuTutorials can refuse most
 * presses.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainMenuUI : MonoBehaviour {

    /// <summary>
    /// Static reference assigned in Awake; the last MainMenuUI to wake is the one other scripts
    /// reach.
    /// </summary>
    public static MainMenuUI mainMenuUi;

    /// <summary>
    /// Panel handler on the same GameObject, fetched in Awake; each screen change pairs with
    /// InitializeForward or InitializeBack, and setToForwardImmediate skips the slide when
    /// returning from a level.
    /// </summary>
    MainMenuPanelHandler mmph;

    /// <summary>
    /// Screen the menu believes it is on; Update, the repeat-press guards in ButtonPressed and the
    /// Settings branch of SetOverlayButtonArrangement all read it.
    /// </summary>
    public MainMenuScreen currentScreen = MainMenuScreen.Title;

    public GameObject tutorialPanel;

    public GameObject exitButton;

	public GameObject homeButton;

	public GameObject settingsButton;
	
	public GameObject farmHeroesButton;
	
	public GameObject powerupsButton;

	public GameObject upgradesButton;

	public GameObject starsIndicator;
    public GameObject goldIndicator;

	public GameObject farmHeroesButtonLong;
	public GameObject powerupsButtonLong;
	public GameObject upgradesButtonLong;
	public GameObject settingsButtonLong;
	public GameObject backButton;
    public GameObject startScreenStuff;

	public UILabel goldLabel;
	public UILabel starsLabel;
    public GameObject plusObject;
	
	public GameObject creditsPopup;

	public MainMenuLevelSelect levelSelectScreen;
	public MainMenuSettings settingsMenu;
	public AchievementsMenu achievementsMenu;
	public GameObject upgradesMenu;
	public GameObject powerupsMenu;
	public GameObject farmHeroesMenu;
	public GameObject goldMenu;
	public GameObject statsMenu;
	
	public MainMenuLevel mmlPrefab;
	
	/// <summary>
	/// One entry per level; an entry's position in this list is the number carried in
	/// "LevelButton,i" names, and Start fills each entry's levelGoals.
	/// </summary>
	public List<LevelSettings> levelSettings;
	
	[System.NonSerialized]
	public List<MainMenuLevel> levels;

    public List<UIAnchor> anchorsToPreProcess;

    /// <summary>
    /// True while the gold shop opened by GoldNugs is up; Escape checks it before looking at
    /// currentScreen.
    /// </summary>
    [System.NonSerialized]
    public bool isPremiumMenuUp = false;

    public UILabel jobTitleLabel;

    void Awake() {

		mainMenuUi = this;

		// MasterAudio is created from Resources only when no object by that name exists, so
		// loading the menu scene again does not add a second one; PersistentData follows the same
		// rule.
		if (GameObject.Find("MasterAudio") == null) {
            Object.Instantiate(Resources.Load("MasterAudio", typeof(GameObject)), Vector3.zero, Quaternion.identity);
        }

        if (GameObject.Find("PersistentData") == null) {
            Object.Instantiate(Resources.Load("PersistentData", typeof(GameObject)), Vector3.zero, Quaternion.identity);
        }

        mmph = GetComponent<MainMenuPanelHandler>();

        //pre-process setting all the anchors so that we are aware of all anchor offsets before sizing any widgets
        foreach (UIAnchor ua in anchorsToPreProcess) {
            // Each anchor's parent is switched on and then, unless it is MainScreenOverlay,
            // switched off again, so every other parent ends inactive whatever its state in the
            // scene.
            ua.transform.parent.gameObject.SetActive(true);
            if (ua.transform.parent.name != "MainScreenOverlay") {
                ua.transform.parent.gameObject.SetActive(false);
            }
        }

        // Both volumes default to 1 when nothing is saved; the keys differ in casing, so readers
        // and writers must use exactly these strings.
        float volume = PizzaPrefs.GetFloat("MusicVolume", 1f);
        JalvazoAudio.SetMusicVolume(volume);
        float sfxVolume = PizzaPrefs.GetFloat("sfxVolume", 1f);
        JalvazoAudio.SetSFXVolume(sfxVolume);

        // The gold indicator starts untappable and its plus icon hidden; nothing in this class
        // turns them back on.
        goldIndicator.collider.enabled = false;
        plusObject.SetActive(false);

    }
	
	// Use this for initialization
	void Start () {
		JalvazoAudio.StopMusic();
		JalvazoAudio.PlayMusic("MainMenu");

        // The settings panel stays hidden until ButtonPressed("Settings") shows it.
        settingsMenu.gameObject.SetActive(false);

		foreach(LevelSettings ls in levelSettings)
		{
			// Goals are loaded per scene name before any level text is built, since
			// InitializeLevelSelectScreen reads levelGoals for the star requirement labels.
			ls.levelGoals = PersistentData.data.GetLevelGoals(ls.sceneName);
		}

        int starsValue = PlayerValues.getStars();
        // A count of 0 together with hasGottenAllStars shows "100%" instead of a number; for
        // example 12 stars shows "12". SetOverlayButtonArrangement repeats this rule, so both
        // copies must change together.
        if (starsValue == 0 && LevelList.hasGottenAllStars()) {
            starsLabel.text = "100%";
        } else {
            starsLabel.text = "" + starsValue;
        }
		
		goldLabel.text = "" + PlayerValues.getGold();
		
		//if this is actually comming from a level & has lots of the other state data
		if(LoadScreen.returningToLevelSelect)
		{
			// The flag is cleared at once so it acts a single time; a later menu load without it
			// being set again shows the title.
			LoadScreen.returningToLevelSelect = false;

			InitializeNewLevelSelect();
			//we are in the level select - need to move right away
			mmph.setToForwardImmediate();
			
			
			//now focus on the particular level immediately
			MainMenuLevelSelect.instance.focusOnLevel(LoadScreen.levelToFocusOn);
		}
		else
		{
			SetOverlayButtonArrangement(MainMenuScreen.Title);
		}

        jobTitleLabel.text = LevelList.instance.getJobTitle();
    }
	void Update()
	{
		// GetKeyUp fires once per release, so holding Escape does not repeat the action.
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			// Escape first closes any open popup or the gold shop, then acts by currentScreen; the Settings and
			// LevelSelect checks must stay in step with what ButtonPressed does.
			if(MainMenuPopup.showing)
			{ //popup takes priority	
				MainMenuPopup.forceClose();
			}
			else if(isPremiumMenuUp)
			{
				ButtonPressed("ClosePremiumMenu");
			}
			else if(currentScreen == MainMenuScreen.Title)
			{
				showQuitPopup();
			}
			else if(currentScreen == MainMenuScreen.Settings)
			{
				// The home button is visible in Settings only when Settings was opened from the
				// title, so back goes home; otherwise Settings came from the level select side and
				// back returns there.
				if(homeButton.activeSelf)
				{
					ButtonPressed("BackHome");	
				}
				else
				{
					ButtonPressed("BackToLevels");
				}
				
			}
			else if(currentScreen == MainMenuScreen.LevelSelect)
			{
				// An open level popup is closed first; only a second Escape leaves level select.
				if(MainMenuLevelSelect.instance.levelPopup.gameObject.activeSelf)
				{
					MainMenuLevelSelect.instance.ButtonPressed("PopupX", "");	
				}
				else
				{
					ButtonPressed("BackHome");	
				}
			}
			else if(currentScreen == MainMenuScreen.FarmUpgrades ||
					currentScreen == MainMenuScreen.Heroes ||
			        currentScreen == MainMenuScreen.Powerups)
			{
				// These three submenus are opened from level select, so back returns there.
				ButtonPressed("BackToLevels");	
			}
			else
			{
				// Stats, Achievements, Credits and any other screen fall back to the title.
				ButtonPressed("BackHome");	
			}
			
		}
	}
	#region Initialize Screens
	/// <summary>
	/// Builds one MainMenuLevel row per levelSettings entry under this transform, 130 units apart
	/// from y=80: row 0 at 80, row 1 at -50, row 2 at -180. Checkboxes are white up to the saved
	/// star count, so with 2 stars boxes 0 and 1 are white and the rest black.
	/// </summary>
	void InitializeLevelSelectScreen()
	{
		levels = new List<MainMenuLevel>();
		for(int i=0; i<levelSettings.Count; i++)
		{
	        MainMenuLevel mml = Instantiate(mmlPrefab, Vector3.zero, Quaternion.identity) as MainMenuLevel;
			mml.transform.parent = transform;
			mml.transform.localScale = Vector3.one;
			mml.transform.localPosition = new Vector3(-262f, 80f-130f*i, 0);
	        mml.levelName.text = levelSettings[i].name;
			mml.starReqs[0].text = levelSettings[i].levelGoals.requiredMeatLbs1 + " " + Language.Get("meatUnits", "General Strings"); 
			mml.starReqs[1].text = levelSettings[i].levelGoals.requiredMeatLbs2 + " " + Language.Get("meatUnits", "General Strings");
			LevelGoals lg = levelSettings[i].levelGoals;
			mml.starReqs[2].text = lg.getGoalDesc();
	        // The saved star count is keyed by scene name plus "Stars" and defaults to 0 for an
	        // unplayed level.
	        int numStars = PizzaPrefs.GetInt(levelSettings[i].sceneName + "Stars", 0);
	        for (int j = 0; j < mml.checkboxes.Length; j++)
	        {
	            mml.checkboxes[j].color = (numStars > j) ? Color.white : Color.black;
	        }
	        // ButtonPressed splits this name on the comma to recover i, so the index must keep
	        // matching levelSettings.
	        mml.gameObject.name = "LevelButton," + i;
			
			levels.Add(mml);
		}
	}
	
	/// <summary>
	/// Shared entry into level select; the caller chooses the panel slide, and tutorials are
	/// checked only once the screen is active.
	/// </summary>
	void InitializeNewLevelSelect()
	{
		levelSelectScreen.gameObject.SetActive(true);
		currentScreen = MainMenuScreen.LevelSelect;
		SetOverlayButtonArrangement(currentScreen);

        MenuTutorials.checkForTutorialsToStart();
	}
	
	#endregion
	
	#region Buttons


    /// <summary>
    /// Dispatches on the button name: names are compared exactly, except level buttons, which are
    /// found by substring. Refused presses, either tutorial-locked or already on that screen, play
    /// "HUDNull" and change nothing.
    /// </summary>
    public void ButtonPressed(string buttonName) {

		if(buttonName=="ExitGameButton")
		{
			showQuitPopup();
			return;
		}
	
        if (buttonName.Contains("LevelButton,")) {
			
			JalvazoAudio.PlayAndForget("HUDConfirm");
			// "LevelButton,3" splits into "LevelButton" and "3", giving levelSettings[3]; a name
			// with no number after the comma makes int.Parse throw.
			int lvIndex = int.Parse(buttonName.Split(new char[] { ',' })[1]);

            JalvazoAudio.StopMusic();
            // The scene to load is left in LoadScreen's static fields, which outlive the switch to
            // the "LoadingLand" scene.
            LoadScreen.firstLoaded = true;
            LoadScreen.levelToLoad = levelSettings[lvIndex].sceneName;
            Application.LoadLevel("LoadingLand");
        }
        else if (buttonName == "Twitter") {
            JalvazoAudio.PlayAndForget("HUDConfirm");
            Application.OpenURL("https://twitter.com/examplestudio");
        }
        else if (buttonName == "Facebook") {
            JalvazoAudio.PlayAndForget("HUDConfirm");
            Application.OpenURL("https://www.facebook.com/ExampleStudio");
        }
		
		
		
		//popups
		else if(buttonName == "Credits")
		{
			JalvazoAudio.PlayAndForget("HUDConfirm");
			
			creditsPopup.SetActive(true);
			currentScreen = MainMenuScreen.Credits;
			SetOverlayButtonArrangement(currentScreen);

			mmph.InitializeForward();
		}
		else if(buttonName == "PressToStart")
		{
			JalvazoAudio.PlayAndForget("HUDTapToPlay");
			
			InitializeNewLevelSelect();
			
			mmph.InitializeForward();
		}
		else if(buttonName == "GameCenter")
		{
			JalvazoAudio.PlayAndForget("HUDConfirm");
			
			// Achievements opens after every other submenu object is hidden, the same pattern the
			// other submenu branches use.
			NGUITools.SetActive(goldMenu, false);
			
			NGUITools.SetActive(levelSelectScreen.gameObject, false);
			NGUITools.SetActive(goldMenu, false);
			NGUITools.SetActive(upgradesMenu, false);
			NGUITools.SetActive(powerupsMenu, false);
			NGUITools.SetActive(farmHeroesMenu, false);
			NGUITools.SetActive(statsMenu, false);
			
			NGUITools.SetActive(achievementsMenu.gameObject, true);
			currentScreen = MainMenuScreen.Achievements;
			SetOverlayButtonArrangement(currentScreen);	
			mmph.InitializeForward();
		}
		
		
		//the most important ones...
		else if(buttonName == "BackHome")
		{
			//if they're still doing tutorials, don't let them go back!
			if(MenuTutorials.canPressHomeButton())
			{
				JalvazoAudio.PlayAndForget("HUDCancelBack");
				
				NGUITools.SetActive(statsMenu, false);
				
				NGUITools.SetActive(goldMenu, false);
				NGUITools.SetActive(creditsPopup, false);
				NGUITools.SetActive(achievementsMenu.gameObject, false);
				NGUITools.SetActive(levelSelectScreen.gameObject, false);
				
				settingsMenu.gameObject.SetActive(false);
				
				currentScreen = MainMenuScreen.Title;
				SetOverlayButtonArrangement(currentScreen);
				
				mmph.InitializeBack();
				
				// Preferences are written to disk each time the player returns to the title.
				PizzaPrefs.SaveToDisk();
			}
			else {
				JalvazoAudio.PlayAndForget("HUDNull");
			}
		}
		else if(buttonName == "Settings")
		{
			// Pressing Settings while already in Settings is refused rather than reopened.
			if(currentScreen != MainMenuScreen.Settings && MenuTutorials.canPressSettingsButton())
			{
				JalvazoAudio.PlayAndForget("HUDConfirm");
				
				NGUITools.SetActive(goldMenu, false);
				NGUITools.SetActive(levelSelectScreen.gameObject, false);
				NGUITools.SetActive(goldMenu, false);
				NGUITools.SetActive(upgradesMenu, false);
				NGUITools.SetActive(powerupsMenu, false);
				NGUITools.SetActive(farmHeroesMenu, false);
				NGUITools.SetActive(statsMenu, false);
				
				settingsMenu.gameObject.SetActive(true);
				// The overlay is arranged before currentScreen changes because
				// SetOverlayButtonArrangement reads currentScreen as the previous screen: from
				// Title it shows the home button, otherwise back and the submenu buttons. Swapping
				// these two lines would always give the second layout.
				SetOverlayButtonArrangement(MainMenuScreen.Settings);
				currentScreen = MainMenuScreen.Settings;
				
				mmph.InitializeForward();
			}
			else {
				JalvazoAudio.PlayAndForget("HUDNull");
			}
		}
		
		
		else if(buttonName == "BackToLevels")
		{
			if(MenuTutorials.canPressBackButton()) {
				JalvazoAudio.PlayAndForget("HUDCancelBack");
				
				// When the heroes menu was opened by goToSelectFarmHero, back returns to the
				// chosen level instead of plain level select.
				if(MainMenuHeroesMenu.isSelecting)
				{
					backToLevelSelected();
				}
				else
				{
					NGUITools.SetActive(goldMenu, false);
					NGUITools.SetActive(upgradesMenu, false);
					NGUITools.SetActive(powerupsMenu, false);
					NGUITools.SetActive(farmHeroesMenu, false);
					NGUITools.SetActive(statsMenu, false);
					NGUITools.SetActive(settingsMenu.gameObject, false);
					
					
					InitializeNewLevelSelect();
					mmph.InitializeBack();

                    MenuTutorials.completeTutorialStep(MenuTutorials.TutorialType.pressBackButton);
				}
			}
			else {
				JalvazoAudio.PlayAndForget("HUDNull");
			}
			
		}
		else if(buttonName == "FarmHeroes")
		{
			if(currentScreen != MainMenuScreen.Heroes && MenuTutorials.canPressFarmHeroesButton())
			{
				JalvazoAudio.PlayAndForget("HUDConfirm");
				
				// Opening heroes from its own button leaves selection mode, so the overlay shows
				// the submenu buttons again.
				MainMenuHeroesMenu.isSelecting = false;
				
				NGUITools.SetActive(goldMenu, false);
				
				NGUITools.SetActive(levelSelectScreen.gameObject, false);
				NGUITools.SetActive(upgradesMenu, false);
				NGUITools.SetActive(powerupsMenu, false);
				NGUITools.SetActive(statsMenu, false);
				settingsMenu.gameObject.SetActive(false);
				farmHeroesMenu.SetActive(true);
				currentScreen = MainMenuScreen.Heroes;
				SetOverlayButtonArrangement(currentScreen);	
                
				mmph.InitializeForward();

                MenuTutorials.completeTutorialStep(MenuTutorials.TutorialType.tapFarmHeroesButton);
			}
			else {
				JalvazoAudio.PlayAndForget("HUDNull");
			}
		}
		else if(buttonName == "Powerups")
		{
			if(currentScreen != MainMenuScreen.Powerups && MenuTutorials.canPressPowerupsButton())
			{
				JalvazoAudio.PlayAndForget("HUDConfirm");
				
				NGUITools.SetActive(goldMenu, false);
				
				NGUITools.SetActive(levelSelectScreen.gameObject, false);
				NGUITools.SetActive(upgradesMenu, false);
				NGUITools.SetActive(farmHeroesMenu, false);
				NGUITools.SetActive(statsMenu, false);
				NGUITools.SetActive(powerupsMenu, true);
				settingsMenu.gameObject.SetActive(false);
				currentScreen = MainMenuScreen.Powerups;
				SetOverlayButtonArrangement(currentScreen);	

				mmph.InitializeForward();

                MenuTutorials.completeTutorialStep(MenuTutorials.TutorialType.pressPowerUpsButton);
			}
		    else {
		        JalvazoAudio.PlayAndForget("HUDNull");
		    }
		}
		else if(buttonName == "Upgrades")
		{
			if(currentScreen != MainMenuScreen.FarmUpgrades && MenuTutorials.canPressUpgradesButton())
			{
				JalvazoAudio.PlayAndForget("HUDConfirm");
				
				NGUITools.SetActive(goldMenu, false);
				NGUITools.SetActive(powerupsMenu, false);
				NGUITools.SetActive(farmHeroesMenu, false);
				NGUITools.SetActive(statsMenu, false);
				NGUITools.SetActive(levelSelectScreen.gameObject, false);
				settingsMenu.gameObject.SetActive(false);
				upgradesMenu.SetActive(true);
				currentScreen = MainMenuScreen.FarmUpgrades;
				SetOverlayButtonArrangement(currentScreen);	

				mmph.InitializeForward();

                MenuTutorials.completeTutorialStep(MenuTutorials.TutorialType.tapFarmUpgradesOption);
			}
			else {
				JalvazoAudio.PlayAndForget("HUDNull");
			}
		}
		else if(buttonName == "GoldNugs")
		{
			// The shop opens over the current screen without changing currentScreen; back and home
			// are hidden so only ClosePremiumMenu leads out.
			if(!isPremiumMenuUp && MenuTutorials.canPressPremiumButton())
			{
				JalvazoAudio.PlayAndForget("HUDConfirm");
				NGUITools.SetActive(goldMenu, true);
				NGUITools.SetActive(backButton, false);
				NGUITools.SetActive(homeButton, false);
				isPremiumMenuUp = true;
			}
			else {
				JalvazoAudio.PlayAndForget("HUDNull");
			}
		}
		else if(buttonName == "ClosePremiumMenu")
		{
			JalvazoAudio.PlayAndForget("HUDCancel");
			isPremiumMenuUp = false;
			NGUITools.SetActive(goldMenu, false);
			// Running the layout for the unchanged screen brings back the buttons GoldNugs hid.
			SetOverlayButtonArrangement(currentScreen);	
		}
		else if(buttonName == "Stats")
		{
			
			// Unlike the other submenus, Stats is shown without hiding the rest and with no
			// tutorial check.
			if(currentScreen != MainMenuScreen.Stats)
			{
				JalvazoAudio.PlayAndForget("HUDConfirm");
				NGUITools.SetActive(statsMenu, true);
				currentScreen = MainMenuScreen.Stats;
				SetOverlayButtonArrangement(currentScreen);	
				
				mmph.InitializeForward();
			}
			else {
				JalvazoAudio.PlayAndForget("HUDNull");
			}
		}
		
	}
	#endregion

    /// <summary>
    /// Sets overlay visibility for a screen, then refreshes the star and gold labels. The Settings
    /// case reads currentScreen, so callers entering Settings must call this before updating it. A
    /// value outside the four groups leaves visibility untouched and only refreshes the labels.
    /// </summary>
    public void SetOverlayButtonArrangement(MainMenuScreen mms) {
        //start screen
        //level select screen
        //submenu select screen

        // Each caller has hidden the gold shop (or it was not up), so the shop's flag goes down with it.
        isPremiumMenuUp = false;

        ///////////title screen
        if (mms == MainMenuScreen.Title) {
            startScreenStuff.SetActive(true);
            homeButton.SetActive(false);
            settingsButton.SetActive(false);
            farmHeroesButton.SetActive(false);
            powerupsButton.SetActive(false);
            upgradesButton.SetActive(false);
            starsIndicator.SetActive(false);
            goldIndicator.SetActive(false);

            farmHeroesButtonLong.SetActive(false);
            powerupsButtonLong.SetActive(false);
            upgradesButtonLong.SetActive(false);
            settingsButtonLong.SetActive(false);
            backButton.SetActive(false);
        }


        /////////level select
        else if (mms == MainMenuScreen.LevelSelect) {
            startScreenStuff.SetActive(false);
            homeButton.SetActive(true);
            settingsButton.SetActive(false);
            farmHeroesButton.SetActive(false);
            powerupsButton.SetActive(false);
            upgradesButton.SetActive(false);
            starsIndicator.SetActive(true);
            goldIndicator.SetActive(true);

            farmHeroesButtonLong.SetActive(true);
            powerupsButtonLong.SetActive(true);
            upgradesButtonLong.SetActive(true);
            settingsButtonLong.SetActive(true);
            backButton.SetActive(false);
        }


        /////////submenus
        else if (mms == MainMenuScreen.Settings || mms == MainMenuScreen.Stats || mms == MainMenuScreen.Achievements || mms == MainMenuScreen.Credits) {
            startScreenStuff.SetActive(false);

            //we are in settings...
            if (mms == MainMenuScreen.Settings && currentScreen != MainMenuScreen.Title) {
                homeButton.SetActive(false);
                backButton.SetActive(true);
                settingsButton.SetActive(true);
                farmHeroesButton.SetActive(true);
                powerupsButton.SetActive(true);
                upgradesButton.SetActive(true);
                starsIndicator.SetActive(true);
                goldIndicator.SetActive(true);
            }
            else {
                homeButton.SetActive(true);
                backButton.SetActive(false);
                settingsButton.SetActive(false);
                farmHeroesButton.SetActive(false);
                powerupsButton.SetActive(false);
                upgradesButton.SetActive(false);
                starsIndicator.SetActive(false);
                goldIndicator.SetActive(false);
            }
            
            // The long buttons appear only on level select.
            farmHeroesButtonLong.SetActive(false);
            powerupsButtonLong.SetActive(false);
            upgradesButtonLong.SetActive(false);
            settingsButtonLong.SetActive(false);
        }
        else if (mms == MainMenuScreen.FarmUpgrades || mms == MainMenuScreen.Heroes || mms == MainMenuScreen.Premium || mms == MainMenuScreen.Powerups) {
            startScreenStuff.SetActive(false);
            homeButton.SetActive(false);
            // In hero-selection mode the four submenu buttons hide, leaving back as the way out.
            settingsButton.SetActive(!MainMenuHeroesMenu.isSelecting);
            farmHeroesButton.SetActive(!MainMenuHeroesMenu.isSelecting);
            powerupsButton.SetActive(!MainMenuHeroesMenu.isSelecting);
            upgradesButton.SetActive(!MainMenuHeroesMenu.isSelecting);
            starsIndicator.SetActive(true);
            goldIndicator.SetActive(true);

            farmHeroesButtonLong.SetActive(false);
            powerupsButtonLong.SetActive(false);
            upgradesButtonLong.SetActive(false);
            settingsButtonLong.SetActive(false);
            backButton.SetActive(true);
        }

        //we need this here because we call it when we want and when we go back...
        int starsValue = PlayerValues.getStars();
        if (starsValue == 0 && LevelList.hasGottenAllStars()) {
            starsLabel.text = "100%";
        } else {
            starsLabel.text = "" + starsValue;
        }
        goldLabel.text = "" + PlayerValues.getGold();
    }
	
	#region special buttons

	/// <summary>
	/// Opens heroes in selection mode; unlike the FarmHeroes button it sets isSelecting, which
	/// hides the submenu buttons and sends BackToLevels to backToLevelSelected.
	/// </summary>
	public void goToSelectFarmHero()
	{
		JalvazoAudio.PlayAndForget("HUDConfirm");
		
				
		MainMenuHeroesMenu.isSelecting = true;
		
		NGUITools.SetActive(goldMenu, false);
		
		NGUITools.SetActive(levelSelectScreen.gameObject, false);
		NGUITools.SetActive(upgradesMenu, false);
		NGUITools.SetActive(powerupsMenu, false);
		NGUITools.SetActive(statsMenu, false);
		farmHeroesMenu.SetActive(true);
		currentScreen = MainMenuScreen.Heroes;
		SetOverlayButtonArrangement(currentScreen);	
		
		
		mmph.InitializeForward();
	}

	/// <summary>
	/// Returns to level select and reopens the level last chosen there, using MainMenuLevelSelect's
	/// lastLevelID and lastIndex; isSelecting is cleared first so later back presses take the
	/// normal path.
	/// </summary>
	public void backToLevelSelected()
	{
		MainMenuHeroesMenu.isSelecting = false;
		
		NGUITools.SetActive(goldMenu, false);
		NGUITools.SetActive(upgradesMenu, false);
		NGUITools.SetActive(powerupsMenu, false);
		NGUITools.SetActive(farmHeroesMenu, false);
		NGUITools.SetActive(statsMenu, false);
		
		InitializeNewLevelSelect();
		mmph.InitializeBack();
		// Focus and reselection run after InitializeNewLevelSelect has activated the level select
		// screen.
		MainMenuLevelSelect.instance.focusOnLevel(MainMenuLevelSelect.lastLevelID);
		MainMenuLevelSelect.instance.LevelButtonPressed(MainMenuLevelSelect.lastLevelID, MainMenuLevelSelect.lastIndex);
	}

	
	#endregion

	public void showQuitPopup() {
		string title = Language.Get("exitGame", "General Strings");
		string description = Language.Get("areYouSureYouWantToExit", "General Strings");
		string leftButtonText = Language.Get("yes", "General Strings");
		string leftButtonDescription = Language.Get("quitGameDescription", "General Strings");
		string rightButtonText = Language.Get("no", "General Strings");
		string rightButtonDescription = Language.Get("returnToGame", "General Strings");
		// QuitGame is handed to the popup as its callback, so quitting happens only through the
		// popup.
		MainMenuPopup.Show(title, description, PopupStyle.OKCancel, QuitGame, leftButtonText, leftButtonDescription, null, rightButtonText, rightButtonDescription);
	}

	public void QuitGame(){
		Application.Quit();	
	}
	
}
