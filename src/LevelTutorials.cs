/*
 * Runs a level's scripted tutorial as an ordered list of Tutorial steps, with one step active at a
 * time, and blocks player input while a step is shown. Each frame, Update calls run() on the step
 * at activeTutorialIndex. The step waits for its start trigger, and then startTutorial sets up the
 * popup or helper label, the camera move, the time slow-down and the arrow. When run() later
 * reports completion, the index moves on. Game code finishes or advances steps through the static
 * completeTutorial, triggerTutorial and moveTutorial* calls, and asks the static can* queries
 * before letting an action through. The live component is shared through the static instance
 * field, and the skip and replay flags are kept in PizzaPrefs under keys built from the loaded
 * level name.
 */
using System;
using UnityEngine;

/// <summary>
/// A scene component reached through the static instance, which the static helpers below read. When
/// no instance is registered, the can* queries allow the action, the is* queries report false, and
/// the other static calls do nothing.
/// </summary>
public class LevelTutorials : MonoBehaviour
{
    /// <summary>
    /// The popup and both arrows are created lazily by the first step that needs them and are then
    /// reused by every later step. So only the popupPrefab of the first popup step that runs
    /// decides which popup is built.
    /// </summary>
    [HideInInspector]
    public TutorialPopup tutPop;
    [HideInInspector]
    public HelperArrow twoDArrow;
    [HideInInspector]
    public HelperArrow threeDArrow;
	public GameObject replayPopupPrefab;
    public GameObject twoDArrowPrefab;
    public GameObject threeDArrowPrefab;
    /// <summary>
    /// When set, Awake removes the tutorial for any level that already has at least one star
    /// according to LevelList.getStars.
    /// </summary>
    public bool skipTutorialIfBeatLevel;
    /// <summary>
    /// Returned by canReleaseEarly while any step remains in the list, whether or not that step is
    /// running.
    /// </summary>
    public bool allowEarlyRelease = true;
    /// <summary>
    /// How a step may begin. canStart polls only previousTutorialFinished, levelStarted,
    /// playerHasXMurderbux and bossIsXPercentFat. Every other trigger starts a step only when game
    /// code calls triggerTutorial with that value.
    /// </summary>
    public enum TutorialTriggers
    {
        levelStarted,
        previousTutorialFinished,
        chickenEntersFood,
        chickenEntersWater,
        playerHasXMurderbux,
        pigEntersFood,
        cowEntersFood,
        bossIntro,
        bossExplosionTriggered,
        bossGoesToSleep,
        bossIsXPercentFat
    }
    /// <summary>
    /// Tower kinds a step can require. The value any acts as a wildcard in CompleteTutorial,
    /// canSelectTower and canBuildTower.
    /// </summary>
    public enum TowerType
    {
        corn
        , water
        , hormone
        , antibiotics
        , geneto
        , flak
        , any
    }
    /// <summary>
    /// How startTutorial moves the camera. noMove and positionOnTowerType match none of its
    /// branches, so neither moves the camera.
    /// </summary>
    public enum CameraMove
    {
        noMove,
        positionOnTransform,
        positionOnTransformTranslate,
        positionOnTowerType,
        setCameraPositionAndRotation,
        setCameraPositionAndRotationTranslate,
        positionOnTransformFollowTranslate
    }
    
    /// <summary>
    /// One tutorial step as set up in the inspector. Its private flags are never reset, so each
    /// instance starts once, completes once, and from then on only reports completion.
    /// </summary>
    [System.Serializable]
    public class Tutorial
    {
        public TutorialType tutorialType;
        public TutorialTriggers startTrigger = TutorialTriggers.previousTutorialFinished;
        /// <summary>
        /// canStart counts this down in place, so the configured value is used up. For example, 1.5
        /// with a Time.deltaTime of 0.5 per call starts the step on the third poll.
        /// </summary>
        public float timeAfterLastTutorialToTrigger;
        public CameraMove camMoveType;
        public bool cameraIgnoresBounds;
        /// <summary>
        /// Can be replaced at start time by the transform passed to triggerTutorial.
        /// </summary>
        public Transform thingToFocusOn;
        public float zoomLevel;
        public Vector3 camPosition;
        public Vector3 camRotation;
        /// <summary>
        /// Duration passed only to the animated camera moves; the snap moves ignore it.
        /// </summary>
        public float camMoveTime = .5f;
        public HelperArrow.ArrowType arrowType;
        public GameObject arrowTarget;
        public HelperArrow.ArrowAnchorPoint arrowAnchorPoint;
        public float topAnchorOffset;
        public float bottomAnchorOffset;
        public float leftAnchorOffset;
        public float rightAnchorOffset;
        public TowerType towerType;
        /// <summary>
        /// Looked up in the Tutorial section for the helper label, or used as the popup's
        /// description key. With uniqueLocalizationOnPC set, the suffix _PC is appended first.
        /// </summary>
        public string localizationString;
        public string localizedPopupTitle;
        public Color arrowColor = Color.white;
        public int murderbuxNeeded;
        /// <summary>
        /// Threshold for bossIsXPercentFat. The boss's getFatPercentage must be strictly greater,
        /// so with 0.5 a value of exactly 0.5 does not start the step.
        /// </summary>
        public float bossFatPercent = .5f;
        /// <summary>
        /// When true, the step schedules PauseTime after pauseDelay seconds, and endTutorial
        /// restores the game speed.
        /// </summary>
        public bool pauseTime = true;
        /// <summary>
        /// While true, isRunning reports the step as running even before it starts and after it
        /// ends. The input gates therefore stay closed for as long as it is the active step.
        /// </summary>
        public bool lockOptionsWhileWaitingToStart = true;
        public GameObject popupPrefab;
        public float pauseDelay;
        /// <summary>
        /// Each of these flags keeps its camera or speed control usable while this step is running,
        /// in addition to the step whose type asks for that control.
        /// </summary>
        public bool canPanCamera;
        public bool canRotateCamera;
        public bool canZoomCamera;
        public bool canToggleCamera;
        public bool canToggleSpeed;
        public bool uniqueLocalizationOnPC;
        public bool hideArrow;
        /// <summary>
        /// Only non-popup steps clear the helper label, and only when this is set.
        /// </summary>
        public bool hideHelperLabel;
        public bool hidePopup;
        public bool isLastPopup;
        bool isComplete;
        bool hasStarted;
        bool up;
        bool down;
        bool left;
        bool right;
        /// <summary>
        /// Set once all the required camera directions have been reported. run then waits out
        /// waitTimeForCamControlComplete, counted in FunkyTimer.funkyTime, before ending the step.
        /// </summary>
        bool camControlsFinished;
        float waitTimeForCamControlComplete = 1.2f;

