/*
 * Drives the in-level HUD and the pause and game-over screens, routing named button clicks from
 * OnClick to speed, wave, pause, restart and menu actions. Update polls Escape, slides the info
 * button, counts down the final-wave banner, eases bumped resource icons back to normal size and
 * ticks the flying meat and bux sprites that GetBonusMeats and GetBonusBux launch. Pausing sets
 * the shared static isPaused flag and drops Time.timeScale to 0.25, and unpausing restores the
 * speed kept in GameManager.instance.gameSpeed, which the speed button updates. The game-over
 * coroutine fills in stats, then stamps the earned stars one at a time before revealing the end
 * buttons.
 */
using UnityEngine;
using System.Collections;

public class GameUIManager : MonoBehaviour {
    /// <summary>
    /// Static, so every instance and any other class reads the same pause state. A static field
    /// also outlives scene loads, which is why Awake clears it.
    /// </summary>
    public static bool isPaused = false;

    public TowerSelectionPanel towerSelectionPanel;
    public PowerupsPanel powerupsPanel;
    public MainMenuSettings mainMenuSettings;
    public GameObject mainUIGroup;
    public GameObject pauseButtonGroup;
    public GameObject pausePopup;
    public UISprite[] progressStarFills;

    // UI Manager Texts and Icons
    public UILabel                  waveText;
    public UILabel                  murderbuxText;
    public UISprite[]               murderbuxSprites;
    public UILabel                  meatText;
    public UISprite                 meater;
    public UILabel                  speedText;
    public GameObject[]             meatIcons;
    public GameObject               tutorialPanel;

    // Pause Panel
    public GameObject pauseObject;
    public UILabel levelName;
    public UILabel shiftName;
    public UILabel levelDescription;
    public UISprite[] checkboxes;
    public GameObject[] starsNotUnlocked;
    public UILabel[] starReqs;

    public UILabel heroName;
    public GameObject heroStuff;
    public GameObject heroStuffNone;
    public GameObject loveGuruModel;
    public GameObject drDoogieModel;
    public GameObject drillSargeModel;
    public GameObject madScientistModel;
    public GameObject captainBulkModel;

    // Game Over Panel
    public GameObject gameOverPopup;
    public UILabel gameOverLevelName;
    public UILabel gameOverShiftName;
    public UILabel continueResetText;
    public UISprite winLoseStamp;
    public UISprite winStars;
    public UISprite loseStars;
    public UISprite gameOverStarBurst;
    public UISprite[] gameOverCheckboxes;
    public UISprite[] gameOverStampers;
    public UILabel[] gameOverStarReqs;
    public GameObject[] gameOverButtons;
    public UILabel meatCollectedLabel;
    public UILabel murderbuxLabel;
    public UILabel livestockLostLabel;
    public UILabel towersBuiltLabel;
    public UILabel hiredHandsLabel;
    public UILabel relocationLabel;
    public FakeMeatMoney[] meatSpriteDupeys;
    public FakeMeatMoney[] buxSpriteDupeys;

    public UILabel finalWaveLabel;
    public UILabel goldEarnedLabel;
    public UILabel helperLabel;
    public GameObject infoButton;
    float timeToFadeOutFinalWaveLabel = 0f;
    public GameObject releaseEarlyButton;
    public GameObject normalRightTab;
    public UILabel releaseEarlyLabel;
    public UILabel releaseEarlyRewardLabel;

    public GameObject helperHolder;
    private bool helperOut = false;

    /// <summary>
    /// Hides the settings panel and clears the pause flag when the level starts, so a flag left set
    /// by the previous scene cannot block pauseGame.
    /// </summary>
    private void Awake()
    {
        mainMenuSettings.gameObject.SetActive(false);
        isPaused = false;
    }