        /// <summary>
        /// Polled by run every frame while this is the active, unstarted step. Its countdown
        /// therefore only begins once Update has moved the index past every earlier step.
        /// </summary>
        public bool canStart()
        {
            switch(startTrigger)
            {
                // previousTutorialFinished and levelStarted behave the same here; both just wait
                // out the delay.
                case TutorialTriggers.previousTutorialFinished:
                    timeAfterLastTutorialToTrigger -= Time.deltaTime;
                    if (timeAfterLastTutorialToTrigger <= 0)
                        return true;
                    break;
                case TutorialTriggers.levelStarted:
                    timeAfterLastTutorialToTrigger -= Time.deltaTime;
                    if (timeAfterLastTutorialToTrigger <= 0)
                        return true;
                    break;
                // Checked every frame, so the step starts on the first frame the balance reaches
                // the amount. With murderbuxNeeded of 100, a balance of exactly 100 is enough.
                case TutorialTriggers.playerHasXMurderbux:
                    return GameManager.instance.murderbux >= murderbuxNeeded;
                // These triggers never start the step by polling; they wait for triggerTutorial.
                case TutorialTriggers.chickenEntersFood:
                    break;
                case TutorialTriggers.chickenEntersWater:
                    break;
                case LevelTutorials.TutorialTriggers.bossIsXPercentFat:
                    // A level without a boss never meets this trigger.
                    if (null != GameManager.instance.levelManager.bossMan && GameManager.instance.levelManager.bossMan.getFatPercentage() > bossFatPercent)
                    {
                        return true;
                    }
                    break;
            }
            return false;
        }
        /// <summary>
        /// Called from run once canStart passes, or directly by TriggerTutorial. hasStarted is set
        /// first, so from here on run and TriggerTutorial both treat the step as started.
        /// </summary>
        public void startTutorial()
        {
            hasStarted = true;
            switch(tutorialType)
            {
                case TutorialType.popupMessage:
                    // Parented to the parent of the UI manager's pause object, and created only by
                    // the first popup step that runs.
                    if (null == LevelTutorials.instance.tutPop)
                    {
                        LevelTutorials.instance.tutPop = NGUITools.AddChild(GameManager.instance.uiManager.pauseObject.transform.parent.gameObject, popupPrefab).GetComponent<TutorialPopup>();
                        
                    }
                    if (uniqueLocalizationOnPC)
                    {
                        LevelTutorials.instance.tutPop.descLocString = localizationString + "_PC";
                    }
                    else
                    {
                        LevelTutorials.instance.tutPop.descLocString = localizationString;
                    }

                    LevelTutorials.instance.tutPop.headingLocString = localizedPopupTitle;
                    // isLastPopup and hidePopup are passed to the popup unchanged; what they do is
                    // up to TutorialPopup.
                    LevelTutorials.instance.tutPop.setup(isLastPopup, hidePopup);
                    break;
                // The build, upgrade, purchase, sell and relocate steps refresh their panel's
                // button sprites at the moment this step starts.
                case TutorialType.buildSpecificTower:
                    TowerSelectionPanel.instance.updateButtonSprites();
                    break;
                case TutorialType.panCamera:
                    break;
                case TutorialType.rotateCamera:
                    break;
                case TutorialType.tapSpeedToggleButton:
                    break;
                case TutorialType.tapCameraToggleButton:
                    break;
                case TutorialType.tapSpecificTowerType:
                    break;
                case TutorialType.tapTowerPlacement:
                    break;
                case TutorialType.tapWaveReleaseButton:
                    break;
                case TutorialType.upgradeSelectedTower:
                    TowerUpgradeSelectionPanel.instance.updateButtonSprites();
                    break;
                case TutorialType.zoomCamera:
                    break;
                case TutorialType.purchaseSecurity:
                    TowerUpgradeSelectionPanel.instance.updateButtonSprites();
                    break;
                case TutorialType.purchaseProdder:
                    TowerUpgradeSelectionPanel.instance.updateButtonSprites();
                    break;
                case TutorialType.sellTower:
                    TowerUpgradeSelectionPanel.instance.updateButtonSprites();
                    break;
                case TutorialType.selectRelocateOption:
                    TowerUpgradeSelectionPanel.instance.updateButtonSprites();
                    break;
                case TutorialType.openPowerupMenu:
                    break;
                case TutorialType.closePowerupMenu:
                    break;
                // If the stored duplicator count is zero or below, it is set to 1 before the
                // duplicator is preselected in the panel.
                case TutorialType.confirmDuplicatorPowerup:
                    if (PizzaPrefs.GetInt("DuplicatorsOwned", 0) <= 0)
                    {
                        PizzaPrefs.SetInt("DuplicatorsOwned", 1);
                    }
                    PowerupsPanel.powerupsPanel.selectedPowerup = PowerupsPanel.SelectedPowerup.Duplicator;
                    PowerupsPanel.powerupsPanel.refresh();
                    break;
                // Each powerup confirm step preselects its own powerup and refreshes the panel;
                // only the duplicator step also changes the owned count.
                case TutorialType.confirmCornBombPowerup:
                    PowerupsPanel.powerupsPanel.selectedPowerup = PowerupsPanel.SelectedPowerup.FatBomb;
                    PowerupsPanel.powerupsPanel.refresh();
                    break;
                case TutorialType.confirmMeatBarrelPowerup:
                    PowerupsPanel.powerupsPanel.selectedPowerup = PowerupsPanel.SelectedPowerup.MeatBarrel;
                    PowerupsPanel.powerupsPanel.refresh();
                    break;
                case TutorialType.confirmMurderbuxBagPowerup:
                    PowerupsPanel.powerupsPanel.selectedPowerup = PowerupsPanel.SelectedPowerup.MurderBuxBag;
                    PowerupsPanel.powerupsPanel.refresh();
                    break;
                case TutorialType.confirmPenPowerup:
                    PowerupsPanel.powerupsPanel.selectedPowerup = PowerupsPanel.SelectedPowerup.Pen;
                    PowerupsPanel.powerupsPanel.refresh();
                    break;
                case TutorialType.tapTowerWithProdder:
                    break;
                case TutorialType.tapTowerWithSecurity:
                    break;

            }

            // positionOnTransform snaps to the target when one is set, but applies zoomLevel even
            // without a target. The translate variants do nothing when there is no target.
            if (camMoveType == CameraMove.positionOnTransform)
            {
                if (null != thingToFocusOn)
                {
                    GameManager.instance.gameCamera.GetComponent<GameCamera>().centerOnLocation(thingToFocusOn.position);
                }
                GameManager.instance.gameCamera.GetComponent<GameCamera>().setZoom(zoomLevel);
            }else if (camMoveType == CameraMove.positionOnTransformTranslate)
            {
                if (null != thingToFocusOn)
                {
                    GameManager.instance.gameCamera.GetComponent<GameCamera>().moveCenterOnLocation(thingToFocusOn.position, zoomLevel, camMoveTime);
                }
            }
            else if (camMoveType == CameraMove.positionOnTransformFollowTranslate)
            {
                if (null != thingToFocusOn)
                {
                    // The follow is stopped in endTutorial, and only for this move type.
                    GameManager.instance.gameCamera.GetComponent<GameCamera>().moveCenterOnTransformToFollow(thingToFocusOn, zoomLevel, camMoveTime);
                }
            }
            else if (camMoveType == CameraMove.setCameraPositionAndRotation)
            {
                GameManager.instance.gameCamera.GetComponent<GameCamera>().setCameraLocationAndRotation(camPosition, camRotation);
                GameManager.instance.gameCamera.GetComponent<GameCamera>().setZoom(zoomLevel);
            }else if (camMoveType == CameraMove.setCameraPositionAndRotationTranslate)
            {
                // Animated move to the configured position, rotation and zoom over camMoveTime.
                GameManager.instance.gameCamera.GetComponent<GameCamera>().moveToCameraLocationAndRotation(camPosition,camRotation,zoomLevel,camMoveTime);
            }

            // Popup steps show their text in the popup; every other step writes its text to the
            // helper label.
            if (tutorialType != TutorialType.popupMessage)
            {
                if (uniqueLocalizationOnPC)
                {
                    GameManager.instance.uiManager.setHelperLabel(Language.Get(localizationString + "_PC", "Tutorial"));
                }
                else
                {
                    GameManager.instance.uiManager.setHelperLabel(Language.Get(localizationString, "Tutorial"));
                }
            }

            // The slow-down is delayed by pauseDelay through Invoke on the LevelTutorials
            // component.
            if (pauseTime)
            {
                LevelTutorials.instance.PauseTimeWithDelay(pauseDelay);
            }

            // Bounds are lifted here and restored in endTutorial, unless the next step carries on
            // with an unbounded camera.
            if (cameraIgnoresBounds)
            {
                GameManager.instance.gameCamera.GetComponent<GameCamera>().makeIgnoreBounds();
            }

            // Arrow types other than twoD and threeD create or move no arrow. The 2D arrow lives
            // under the UI tutorial panel and the 3D arrow under the GameManager object. Each is
            // reused and re-aimed with Setup for every step that uses it.
            switch(arrowType)
            {
                case HelperArrow.ArrowType.twoD:
                        if(null == LevelTutorials.instance.twoDArrow)
                        {
                            LevelTutorials.instance.twoDArrow = NGUITools.AddChild(GameManager.instance.uiManager.tutorialPanel, LevelTutorials.instance.twoDArrowPrefab).GetComponent<HelperArrow>();
                        }
                        LevelTutorials.instance.twoDArrow.Setup(arrowTarget, arrowAnchorPoint, topAnchorOffset, bottomAnchorOffset, leftAnchorOffset, rightAnchorOffset, arrowColor);
                    break;
                case HelperArrow.ArrowType.threeD:
                    if (null == LevelTutorials.instance.threeDArrow)
                    {
                        LevelTutorials.instance.threeDArrow = NGUITools.AddChild(GameManager.instance.gameObject, LevelTutorials.instance.threeDArrowPrefab).GetComponent<HelperArrow>();
                    }
                    LevelTutorials.instance.threeDArrow.Setup(arrowTarget, arrowAnchorPoint, topAnchorOffset, bottomAnchorOffset, leftAnchorOffset, rightAnchorOffset, arrowColor);
                    break;
            }
        }

        /// <summary>
        /// Marks the step complete; the index itself advances on the next Update, when run returns
        /// true. Reached from run after the camera-control wait, or from CompleteTutorial.
        /// </summary>
        public void endTutorial()
        {
            isComplete = true;
            if(TutorialType.popupMessage != tutorialType && hideHelperLabel)
            {
                GameManager.instance.uiManager.clearHelperLabel();
            }

            // Cancelling the pending PauseTime first stops a delayed slow-down from firing after
            // the step is over; timeScale then goes back to GameManager.gameSpeed.
            if (pauseTime)
            {
                LevelTutorials.instance.CancelPauseInvoke();
                Time.timeScale = GameManager.instance.gameSpeed;
            }
            if (camMoveType == CameraMove.positionOnTransformFollowTranslate)
            {
                GameManager.instance.gameCamera.GetComponent<GameCamera>().stopFollowing();
            }

            if (cameraIgnoresBounds)
            {
                // Only a next step that starts straight after this one (previousTutorialFinished)
                // and also ignores bounds keeps the camera unbounded. The early return also skips
                // the arrow hiding below.
                if (LevelTutorials.instance.activeTutorialIndex + 1 < LevelTutorials.instance.tutorials.Length
                    && LevelTutorials.instance.tutorials[LevelTutorials.instance.activeTutorialIndex + 1].cameraIgnoresBounds
                    && LevelTutorials.instance.tutorials[LevelTutorials.instance.activeTutorialIndex+1].startTrigger == LevelTutorials.TutorialTriggers.previousTutorialFinished)
                {
                    //the next upcoming tutorial needs to ignore bounds too.
                    return;
                }
                GameManager.instance.gameCamera.GetComponent<GameCamera>().stopIgnoringBounds();
            }

            // Both shared arrows are hidden, whichever one this step used. When hideArrow is
            // false, the arrow stays visible into the next step.
            if (null != LevelTutorials.instance.twoDArrow && hideArrow)
            {
                LevelTutorials.instance.twoDArrow.gameObject.SetActive(false);
            }
            if (null != LevelTutorials.instance.threeDArrow && hideArrow)
            {
                LevelTutorials.instance.threeDArrow.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Drives one step per frame and returns true only on frames after the step has completed,
        /// which tells Update to advance. An unstarted step always returns false, even on the frame
        /// it starts.
        /// </summary>
        public bool run()
        {
            if (!hasStarted)
            {
                if (canStart())
                {
                    startTutorial();
                }
                return false;
            }
            else
            {
                // Once complete, returns true without repeating any of the end work.
                if (isComplete)
                {
                    return true;
                }else
                {
                    // Only the camera-control steps finish from inside run; every other step ends
                    // through endTutorial called from outside.
                    if (camControlsFinished)
                    {
                        // Example: at a funkyTime of 0.5 per frame, the 1.2 wait runs 0.7, 0.2,
                        // -0.3 and ends the step on the third frame after the controls finish.
                        waitTimeForCamControlComplete -= FunkyTimer.funkyTime;
                        if (waitTimeForCamControlComplete <= 0)
                        {
                            endTutorial();
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Used by isTutorialUp and by every can* gate except canReleaseEarly. Without the lock, a
        /// step counts as running only between startTutorial and endTutorial.
        /// </summary>
        public bool isRunning()
        {
            if (lockOptionsWhileWaitingToStart)
                return true;
            return hasStarted && !isComplete;
        }
        /// <summary>
        /// Lets TriggerTutorial ignore triggers for a step that has already begun.
        /// </summary>
        public bool isStarted()
        {
            return hasStarted;
        }

        /// <summary>
        /// Direction flags only build up; reporting the same direction twice changes nothing.
        /// </summary>
        public void movedUp()
        {
            up = true;
            checkCameraControlCompletion();
        }
        public void movedDown()
        {
            down = true;
            checkCameraControlCompletion();
        }
        public void movedLeft()
        {
            left = true;
            checkCameraControlCompletion();
        }
        public void movedRight()
        {
            right = true;
            checkCameraControlCompletion();
        }

        /// <summary>
        /// Pan and rotate steps need all four directions reported at least once. Zoom steps need
        /// only up and down, so left and right are recorded but ignored. Other step types never
        /// finish this way.
        /// </summary>
        void checkCameraControlCompletion()
        {
            if (tutorialType == TutorialType.panCamera || tutorialType == TutorialType.rotateCamera)
            {
                if (up && down && left && right)
                {
                    camControlsFinished = true;
                }
            }else if (tutorialType == TutorialType.zoomCamera)
            {
                if (up && down)
                {
                    camControlsFinished = true;
                }
            }
        }
    }

    /// <summary>
    /// What the player must do to finish a step. CompleteTutorial and the can* gates compare
    /// against the active step's value.
    /// </summary>
    [System.Serializable]
    public enum TutorialType
    {
        popupMessage,
        tapTowerPlacement,
        buildSpecificTower,
        tapSpecificTowerType,
        upgradeSelectedTower,
        tapWaveReleaseButton,
        panCamera,
        rotateCamera,
        zoomCamera,
        tapCameraToggleButton,
        tapSpeedToggleButton,
        purchaseProdder,
        purchaseSecurity,
        sellTower,
        selectRelocateOption,
        tapTowerPlacementToRelocate,
        openPowerupMenu,
        closePowerupMenu,
        confirmDuplicatorPowerup,
        confirmCornBombPowerup,
        confirmPenPowerup,
        confirmMeatBarrelPowerup,
        confirmMurderbuxBagPowerup,
        tapTowerWithProdder,
        tapTowerWithSecurity
    }

    /// <summary>
    /// Steps in play order. activeTutorialIndex walks from 0 to tutorials.Length; once it reaches
    /// Length, the can* gates allow everything and the is* queries report false.
    /// </summary>
    [SerializeField]
    public Tutorial[] tutorials;
    public int activeTutorialIndex = 0;
    /// <summary>
    /// 1 while the skip-or-replay prompt is open; Update does nothing until ReplayTutorial sets it
    /// back to 0.
    /// </summary>
    int isReplay = 0;

    /// <summary>
    /// Set in Awake only when the tutorial is not skipped, and cleared in OnDestroy.
    /// </summary>
    public static LevelTutorials instance;
    
    /// <summary>
    /// Runs before any step. A level with the stored skip flag, or a level that already has a star
    /// when skipTutorialIfBeatLevel is set, destroys the whole object before instance is
    /// registered.
    /// </summary>
    void Awake()
    {
        int shouldSkipTutorial = (PizzaPrefs.GetInt(Application.loadedLevelName + "Skip",0));
		if ((skipTutorialIfBeatLevel && LevelList.getStars(Application.loadedLevelName) > 0) || shouldSkipTutorial == 1)
		{
			Destroy(this.gameObject);
			return;
		}

		// The replay flag is only read here; this component never writes it.
		isReplay = (PizzaPrefs.GetInt(Application.loadedLevelName + "Replay",0));
        instance = this;
    }
	/// <summary>
	/// On a replay, asks whether to skip. The yes callback is CancelTutorial, which stores the skip
	/// flag for this level. The no callback is ReplayTutorial, which lets Update run the steps.
	/// </summary>
	void Start()
	{
		if(isReplay == 1)
		{
		    string title = Language.Get("skipTutorial", "General Strings");
		    string desc = Language.Get("wouldYouLikeToSkipTutorial", "General Strings");
		    
		    string yesText = Language.Get("yes", "General Strings");
		    string noText = Language.Get("no", "General Strings");
		    
		    string yesDesc = Language.Get("skipTutorialDescription", "General Strings");
		    string noDesc = Language.Get("dontSkipTutorialDescription", "General Strings");
		    
		    MainMenuPopup.Show(title, desc, PopupStyle.OKCancel, CancelTutorial, yesText, yesDesc, ReplayTutorial, noText, noDesc);
		}
	}

    /// <summary>
    /// Clearing instance sends every static helper to its no-tutorial default.
    /// </summary>
    void OnDestroy()
    {
        instance = null;
    }
    // Update is called once per frame
    void Update()
    {
        // While the replay prompt is unanswered, no step is polled, so no countdown advances.
        if(isReplay == 1)
        {
            return;
        }
        // At most one step advances per frame. The index stops at tutorials.Length and is never
        // decreased.
        if(activeTutorialIndex < tutorials.Length && tutorials[activeTutorialIndex].run())
        {
            activeTutorialIndex++;
        }
    }
	public void ReplayTutorial()
	{
		isReplay = 0;
	}
	/// <summary>
	/// The stored skip flag makes every later Awake in this level destroy the tutorial as well.
	/// </summary>
	public void CancelTutorial()
	{
		PizzaPrefs.SetInt(Application.loadedLevelName + "Skip",1);
		Destroy(this.gameObject);
	}
    /// <summary>
    /// The delay is in seconds through MonoBehaviour.Invoke. A second call schedules another
    /// PauseTime without cancelling the first.
    /// </summary>
    public void PauseTimeWithDelay(float delay)
    {
        Invoke("PauseTime", delay);
    }
    /// <summary>
    /// Cancels every pending PauseTime call, not only the latest one.
    /// </summary>
    public void CancelPauseInvoke()
    {
        if(IsInvoking("PauseTime"))
        {
            CancelInvoke("PauseTime");
        }
    }
    /// <summary>
    /// Slows the game to a quarter of normal speed rather than stopping it; endTutorial puts the
    /// speed back.
    /// </summary>
    public void PauseTime()
    {
        Time.timeScale = 0.25f;
    }

    /// <summary>
    /// Ends the active step only when its type matches. The default tower type is antibiotics, so a
    /// caller that leaves it out completes a specific-tower step only if that step wants
    /// antibiotics or any.
    /// </summary>
    public static void completeTutorial(TutorialType tutType, TowerType towType = TowerType.antibiotics )
    {
        if(null != instance)instance.CompleteTutorial(tutType, towType);
    }
    void CompleteTutorial(TutorialType tutType, TowerType towType = TowerType.antibiotics)
    {
        if (activeTutorialIndex < tutorials.Length)
        {
            // The step's started state is not checked, so a matching call can end a step that is
            // still waiting for its trigger. run then still starts that step once its trigger
            // fires and reports completion on the following frame.
            TutorialType type = tutorials[activeTutorialIndex].tutorialType;
            if(type == tutType)
            {
                // Only the two specific-tower step types also compare tower types; every other
                // matching type ends at once.
                if(type == TutorialType.tapSpecificTowerType || type == TutorialType.buildSpecificTower)
                {
                    if (tutorials[activeTutorialIndex].towerType == TowerType.any || towType == tutorials[activeTutorialIndex].towerType)
                    {
                        tutorials[activeTutorialIndex].endTutorial();
                    }
                }else
                {
                    tutorials[activeTutorialIndex].endTutorial();
                }
            }
        }
    }

    /// <summary>
    /// The four move wrappers pass a camera direction only to an active step of the given type,
    /// whether or not it has started.
    /// </summary>
    public static void moveTutorialUp(TutorialType tutType)
    {
        if (null != instance) instance.MoveTutorialUp(tutType);
    }
    void MoveTutorialUp(TutorialType tutType)
    {
        if (activeTutorialIndex < tutorials.Length)
        {
            TutorialType type = tutorials[activeTutorialIndex].tutorialType;
            if (type == tutType)
            {
                tutorials[activeTutorialIndex].movedUp();
            }
        }
    }
    public static void moveTutorialDown(TutorialType tutType)
    {
        if (null != instance) instance.MoveTutorialDown(tutType);
    }
    void MoveTutorialDown(TutorialType tutType)
    {
        if (activeTutorialIndex < tutorials.Length)
        {
            TutorialType type = tutorials[activeTutorialIndex].tutorialType;
            if (type == tutType)
            {
                tutorials[activeTutorialIndex].movedDown();
            }
        }
    }
    public static void moveTutorialLeft(TutorialType tutType)
    {
        if (null != instance) instance.MoveTutorialLeft(tutType);
    }
    void MoveTutorialLeft(TutorialType tutType)
    {
        if (activeTutorialIndex < tutorials.Length)
        {
            TutorialType type = tutorials[activeTutorialIndex].tutorialType;
            if (type == tutType)
            {
                tutorials[activeTutorialIndex].movedLeft();
            }
        }
    }
    public static void moveTutorialRight(TutorialType tutType)
    {
        if (null != instance) instance.MoveTutorialRight(tutType);
    }
    void MoveTutorialRight(TutorialType tutType)
    {
        if (activeTutorialIndex < tutorials.Length)
        {
            TutorialType type = tutorials[activeTutorialIndex].tutorialType;
            if (type == tutType)
            {
                tutorials[activeTutorialIndex].movedRight();
            }
        }
    }
    /// <summary>
    /// Starts the active step at once when its startTrigger matches, skipping canStart and its
    /// delay. A step that has already started ignores the call.
    /// </summary>
    public static void triggerTutorial(TutorialTriggers trigger, Transform focusTransform = null)
    {
        if (null != instance) instance.TriggerTutorial(trigger,focusTransform);
    }
    void TriggerTutorial(TutorialTriggers trigger, Transform focusTransform = null)
    {
        if (activeTutorialIndex < tutorials.Length)
        {
            if (tutorials[activeTutorialIndex].isStarted())
                return;

            if (tutorials[activeTutorialIndex].startTrigger == trigger)
            {
                // A passed transform replaces thingToFocusOn before startTutorial runs, so the
                // camera move targets it.
                if (null != focusTransform)
                {
                    tutorials[activeTutorialIndex].thingToFocusOn = focusTransform;
                }
                tutorials[activeTutorialIndex].startTutorial();
            }
        }
    }

    //--============STATIC UTILITY==========
    public static bool isTutorialUp()
    {
        // Reports the active step's isRunning. With the default lock, that is true for the whole
        // time a locking step is the active one.
        if (null == instance)
            return false;

        if (instance.activeTutorialIndex < instance.tutorials.Length)
        {
            return instance.tutorials[instance.activeTutorialIndex].isRunning();
        }

        return false;
    }
    /// <summary>
    /// True whenever the active step is a popup step, whether it has not started yet or has already
    /// finished.
    /// </summary>
    public static bool isPopupUp()
    {
        if (null == instance)
        {
            return false;
        }
        if (instance.activeTutorialIndex < instance.tutorials.Length)
        {
            return instance.tutorials[instance.activeTutorialIndex].tutorialType == TutorialType.popupMessage;
        }
        return false;
    }
    /// <summary>
    /// The can* gates share one rule. With no instance, past the last step, or with the active step
    /// not running, the action is allowed; otherwise only the action the active step asks for is
    /// allowed.
    /// </summary>
    public static bool canSelectTowerPlacement()
    {
        if (null == instance)
            return true;

        if (instance.activeTutorialIndex < instance.tutorials.Length)
        {
            TutorialType type = instance.tutorials[instance.activeTutorialIndex].tutorialType;

            if (!instance.tutorials[instance.activeTutorialIndex].isRunning())
                return true;

            return (type == TutorialType.tapTowerPlacement);
        }
        return true;
    }
    /// <summary>
    /// Example: if a running tapSpecificTowerType step wants water, canSelectTower(water) is true
    /// and canSelectTower(corn) is false. If it wants any, both are true. A running step of any
    /// other type outside these three returns false.
    /// </summary>
    public static bool canSelectTower(TowerType type)
    {
        if (null == instance)
            return true;

        
        if (instance.activeTutorialIndex < instance.tutorials.Length)
        {
            if (!instance.tutorials[instance.activeTutorialIndex].isRunning())
                return true;

            TutorialType tutType = instance.tutorials[instance.activeTutorialIndex].tutorialType;

            if(tutType == TutorialType.tapSpecificTowerType || tutType == TutorialType.tapTowerWithProdder || tutType == TutorialType.tapTowerWithSecurity)
            {
                TowerType allowedType = instance.tutorials[instance.activeTutorialIndex].towerType;
                if (allowedType == TowerType.any)
                    return true;
                return allowedType == type;
            }
            return false;
        }
        return true;
    }
    /// <summary>
    /// Unlike the other gates, this one allows selection under every step type except
    /// tapTowerWithProdder.
    /// </summary>
    public static bool canSelectTowerWithoutProdder()
    {
        if (null == instance)
            return true;

        if (instance.activeTutorialIndex < instance.tutorials.Length)
        {
            if (!instance.tutorials[instance.activeTutorialIndex].isRunning())
                return true;

            TutorialType tutType = instance.tutorials[instance.activeTutorialIndex].tutorialType;

            return tutType != TutorialType.tapTowerWithProdder;
        }
        return true;
    }
    /// <summary>
    /// Mirrors canSelectTowerWithoutProdder, blocking only during a running tapTowerWithSecurity
    /// step.
    /// </summary>
    public static bool canSelectTowerWithoutSecurity()
    {
        if (null == instance)
            return true;

        if (instance.activeTutorialIndex < instance.tutorials.Length)
        {
            if (!instance.tutorials[instance.activeTutorialIndex].isRunning())
                return true;

            TutorialType tutType = instance.tutorials[instance.activeTutorialIndex].tutorialType;

            return tutType != TutorialType.tapTowerWithSecurity;
        }
        return true;
    }
    /// <summary>
    /// Only a running buildSpecificTower step permits building, and then only its towerType, unless
    /// that is any.
    /// </summary>
    public static bool canBuildTower(TowerType type)
    {
        if (null == instance)
            return true;

        if (instance.activeTutorialIndex < instance.tutorials.Length)
        {
            if (!instance.tutorials[instance.activeTutorialIndex].isRunning())
                return true;

            TutorialType tutType = instance.tutorials[instance.activeTutorialIndex].tutorialType;

            if (tutType == TutorialType.buildSpecificTower)
            {
                TowerType allowedType = instance.tutorials[instance.activeTutorialIndex].towerType;
                if(allowedType == TowerType.any)
                    return true;
                return allowedType == type;
            }
            return false;
        }
        return true;
    }
    /// <summary>
    /// Example: while a running popupMessage step is active, canUpgradeTower returns false. It
    /// returns true once that step ends with its lock off, or once the index moves on.
    /// </summary>
    public static bool canUpgradeTower()
    {
        if (null == instance)
            return true;

        if (instance.activeTutorialIndex < instance.tutorials.Length)
        {
            if (!instance.tutorials[instance.activeTutorialIndex].isRunning())
                return true;

            TutorialType tutType = instance.tutorials[instance.activeTutorialIndex].tutorialType;

            return (tutType == TutorialType.upgradeSelectedTower);
        }
        return true;
    }
    public static bool canPurchaseProdder()
    {
        if (null == instance)
            return true;

        if (instance.activeTutorialIndex < instance.tutorials.Length)
        {
            if (!instance.tutorials[instance.activeTutorialIndex].isRunning())
                return true;

            TutorialType tutType = instance.tutorials[instance.activeTutorialIndex].tutorialType;

            return (tutType == TutorialType.purchaseProdder);
        }
        return true;
    }
    public static bool canPurchaseSecurity()
    {
        if (null == instance)
            return true;

        if (instance.activeTutorialIndex < instance.tutorials.Length)
        {
            if (!instance.tutorials[instance.activeTutorialIndex].isRunning())
                return true;

            TutorialType tutType = instance.tutorials[instance.activeTutorialIndex].tutorialType;

            return (tutType == TutorialType.purchaseSecurity);
        }
        return true;
    }
    public static bool canSellTower()
    {
        if (null == instance)
            return true;

        if (instance.activeTutorialIndex < instance.tutorials.Length)
        {
            if (!instance.tutorials[instance.activeTutorialIndex].isRunning())
                return true;

            TutorialType tutType = instance.tutorials[instance.activeTutorialIndex].tutorialType;

            return (tutType == TutorialType.sellTower);
        }
        return true;
    }
    public static bool canChooseRelocateOption()
    {
        if (null == instance)
            return true;

        if (instance.activeTutorialIndex < instance.tutorials.Length)
        {
            if (!instance.tutorials[instance.activeTutorialIndex].isRunning())
                return true;

            TutorialType tutType = instance.tutorials[instance.activeTutorialIndex].tutorialType;

            return (tutType == TutorialType.selectRelocateOption);
        }
        return true;
    }
    /// <summary>
    /// tapTowerPlacementToRelocate has no case in startTutorial, so such a step only sets up its
    /// camera, label, pause and arrow.
    /// </summary>
    public static bool canTapToRelocate()
    {
        if (null == instance)
            return true;

        if (instance.activeTutorialIndex < instance.tutorials.Length)
        {
            if (!instance.tutorials[instance.activeTutorialIndex].isRunning())
                return true;

            TutorialType tutType = instance.tutorials[instance.activeTutorialIndex].tutorialType;

            return (tutType == TutorialType.tapTowerPlacementToRelocate);
        }
        return true;
    }
    public static bool canTapStartWave()
    {
        if (null == instance)
            return true;

        if (instance.activeTutorialIndex < instance.tutorials.Length)
        {
            if (!instance.tutorials[instance.activeTutorialIndex].isRunning())
                return true;

            TutorialType tutType = instance.tutorials[instance.activeTutorialIndex].tutorialType;

            return (tutType == TutorialType.tapWaveReleaseButton);
        }
        return true;
    }
    public static bool canOpenPowerups()
    {
        if (null == instance)
            return true;

        if (instance.activeTutorialIndex < instance.tutorials.Length)
        {
            if (!instance.tutorials[instance.activeTutorialIndex].isRunning())
                return true;

            TutorialType tutType = instance.tutorials[instance.activeTutorialIndex].tutorialType;

            return (tutType == TutorialType.openPowerupMenu);
        }
        return true;
    }
    public static bool canClosePowerups()
    {
        if (null == instance)
            return true;

        if (instance.activeTutorialIndex < instance.tutorials.Length)
        {
            if (!instance.tutorials[instance.activeTutorialIndex].isRunning())
                return true;

            TutorialType tutType = instance.tutorials[instance.activeTutorialIndex].tutorialType;

            return (tutType == TutorialType.closePowerupMenu);
        }
        return true;
    }
    /// <summary>
    /// Each powerup gate opens only for its own confirm step. During a duplicator step, the pen,
    /// corn bomb, meat barrel and murderbux bag confirms stay closed.
    /// </summary>
    public static bool canConfirmDuplicator()
    {
        if (null == instance)
            return true;

        if (instance.activeTutorialIndex < instance.tutorials.Length)
        {
            if (!instance.tutorials[instance.activeTutorialIndex].isRunning())
                return true;

            TutorialType tutType = instance.tutorials[instance.activeTutorialIndex].tutorialType;

            return (tutType == TutorialType.confirmDuplicatorPowerup);
        }
        return true;
    }
    public static bool canConfirmPen()
    {
        if (null == instance)
            return true;

        if (instance.activeTutorialIndex < instance.tutorials.Length)
        {
            if (!instance.tutorials[instance.activeTutorialIndex].isRunning())
                return true;

            TutorialType tutType = instance.tutorials[instance.activeTutorialIndex].tutorialType;

            return (tutType == TutorialType.confirmPenPowerup);
        }
        return true;
    }
    public static bool canConfirmCornBomb()
    {
        if (null == instance)
            return true;

        if (instance.activeTutorialIndex < instance.tutorials.Length)
        {
            if (!instance.tutorials[instance.activeTutorialIndex].isRunning())
                return true;

            TutorialType tutType = instance.tutorials[instance.activeTutorialIndex].tutorialType;

            return (tutType == TutorialType.confirmCornBombPowerup);
        }
        return true;
    }
    public static bool canConfirmMeatBarrel()
    {
        if (null == instance)
            return true;

        if (instance.activeTutorialIndex < instance.tutorials.Length)
        {
            if (!instance.tutorials[instance.activeTutorialIndex].isRunning())
                return true;

            TutorialType tutType = instance.tutorials[instance.activeTutorialIndex].tutorialType;

            return (tutType == TutorialType.confirmMeatBarrelPowerup);
        }
        return true;
    }
    public static bool canConfirmMurderbuxBag()
    {
        if (null == instance)
            return true;

        if (instance.activeTutorialIndex < instance.tutorials.Length)
        {
            if (!instance.tutorials[instance.activeTutorialIndex].isRunning())
                return true;

            TutorialType tutType = instance.tutorials[instance.activeTutorialIndex].tutorialType;

            return (tutType == TutorialType.confirmMurderbuxBagPowerup);
        }
        return true;
    }
    /// <summary>
    /// The camera and speed gates also open when the running step sets its matching can* flag. For
    /// example, a popup step with canPanCamera set still lets the player pan.
    /// </summary>
    public static bool canPanCamera()
    {
        if (null == instance)
            return true;

        if (instance.activeTutorialIndex < instance.tutorials.Length)
        {
            if (!instance.tutorials[instance.activeTutorialIndex].isRunning())
                return true;

            TutorialType tutType = instance.tutorials[instance.activeTutorialIndex].tutorialType;

            return (tutType == TutorialType.panCamera || instance.tutorials[instance.activeTutorialIndex].canPanCamera);
        }
        return true;
    }
    public static bool canRotateCamera()
    {
        if (null == instance)
            return true;

        if (instance.activeTutorialIndex < instance.tutorials.Length)
        {
            if (!instance.tutorials[instance.activeTutorialIndex].isRunning())
                return true;

            TutorialType tutType = instance.tutorials[instance.activeTutorialIndex].tutorialType;

            return (tutType == TutorialType.rotateCamera || instance.tutorials[instance.activeTutorialIndex].canRotateCamera);
        }
        return true;
    }
    public static bool canZoomCamera()
    {
        if (null == instance)
            return true;

        if (instance.activeTutorialIndex < instance.tutorials.Length)
        {
            if (!instance.tutorials[instance.activeTutorialIndex].isRunning())
                return true;

            TutorialType tutType = instance.tutorials[instance.activeTutorialIndex].tutorialType;

            return (tutType == TutorialType.zoomCamera || instance.tutorials[instance.activeTutorialIndex].canZoomCamera);
        }
        return true;
    }
    public static bool canToggleCamera()
    {
        if (null == instance)
            return true;

        if (instance.activeTutorialIndex < instance.tutorials.Length)
        {
            if (!instance.tutorials[instance.activeTutorialIndex].isRunning())
                return true;

            TutorialType tutType = instance.tutorials[instance.activeTutorialIndex].tutorialType;

            return (tutType == TutorialType.tapCameraToggleButton || instance.tutorials[instance.activeTutorialIndex].canToggleCamera);
        }
        return true;
    }
    public static bool canToggleSpeed()
    {
        if (null == instance)
            return true;

        if (instance.activeTutorialIndex < instance.tutorials.Length)
        {
            if (!instance.tutorials[instance.activeTutorialIndex].isRunning())
                return true;

            TutorialType tutType = instance.tutorials[instance.activeTutorialIndex].tutorialType;

            return (tutType == TutorialType.tapSpeedToggleButton || instance.tutorials[instance.activeTutorialIndex].canToggleSpeed);
        }
        return true;
    }
    /// <summary>
    /// Ignores isRunning. Until the index passes the last step, it returns allowEarlyRelease, even
    /// while a step is still waiting for its trigger.
    /// </summary>
    public  static bool canReleaseEarly()
    {
        if (null == instance)
            return true;

        if(instance.activeTutorialIndex < instance.tutorials.Length)
        {
            return instance.allowEarlyRelease;
        }
        return true;
    }
}