	/// <summary>
	/// The Escape key toggles pause. Both pauseGame and unpauseGame play their own sounds, so each
	/// key press gives one pause or unpause cue.
	/// </summary>
	void Update () {
        // Check for pause button press.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (isPaused)
            {
                unpauseGame();
            }
            else
            {
                pauseGame();
            }
        }
        // While any of the three side panels is extended, the info button slides right to x = 130,
        // and otherwise back to x = 13. MoveTowards caps each step at funkyTime * 2200 units, so
        // it stops exactly on the target instead of overshooting.
        if (TowerSelectionPanel.isExtended || TowerUpgradeSelectionPanel.isExtended || SlaughterHouseButtonsPanel.isExtended)
        {
            infoButton.transform.localPosition = Vector3.MoveTowards(infoButton.transform.localPosition, new Vector3(130f, -345f, -400f), FunkyTimer.funkyTime * 2200f);
        }
        else
        {
            infoButton.transform.localPosition = Vector3.MoveTowards(infoButton.transform.localPosition, new Vector3(13f, -345f, -400f), FunkyTimer.funkyTime * 2200f);
        }
        // A positive timer means the final-wave banner is showing. It counts down in FunkyTimer
        // steps and fades the label out once it reaches zero or below, and it does not fire again
        // until FadeUpFinalWaveLabel re-arms it.
        if (timeToFadeOutFinalWaveLabel > 0f)
        {
            timeToFadeOutFinalWaveLabel -= FunkyTimer.funkyTime;
            if (timeToFadeOutFinalWaveLabel <= 0)
            {
                FadeOutFinalWaveLabel();
            }
        }
        // Meat icons are bumped by scaling their parent, so the parent is what eases back to unit
        // scale, at up to funkyTime * 4 per frame.
        for (int i = 0; i < meatIcons.Length; i++)
        {
            if (meatIcons[i].transform.parent.localScale != Vector3.one)
            {
                meatIcons[i].transform.parent.localScale = Vector3.MoveTowards(meatIcons[i].transform.parent.localScale, Vector3.one, FunkyTimer.funkyTime * 4.0f);
            }
        }
        // Bux sprites are eased back on their own transforms rather than their parents, unlike the
        // meat icons above.
        for (int j = 0; j < murderbuxSprites.Length; j++)
        {
            if (murderbuxSprites[j].transform.localScale != Vector3.one)
            {
                murderbuxSprites[j].transform.localScale = Vector3.MoveTowards(murderbuxSprites[j].transform.localScale, Vector3.one, FunkyTimer.funkyTime * 4.0f);
            }
        }
        // The loop count is a fixed 50 rather than either array's length, so both meatSpriteDupeys
        // and buxSpriteDupeys need at least 50 entries. Tick runs every frame whether or not a
        // sprite has been launched.
        for (int k = 0; k < 50; k++)
        {
            meatSpriteDupeys[k].Tick();
            buxSpriteDupeys[k].Tick();
        }
	}

    /// <summary>
    /// Dispatches on the clicked GameObject's name, so these strings must match the object names in
    /// the scene. A name that matches no branch does nothing.
    /// </summary>
    public void OnClick(GameObject o)
    {
        if (o.name == "SpeedButton" && LevelTutorials.canToggleSpeed())
        {
            LevelTutorials.completeTutorial(LevelTutorials.TutorialType.tapSpeedToggleButton, LevelTutorials.TowerType.antibiotics);
            // Exact float compares drive a fixed cycle 1x -> 2x -> 4x -> 0.5x -> 1x. Any other
            // timeScale, such as the 0.25 set while paused, matches no branch, so the speed stays
            // put and gameSpeed is left as it was.
            float oldSpeed = Time.timeScale;
            if (Time.timeScale == 1.0f)
            {
                Time.timeScale = 2.0f;
                speedText.text = "2x";
            }
            else if (Time.timeScale == 2.0f)
            {
                Time.timeScale = 4.0f;
                speedText.text = "4x";
            }
            else if (Time.timeScale == 4.0f)
            {
                Time.timeScale = 0.5f;
                speedText.text = ".5x";
            }
            else if (Time.timeScale == 0.5f)
            {
                Time.timeScale = 1.0f;
                speedText.text = "1x";
            }
            // gameSpeed only changes when the cycle above actually moved the speed. unpauseGame
            // later restores this value, so the chosen speed survives a pause.
            if (Time.timeScale != oldSpeed)
                GameManager.instance.gameSpeed = Time.timeScale;
            JalvazoAudio.PlayAndForget("HUDConfirm");
        }
        else if (o.name == "StartWaveButton")
        {
            StartWave();
            JalvazoAudio.PlayAndForget("HUDConfirm");
        }
        else if (o.name == "EarlyReleaseButton")
        {
            // If the tutorial blocks the release, only the null sound plays and nothing else
            // changes.
            if (LevelTutorials.canTapStartWave())
            {
                JalvazoAudio.PlayAndForget("HUDConfirm");
                LevelTutorials.completeTutorial(LevelTutorials.TutorialType.tapWaveReleaseButton, LevelTutorials.TowerType.antibiotics);
                // Before the first wave, this button acts as the start-wave button. Later it pays
                // earlyReleaseMurderbux at this object's position and releases only pen 0 at once.
                if (GameManager.instance.gameState == GameState.WaitingForWaveStart && GameManager.instance.levelManager.currentWave == 0)
                {
                    GameManager.instance.uiManager.StartWave();
                }
                else
                {
                    GameManager.instance.MurderbuxTransaction(transform.position, GameManager.instance.earlyReleaseMurderbux, false);
                    GameManager.instance.InstantStartPen(0);
                }
            }
            else
            {
                JalvazoAudio.PlayAndForget("HUDNull");
            }
        }
        else if (o.name == "PauseButton")
        {
            // A timeScale of 0.1 or below does not pause. Above that, pauseGame also checks
            // isPaused, so pressing twice while paused (timeScale 0.25) has no extra effect. The
            // confirm sound plays either way.
            if (Time.timeScale > 0.1f)
            {
                pauseGame();
            }

            JalvazoAudio.PlayAndForget("HUDConfirm");
        }
        else if (o.name == "CameraSwapButton")
        {
            if (LevelTutorials.canToggleCamera())
            {
                LevelTutorials.completeTutorial(LevelTutorials.TutorialType.tapCameraToggleButton, LevelTutorials.TowerType.antibiotics);
                GameManager.instance.gameCamera.GetComponent<GameCamera>().ToggleOverhead();
                JalvazoAudio.PlayAndForget("HUDConfirm");
            }
        }
        else if (o.name == "ExitToMenu")
        {
            JalvazoAudio.PlayAndForget("HUDConfirm");
            // Resets timeScale to 1 before leaving, since it may still be at the 0.25 pause value
            // or a sped-up setting, and the menu records this level so it can focus on it.
            Time.timeScale = 1f;
            LoadScreen.levelToFocusOn = Application.loadedLevelName;
            GoToMenu();
        }
        else if (o.name == "RestartLevel" || o.name == "ReplayButton")
        {
            JalvazoAudio.PlayAndForget("HUDConfirm");
            Time.timeScale = 1f;
            // The replay flag is only written when a LevelTutorials instance exists. It is stored
            // under the level name plus "Replay", with a value of 1.
            if (null != LevelTutorials.instance)
            {
                PizzaPrefs.SetInt(Application.loadedLevelName + "Replay", 1);
            }
            LoadScreen.levelToLoad = Application.loadedLevelName;
            // Restarting goes through the LoadingLand scene with levelToLoad set to this same
            // level, instead of loading the level directly.
            LoadScreen.firstLoaded = true;
            Application.LoadLevel("LoadingLand");
        }
        else if (o.name == "ResumeButton")
        {
            JalvazoAudio.PlayAndForget("HUDCancelBack");
            unpauseGame();
        }
        else if (o.name == "SettingsButton")
        {
            JalvazoAudio.PlayAndForget("HUDConfirm");
            // Swaps the pause content for the settings panel. ButtonPressed("SettingsXOut")
            // reverses these three calls.
            NGUITools.SetActive(pauseButtonGroup, false);
            NGUITools.SetActive(pausePopup, false);
            NGUITools.SetActive(mainMenuSettings.gameObject, true);
        }
        else if (o.name == "NextButton")
        {
            JalvazoAudio.PlayAndForget("HUDConfirm");
            // With no stars earned, the menu focuses on the level just played. Otherwise it
            // focuses on the next level in LevelList after it.
            if (GameManager.instance.CurrStarCount() == 0)
            {
                Time.timeScale = 1f;
                LoadScreen.firstLoaded = true;
                LoadScreen.levelToFocusOn = Application.loadedLevelName;
                GoToMenu();
            }
            else
            {
                Time.timeScale = 1f;
                LoadScreen.firstLoaded = true;
                LoadScreen.levelToFocusOn = LevelList.instance.getNextLevelName(Application.loadedLevelName);
                GoToMenu();
            }
        }
    }

    /// <summary>
    /// From WaitingForWaveStart this starts the first wave. At any other time it releases every pen at once and
    /// re-arms protester and UFO spawns for the current wave.
    /// </summary>
    public void StartWave()
    {
        // In the first branch the wave counter is lowered by one before newWave() runs, so newWave
        // sees a value one below the current wave. funWaves[0] is then set up and each pen's
        // let-out button is hidden. powerupsPanel.refresh() runs only in this branch.
        if(GameManager.instance.gameState == GameState.WaitingForWaveStart)
        {
            GameManager.instance.gameState = GameState.DoingWave;
            --GameManager.instance.levelManager.currentWave;
            GameManager.instance.levelManager.newWave();
            GameManager.instance.levelManager.funWaves[0].Init(false);
            for (int i = 0; i < GameManager.instance.levelManager.startBuildings.Count; i++)
            {
                GameManager.instance.levelManager.startBuildings[i].myOverlay.ToggleLetOutButton(false);
            }
            powerupsPanel.refresh();
            hideEarlyReleaseButton();
        }
        else
        {
            // Every pen is released at once and its let-out button hidden. Spawn points are then
            // re-initialised with the current wave number, which this branch leaves unchanged.
            for (int i = 0; i < GameManager.instance.levelManager.startBuildings.Count; i++)
            {
                GameManager.instance.InstantStartPen(i);
                GameManager.instance.levelManager.startBuildings[i].myOverlay.ToggleLetOutButton(false);
            }
            hideEarlyReleaseButton();
            for (int j = 0; j < GameManager.instance.levelManager.protesterSpawnPoints.Count; j++)
            {
                GameManager.instance.levelManager.protesterSpawnPoints[j].Init(GameManager.instance.levelManager.currentWave);
            }
            for (int k = 0; k < GameManager.instance.levelManager.ufoSpawnPoints.Count; k++)
            {
                GameManager.instance.levelManager.ufoSpawnPoints[k].Init(GameManager.instance.levelManager.currentWave);
            }
        }
    }

    //BUTTON PRESSED - SETTINGS XOUT ONLY, AS TITLE IMPLIES, IF A NEW BUTTON IS ADDED...
    public void ButtonPressed(string buttonId)
    {
        // Any other id is ignored. This restores the pause popup and button group that the
        // SettingsButton branch hid.
        if(buttonId == "SettingsXOut")
        {
            NGUITools.SetActive(pauseButtonGroup, true);
            NGUITools.SetActive(pausePopup, true);
            NGUITools.SetActive(mainMenuSettings.gameObject, false);
        }
    }

    //Call for the prefab sprites
    public void GetBonusBux()
    {
        //get our bux
        for (int i = 0; i < buxSpriteDupeys.Length; i++)
        {
            // Each of the bux sprites flies from powerup button 4 to the first murderbux icon.
            // Both ends get up to 0.05 units of random jitter. Start times are staggered by 0.02 s
            // per index, so with 50 sprites the last launches 0.98 s after the first.
            buxSpriteDupeys[i].Activate(
                powerupsPanel.powerupButtons[4].transform.position + new Vector3(Random.Range(-0.05f, 0.05f), Random.Range(-0.05f, 0.05f), 0),
                FunkyTimer.time + (i * 0.02f),
                murderbuxSprites[0].transform.position + new Vector3(Random.Range(-0.05f, 0.05f), Random.Range(-0.05f, 0.05f), 0));
        }
    }
    //Call for the prefab sprites
    public void GetBonusMeats()
    {
        // Same as GetBonusBux, but from powerup button 3 to the first meat icon. powerupButtons
        // must have at least five entries for either call.
        for (int i = 0; i < meatSpriteDupeys.Length; i++)
        {
            meatSpriteDupeys[i].Activate(
                powerupsPanel.powerupButtons[3].transform.position + new Vector3(Random.Range(-0.05f, 0.05f), Random.Range(-0.05f, 0.05f), 0),
                FunkyTimer.time + (i * 0.02f),
                meatIcons[0].transform.position + new Vector3(Random.Range(-0.05f, 0.05f), Random.Range(-0.05f, 0.05f), 0));
        }
    }

    /// <summary>
    /// index must be within progressStarFills, or the array access throws.
    /// </summary>
    public void showProgressStar(int index)
    {
        progressStarFills[index].gameObject.SetActive(true);
    }

    public void hideProgressStar(int index)
    {
        progressStarFills[index].gameObject.SetActive(false);
    }

    public void hideAllProgressStars()
    {
        for (int i = 0; i < progressStarFills.Length; i++)
        {
            progressStarFills[i].gameObject.SetActive(false);
        }
    }

    // The pause game screen.
    private void InitializePauseScreen()
    {
        // Set star requirements.
        starReqs[0].text = GameManager.instance.levelManager.levelGoals.requiredMeatLbs1 + " " + Language.Get("meatUnits", "General Strings");
        starReqs[1].text = GameManager.instance.levelManager.levelGoals.requiredMeatLbs2 + " " + Language.Get("meatUnits", "General Strings");
        starReqs[2].text = GameManager.instance.levelManager.levelGoals.getGoalDesc();

        // Set level names.
        if (GameManager.instance.levelManager.whichShift == LevelManager.FarmShift.firstShift)
        {
            shiftName.text = Language.Get("first_shift", "Level Names");
        }
        else
        {
            shiftName.text = Language.Get("second_shift", "Level Names");
        }
        // The level title is looked up by locationID, but the description is keyed by the loaded
        // scene name.
        levelName.text = Language.Get(GameManager.instance.levelManager.locationID, "Level Names");
        levelDescription.text = Language.Get(Application.loadedLevelName, "Level Descriptions");

        // Set star visibility.
        int currStar = GameManager.instance.CurrStarCount();
        for (int i = 0; i < starsNotUnlocked.Length; i++)
        {
            starsNotUnlocked[i].SetActive(currStar <= i);
        }

        // Set hero stuff.
        if (PersistentData.activeHero == PersistentData.FarmHero.None)
        {
            NGUITools.SetActive(heroStuff, false);
            NGUITools.SetActive(heroStuffNone, true);
        }

        else
        {
            NGUITools.SetActive(heroStuff, true);
            NGUITools.SetActive(heroStuffNone, false);
            // heroType starts as "madScientist", so an active hero outside these five cases gets
            // that name and leaves the models as they were.
            string heroType = "madScientist";
            switch (PersistentData.activeHero)
            {
                case PersistentData.FarmHero.MadScientist:
                    heroType = "madScientist";
                    madScientistModel.SetActive(true);
                    drillSargeModel.SetActive(false);
                    drDoogieModel.SetActive(false);
                    loveGuruModel.SetActive(false);
                    captainBulkModel.SetActive(false);
                    break;
                case PersistentData.FarmHero.DrillSarge:
                    heroType = "drillSergeant";
                    madScientistModel.SetActive(false);
                    drillSargeModel.SetActive(true);
                    drDoogieModel.SetActive(false);
                    loveGuruModel.SetActive(false);
                    captainBulkModel.SetActive(false);
                    break;
                case PersistentData.FarmHero.DoctorDoogie:
                    heroType = "doctorDoogie";
                    madScientistModel.SetActive(false);
                    drillSargeModel.SetActive(false);
                    drDoogieModel.SetActive(true);
                    loveGuruModel.SetActive(false);
                    captainBulkModel.SetActive(false);
                    break;
                case PersistentData.FarmHero.Cherub:
                    heroType = "loveGuru";
                    madScientistModel.SetActive(false);
                    drillSargeModel.SetActive(false);
                    drDoogieModel.SetActive(false);
                    loveGuruModel.SetActive(true);
                    captainBulkModel.SetActive(false);
                    break;
                case PersistentData.FarmHero.CaptainBulk:
                    heroType = "captainBulk";
                    madScientistModel.SetActive(false);
                    drillSargeModel.SetActive(false);
                    drDoogieModel.SetActive(false);
                    loveGuruModel.SetActive(false);
                    captainBulkModel.SetActive(true);
                    break;
            }
            heroName.text = Language.Get(heroType, "FarmHeroes");
        }
    }

    public void toggleUIVisibility()
    {
        if (mainUIGroup.activeSelf)
        {
            mainUIGroup.SetActive(false);
        }
        else
        {
            mainUIGroup.SetActive(true);
        }
    }

    /// <summary>
    /// A coroutine that must be run with StartCoroutine. It sets timeScale to 1 and hides the main
    /// HUD, and each tween ignores timeScale, so the waits match the 0.5 s tween durations.
    /// </summary>
    public IEnumerator InitializeGameOverScreen()
    {
        Time.timeScale = 1f;
        mainUIGroup.SetActive(false);
        int stars = GameManager.instance.CurrStarCount();
        NGUITools.SetActive(gameOverPopup, true);

        gameOverStarReqs[0].text = GameManager.instance.levelManager.levelGoals.requiredMeatLbs1 + " " + Language.Get("meatUnits", "General Strings");
        gameOverStarReqs[1].text = GameManager.instance.levelManager.levelGoals.requiredMeatLbs2 + " " + Language.Get("meatUnits", "General Strings");
        gameOverStarReqs[2].text = GameManager.instance.levelManager.levelGoals.getGoalDesc();

        gameOverLevelName.text = Language.Get(GameManager.instance.levelManager.locationID, "Level Names");
        if (GameManager.instance.levelManager.whichShift == LevelManager.FarmShift.firstShift)
        {
            gameOverShiftName.text = Language.Get("first_shift", "Level Names");
        }
        else
        {
            gameOverShiftName.text = Language.Get("second_shift", "Level Names");
        }

        // The verdict stamp is hidden here and only shown after all star stamps have played.
        winLoseStamp.gameObject.SetActive(false);

        // Each stat is turned into a string by appending an empty string.
        towersBuiltLabel.text = GameManager.instance.towersBuilt + "";
        hiredHandsLabel.text = GameManager.instance.hiredHandsBought + "";
        relocationLabel.text = GameManager.instance.towersRelocated + "";
        murderbuxLabel.text = GameManager.instance.murderbux + "";
        meatCollectedLabel.text = GameManager.instance.meatbux + "";
        livestockLostLabel.text = GameManager.instance.livestockLost + "";
        
        // A zero-star result marks meat collected in red. When the third-star goal was missed, the
        // stat for that goal is also marked red. Sell and upgrade goals have no matching label
        // here, so nothing turns red for them.
        if (stars < 3)
        {
            if (stars == 0)
            {
                meatCollectedLabel.color = new Color(253f / 255f, 1f / 255f, 0f, 1f);
            }
            if (stars < 3 && !GameManager.instance.levelManager.levelGoals.isNonMeatGoalMet())
            {
                switch (GameManager.instance.levelManager.levelGoals.thirdStarRequirementType)
                {
                    case ThirdStarReq.EndTheLevelWithXOrMoreBux:
                        murderbuxLabel.color = new Color(253f/255f, 1f/255f, 0f, 1f);
                        break;
                    case ThirdStarReq.LoseXOrLessLivestock:
                        livestockLostLabel.color = new Color(253f / 255f, 1f / 255f, 0f, 1f);
                        break;
                    case ThirdStarReq.RelocateXOrLessTowers:
                        relocationLabel.color = new Color(253f / 255f, 1f / 255f, 0f, 1f);
                        break;
                    case ThirdStarReq.SellXOrLessTowers:
                        break;
                    case ThirdStarReq.UpgradeXOrMoreTowers:
                        break;
                    case ThirdStarReq.UseXOrLessHiredHands:
                        hiredHandsLabel.color = new Color(253f / 255f, 1f / 255f, 0f, 1f);
                        break;
                    case ThirdStarReq.UseXOrLessTowers:
                        towersBuiltLabel.color = new Color(253f / 255f, 1f / 255f, 0f, 1f);
                        break;
                }
            }
        }

        // Zero stars counts as a loss, which picks the rejected stamp, the lose-star sprite and no
        // starburst. Any star counts as a win.
        if (stars == 0)
        {
            JalvazoAudio.PlayAndForget("FC_LoseSting_V01");
            winLoseStamp.spriteName = "FCMenu_Rejected Stamp";
            winStars.gameObject.SetActive(false);
            loseStars.gameObject.SetActive(true);
            gameOverStarBurst.gameObject.SetActive(false);
        }
        else
        {
            JalvazoAudio.PlayAndForget("FC_WinSting_V01");
            winLoseStamp.spriteName = "FCMenu_Approved Stamp";
            winStars.gameObject.SetActive(true);
            loseStars.gameObject.SetActive(false);
            gameOverStarBurst.gameObject.SetActive(true);
        }

        // The end buttons stay hidden until the animation finishes, so they cannot be pressed
        // partway through.
        for (int i = 0; i < gameOverButtons.Length; i++)
        {
            gameOverButtons[i].SetActive(false);
        }
        for (int i = 0; i < gameOverStampers.Length; i++)
        {
            gameOverStampers[i].gameObject.SetActive(false);
        }

        // Only the first stars stampers are animated. Each drops from scale 10 to 0.333 in 0.5 s,
        // then its checkbox lights up and its goal text turns gold. winStars is updated every
        // pass, so with 2 stars it ends on "FCMenu_2 Star Rating". The full sequence then takes
        // about 2 × 0.5 s, plus 0.5 s for the verdict stamp.
        for (int i = 0; i < gameOverStampers.Length; i++)
        {
            if (i < stars)
            {
                winStars.spriteName = "FCMenu_" + (i + 1) + " Star Rating";
                gameOverStampers[i].gameObject.SetActive(true);
                gameOverStampers[i].transform.localScale = Vector3.one * 10;
                JalvazoAudio.PlayAndForget("GoldStar" + (i + 1));
                iTween.ScaleTo(gameOverStampers[i].gameObject, iTween.Hash("scale", Vector3.one * 0.333f, "time", 0.5f, "islocal", true, "ignoretimescale", true));
                yield return new WaitForSeconds(0.5f);
                gameOverCheckboxes[i].spriteName = "FCMenu_Objective Star_Active";
                gameOverStarReqs[i].color = new Color(246f/255f, 200f/255f, 56f/255f);
                gameOverStampers[i].gameObject.SetActive(false);
            }
        }

        // The verdict stamp shrinks from 2.5x to normal size with an ease-in. A camera shake and a
        // star sound then mark its landing.
        winLoseStamp.gameObject.SetActive(true);
        winLoseStamp.transform.localScale = Vector3.one * 2.5f;
        iTween.ScaleTo(winLoseStamp.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeInQuad, "ignoretimescale", true));
        yield return new WaitForSeconds(0.5f);

        JalvazoAudio.PlayAndForget("GoldStar1");
        iTween.ShakePosition(Camera.main.gameObject, new Vector3(0.5f, 0.5f, 0.5f), 0.3f);

        continueResetText.text = Language.Get("next");

        for (int i = 0; i < gameOverButtons.Length; i++)
        {
            gameOverButtons[i].SetActive(true);
        }
        yield return null;
    }

    public void GoToMenu()
    {
        // Sets up LoadScreen to return to level select and load the title scene, then goes through
        // LoadingLand. Callers set timeScale and levelToFocusOn first.
        LoadScreen.returningToLevelSelect = true;
        LoadScreen.levelToLoad = "TitleScreen_01";
        Application.LoadLevel("LoadingLand");
    }

    public void FadeUpFinalWaveLabel()
    {
        // Also marks the final wave as shown, and arms the 1.5 s countdown that Update uses to
        // call FadeOutFinalWaveLabel.
        GameManager.instance.showedFinalWave = true;
        timeToFadeOutFinalWaveLabel = 1.5f;
        TweenScale.Begin(finalWaveLabel.gameObject, 0.25f, Vector3.one);
    }

    public void FadeOutFinalWaveLabel()
    {
        // Shrinks the label to zero scale over 0.25 s rather than changing its alpha.
        TweenScale.Begin(finalWaveLabel.gameObject, 0.25f, Vector3.zero);
    }

    public void clearHelperLabel()
    {
        // Slides the helper holder down to y = -465 and clears its text. helperOut is reset so the
        // next setHelperLabel slides it back up.
        helperOut = false;
        helperLabel.text = string.Empty;
        iTween.MoveTo(helperHolder, iTween.Hash("position", new Vector3(0f, -465f, 0f), "islocal", true, "ignoretimescale", true, "time", 0.3f, "easetype", iTween.EaseType.easeInOutQuart));
    }

    public void setHelperLabel(string words)
    {
        helperLabel.text = words;
        // The slide-up to y = -337 only runs when the holder is not already out. Repeated calls
        // just replace the text and do not restart the tween.
        if (!helperOut)
        {
            iTween.MoveTo(helperHolder, iTween.Hash("position", new Vector3(0f, -337f, 0f), "islocal", true, "ignoretimescale", true, "time", 0.3f, "easetype", iTween.EaseType.easeInOutQuart));
        }
        helperOut = true;
    }

    public void setPauseTimeScale()
    {
        // Pausing slows the game to 0.25 rather than stopping it. The tweens elsewhere set
        // ignoretimescale for this reason.
        Time.timeScale = 0.25f;
    }
    //functions for early release:
    public void showEarlyReleaseButton(bool startingWave = false)
    {
        // The early-release button replaces the normal right tab. hideEarlyReleaseButton swaps
        // them back.
        releaseEarlyButton.SetActive(true);
        normalRightTab.SetActive(false);
        updateEarlyReleaseLabel(startingWave);
    }

    public void hideEarlyReleaseButton()
    {
        releaseEarlyButton.SetActive(false);
        normalRightTab.SetActive(true);
    }

    public void updateEarlyReleaseLabel(bool startingWave = false)
    {
        // When starting a wave, the reward text is cleared and the start-wave text shown.
        // Otherwise the current reward is shown, for example "+$25" when earlyReleaseMurderbux is
        // 25.
        if (startingWave)
        {
            releaseEarlyRewardLabel.text = string.Empty;
            releaseEarlyLabel.text = Language.Get("startWave", "General Strings");
        }
        else
        {
            releaseEarlyRewardLabel.text = "+$" + GameManager.instance.earlyReleaseMurderbux;
            releaseEarlyLabel.text = Language.Get("releaseEarly", "General Strings");
        }
    }

    public void pauseGame()
    {
        // The guard stops a second pause from re-running the screen setup and sound. The pause
        // screen is filled in each time it opens, so it shows the current star count and hero.
        if (!isPaused)
        {
            isPaused = true;
            pauseObject.SetActive(true);
            InitializePauseScreen();
            setPauseTimeScale();
            JalvazoAudio.PlayAndForget("HUDPause");
        }
    }

    public void unpauseGame()
    {
        // Has no isPaused guard, so calling it when not paused still resets timeScale to gameSpeed
        // and plays the unpause sound.
        isPaused = false;
        Time.timeScale = GameManager.instance.gameSpeed;
        NGUITools.SetActive(pauseObject, false);
        JalvazoAudio.PlayAndForget("HUDUnPause");
    }
}
