/*
 * Runs one level of a wave-based farm game from a single scene object. Awake collects scene
 * objects into lists, loads the audio and persistent-data prefabs when absent, and spawns at most
 * one hero. Start seeds the currencies and ambient sound. Update then drives a state machine
 * (waiting, doing wave, between waves, game over) that ticks the waves, spawn points, towers,
 * creeps and helper units, and at the end of the last wave turns stars and leftover murderbux into
 * saved gold. Mouse raycasts feed hover, press and click events, and the two currencies change
 * through transaction methods that also refresh the HUD and star meter.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Awake stores itself in the static instance field without checking for an earlier one, so the
/// most recently woken GameManager is the one it points at.
/// </summary>
public class GameManager : MonoBehaviour
{
    public LevelManager levelManager;
    public ParticlePlayer particlePlayer;
    public InputState inputState;
    public GameUIManager uiManager;
    /// <summary>
    /// Indexed by the same int creepType that SpawnCreep casts to CreepType for baby chances, so
    /// index n here is treated as CreepType n there.
    /// </summary>
    public Creep[] creepPrefabs;
    public Camera gameCamera;
    public List<Tower> towerPrefabs;
    /// <summary>
    /// Replaced in Awake by every TowerPlacementArea found in the scene, so inspector contents are
    /// discarded.
    /// </summary>
    public List<TowerPlacementArea> towerPlacements;
    /// <summary>
    /// Reset in Awake, appended to by SpawnCreep, and pruned in Update when a creep's Tick returns
    /// true; GetCreepsInRange reads it for targeting.
    /// </summary>
    public List<Creep> creepsInPlay;
    public List<HiredHand> hiredHandPrefabs;
    /// <summary>
    /// Reset in Awake and then filled in Start with every HiredHand already in the scene.
    /// </summary>
    public List<HiredHand> hiredHands;
    public List<Protester> protesters;
	public List<ProtesterDrone> protesterDrones;
    public Protester protesterPrefab;
    public Protester protesterPrefabAlt;
	public ProtesterDrone protesterDronePrefab;
	/// <summary>
	/// Unlike the other runtime lists this one is not reset in Awake, so it keeps whatever it holds
	/// when the scene loads.
	/// </summary>
	public List<Ufo> ufos;
	public Ufo ufoPrefab;
    public Ufo ufoPrefabLevel2;
	
	
    static public GameManager instance = null;

    /// <summary>
    /// NonSerialized, so it starts as an empty list at runtime instead of taking inspector data.
    /// </summary>
    [System.NonSerialized]
    public List<MeatBlob> meatBlobs = new List<MeatBlob>();

    /// <summary>
    /// NonSerialized, so it starts at 1 at runtime regardless of the inspector.
    /// </summary>
    [System.NonSerialized]
    public float gameSpeed = 1f;

    /// <summary>
    /// Order matters: LevelManager is found first because its spawn point lists are written here,
    /// and PersistentData is instantiated before its hero flags are read.
    /// </summary>
    void Awake()
    {
        instance = this;

        // Overrides any inspector reference with the first LevelManager found; every later line
        // that uses it depends on one existing in the scene.
        levelManager = FindObjectOfType(typeof(LevelManager)) as LevelManager;
        towerPlacements = new List<TowerPlacementArea>();
		
		
		towerPlacements.AddRange(FindObjectsOfType(typeof(TowerPlacementArea)) as TowerPlacementArea[]);
		
		// Spawn point lists are rebuilt from the scene before Start calls levelManager.Initialize.
		levelManager.protesterSpawnPoints = new List<ProtesterSpawnPoint>();
        levelManager.protesterSpawnPoints.AddRange(FindObjectsOfType(typeof(ProtesterSpawnPoint)) as ProtesterSpawnPoint[]);
		
		levelManager.ufoSpawnPoints = new List<UfoSpawnPoint>();
        levelManager.ufoSpawnPoints.AddRange(FindObjectsOfType(typeof(UfoSpawnPoint)) as UfoSpawnPoint[]);

        creepsInPlay = new List<Creep>();
        hiredHands = new List<HiredHand>();
        protesters = new List<Protester>();
		protesterDrones = new List<ProtesterDrone>();
        // Overrides the field initializer DoingWave, so each level opens in tower placement before
        // any wave runs.
        gameState = GameState.WaitingForWaveStart;
        // Static fields survive scene loads, so the Creep static flag is cleared here to start
        // this level fresh.
        Creep.staticInitialized = false;

        // Zeroing the count and hiding every progress star lets MeatTextAndMeater show stars by
        // difference starting from zero.
        currStarsEarned = 0;
        uiManager.hideAllProgressStars();

        // Each prefab is loaded from Resources only when no active object of that name exists, so
        // a copy carried over from an earlier scene is reused.
        if (GameObject.Find("MasterAudio") == null)
        {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("MasterAudio", typeof(GameObject)), Vector3.zero, Quaternion.identity);
        }

        if (GameObject.Find("PersistentData") == null)
        {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("PersistentData", typeof(GameObject)), Vector3.zero, Quaternion.identity);
        }

        // The first true hero flag in this fixed order wins, so at most one hero spawns; the empty
        // string means no hero.
        string heroToSpawn = string.Empty;

        if (PersistentData.data.Cherub)
        {
            heroToSpawn = "LoveGuru";
        }
        else if (PersistentData.data.DoctorDoogie)
        {
            heroToSpawn = "Doctor";
        }
        else if (PersistentData.data.DrillSarge)
        {
            heroToSpawn = "WhipCracker";
        }
        else if (PersistentData.data.MadScientist)
        {
            heroToSpawn = "MadScientist";
        }
        else if (PersistentData.data.CaptainBulk)
        {
            heroToSpawn = "CaptainBulk";
        }

        if (heroToSpawn != string.Empty)
        {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load(heroToSpawn, typeof(GameObject)), Vector3.zero, Quaternion.identity);
            // myHero stays null when no hero spawns, and the end-of-level code uses that null to
            // record a no-hero win.
            myHero = go.GetComponent<FarmHero>();
            myHero.setSpline(levelManager.farmHeroSpline);
        }

        targetReticule.gameObject.SetActive(false);
    }

    public int murderbux;
    public int meatbux;
    public int livestockLost;
    public int towersBuilt;
    public int towersUpgraded;
    public int hiredHandsBought;
    public int towersRelocated;
    public int towersSold;
    /// <summary>
    /// Set by InstantStartPen; while true, Update re-initialises the current wave once
    /// betweenWavesDelay has passed since waveEndTime, and UpdateHUD shows a countdown.
    /// </summary>
    bool waveStartedEarly = false;
    public bool showedFinalWave = false;
    /// <summary>
    /// Awake replaces this default with WaitingForWaveStart.
    /// </summary>
    public GameState gameState = GameState.DoingWave;
    /// <summary>
    /// Maximum ray length, in world units, for the mouse raycast in CheckWorldspaceClick.
    /// </summary>
    float maxDistanceToTargetClick = 500;
    /// <summary>
    /// Largest screen distance in pixels between press and release for the release to count as a
    /// click.
    /// </summary>
    float maximumMouseDelta = 15;
	
    CreepPath selectedPath;
    /// <summary>
    /// Starts at zero and is built up only at the end of the final wave.
    /// </summary>
    int goldReward = 0;

    /// <summary>
    /// Counts seconds after the current wave has no more spawns while creeps remain, until the
    /// early-release threshold is reached.
    /// </summary>
    float timeSinceLastSpawn = 0.0f;
    bool shownEarlyRelease = false;

    /// <summary>
    /// Every 0.1 s of FunkyTimer time the early-release reward is multiplied by 0.99, e.g. 100
    /// becomes 100 × 0.99^10 ≈ 90.4 after one second, shown as 91.
    /// </summary>
    float timeForEachRewardDecrement = 0.1f; //seconds
    float rewardDecrementPercent = 0.99f;

    public int earlyReleaseMurderbux = 0;
    /// <summary>
    /// Static, so the baby streak carries across levels; SpawnCreep uses numRoundsWithoutBaby as an
    /// index into the baby-chance tables and clamps it there.
    /// </summary>
    public static bool birthThisRound = false;
    public static int numRoundsWithoutBaby = 0;
    FarmHero myHero;
    /// <summary>
    /// Checked at level end, where zero records a win with no cows lost.
    /// </summary>
    public int numCowsLostToUFOs = 0;
    float timeSinceLastRewardDecrease = 0;
    /// <summary>
    /// Float copy of earlyReleaseMurderbux, so repeated 0.99 multiplications are not lost to
    /// integer rounding.
    /// </summary>
    float murderBuxRewardFloat;

    public ParticleSystem targetReticule;

    // Use this for initialization
    void Start()
    {
        // Runs after every Awake, so the spawn point lists rebuilt there are in place, and before
        // startingMurderbux is read.
        levelManager.Initialize();
        murderbux = levelManager.startingMurderbux;
        // The chained assignment zeroes these four counters; the other stat counters keep their
        // serialized values.
        meatbux = livestockLost = towersBuilt = towersUpgraded = 0;
        // Draws the meat meter and star icons for the starting zero meat.
        MeatTextAndMeater();

        // The ambient loop result is kept so OnDestroy can stop it, while the rooster call plays
        // and is released.
        ambientSound = JalvazoAudio.Play("AmbientFarm");
        JalvazoAudio.PlayAndForget("RoosterCall");

        // Scene-placed hired hands and protesters are added to the lists Update ticks each frame.
        hiredHands.AddRange(FindObjectsOfType<HiredHand>());
        protesters.AddRange(FindObjectsOfType<Protester>());

        // The early-release reward starts at the level's maximum.
        resetMurderBuxRewardForEarlyRelease();

        uiManager.clearHelperLabel();
    }

    PlaySoundResult ambientSound;
    /// <summary>
    /// Stops the ambient loop only when both the play result and its acting variation exist, then
    /// drops the reference.
    /// </summary>
    void OnDestroy()
    {
        if(ambientSound != null)
            if(ambientSound.ActingVariation != null)
            {
                ambientSound.ActingVariation.Stop();
                ambientSound = null;
            }
    }

    // Update is called once per frame
    MouseoverPiece selectedMOP = null;
    Vector3 initialDownPos;

    /// <summary>
    /// Each frame: tick FunkyTimer, handle world input, run the simulation when not slowed, then
    /// refresh the HUD and handle path-info keys.
    /// </summary>
    void Update()
    {
        FunkyTimer.Tick();

        if (inputState == InputState.World)
        {
            CheckWorldspaceClick();

        }

        // Simulation is skipped when timeScale is 0.3 or lower, e.g. paused at 0, while HUD and
        // input handling still run.
        if (Time.timeScale > 0.3f)
        {
            // Before the first wave only tower placements tick.
            if (gameState == GameState.WaitingForWaveStart)
            {
                for (int i = 0; i < towerPlacements.Count; i++)
                {
                    towerPlacements[i].Tick();
                }
            }

            if (gameState == GameState.DoingWave)
            {
                // Example: with a 10 s delay and an early start at t=50 that set waveEndTime to
                // 50, the wave is re-initialised on the first frame after t=60, then the early
                // flag and let-out buttons are cleared.
                if (waveStartedEarly && Time.time - levelManager.waveEndTime > levelManager.betweenWavesDelay)
                {
                    levelManager.funWaves[levelManager.currentWave].Init(false);
                    waveStartedEarly = false;
                    foreach (StartBuilding building in levelManager.startBuildings)
                    {
                        building.myOverlay.ToggleLetOutButton(false);
                    }
                    uiManager.hideEarlyReleaseButton();
                }
                // The current wave ticks every DoingWave frame, including the time before a
                // delayed re-initialisation.
                levelManager.funWaves[levelManager.currentWave].Tick();
                for (int i = 0; i < levelManager.protesterSpawnPoints.Count; i++)
                {
                    levelManager.protesterSpawnPoints[i].Tick();
                }
				
				for (int i = 0; i < levelManager.ufoSpawnPoints.Count; i++)
                {
                    levelManager.ufoSpawnPoints[i].Tick();
                }
				
                for (int i = 0; i < towerPlacements.Count; i++)
                {
                    towerPlacements[i].Tick();
                }

                // Finished creeps are collected first and removed after the loop, so creepsInPlay
                // is not changed while it is being indexed.
                List<Creep> listOfUnTickedCreeps = new List<Creep>();
                for (int i = 0; i < creepsInPlay.Count; i++)
                {
                    if (creepsInPlay[i].Tick())
                    {
                        // Only creeps that finish in none of these states pay out; abducted,
                        // dropped, dragging, dead or dragged creeps are removed with no reward or
                        // slaughter stat.
                        if (creepsInPlay[i].creepState != CreepState.AbductedOrRotten && creepsInPlay[i].creepState != CreepState.BeingDropped
                            && creepsInPlay[i].creepState != CreepState.Draggin && creepsInPlay[i].creepState != CreepState.Dead && !creepsInPlay[i].corpseDragged && !creepsInPlay[i].dupeDragged)
                        {
                            if (creepsInPlay[i] is CreepChicken)
                            {
                                StatTracker.slaughterChicken();
                            }
                            else if (creepsInPlay[i] is CreepPig)
                            {
                                StatTracker.slaughterPig();
                            }
                            else if (creepsInPlay[i] is CreepCow)
                            {
                                StatTracker.slaughterCow();
                            }

                            // A duplicate doubles both rewards, e.g. 20 meat becomes 40; the meat
                            // popup position is 3 units higher, though popups stay off since
                            // showText is left false.
                            MurderbuxTransaction(creepsInPlay[i].healthOverlayPosition.position, creepsInPlay[i].GetMurderbuxReward() * ((creepsInPlay[i].hasDuplicate)?2:1));
                            MeatTransaction(creepsInPlay[i].healthOverlayPosition.position + new Vector3(0, 3, 0), creepsInPlay[i].GetMeatReward() * ((creepsInPlay[i].hasDuplicate) ? 2 : 1));
                        }
                        listOfUnTickedCreeps.Add(creepsInPlay[i]);
                    }
                }
                // Removal from the list happens before Destroy, so no destroyed creep is left in
                // creepsInPlay.
                for (int i = 0; i < listOfUnTickedCreeps.Count; i++)
                {
                    creepsInPlay.Remove(listOfUnTickedCreeps[i]);
                }
                for(int i = listOfUnTickedCreeps.Count - 1; i >= 0; i--)
                {
                    Destroy(listOfUnTickedCreeps[i].gameObject);
                }

                // A wave can end only after it has no more spawns, and on the final wave also not
                // while PoolManager reports meat blobs ticking.
                if (levelManager.funWaves[levelManager.currentWave].NoMoreSpawns())
                {
                    bool noMeatBlobsTicking = true;

                    if (levelManager.currentWave + 1 == levelManager.funWaves.Length && PoolManager.isTickingMeatblobs)
                    {
                        noMeatBlobsTicking = false;
                    }

                    // A wave ends when no creeps remain; a wave without a birth lengthens the
                    // no-baby streak, and the birth flag is cleared for the next wave.
                    if (creepsInPlay.Count == 0 && noMeatBlobsTicking)
                    {
                        if (!birthThisRound)
                            ++numRoundsWithoutBaby;

                        birthThisRound = false;
                        // Stamps the start of the between-waves countdown used by Update and
                        // UpdateHUD.
                        levelManager.waveEndTime = Time.time;

                        if (levelManager.currentWave + 1 == levelManager.funWaves.Length)
                        {
                            gameState = GameState.GameOver;

                            int currStarCount = CurrStarCount();
                            // Invoke below uses scaled time, so resetting timeScale to 1 makes the
                            // popup appear after 2.5 real seconds even if the game was sped up.
                            Time.timeScale = 1;

                            int currSavedStars = LevelList.getStars(Application.loadedLevelName);

                            // Records, star saves and star gold happen only with at least one
                            // star; leftover murderbux is still converted below.
                            if (currStarCount > 0)
                            {
                                if (numCowsLostToUFOs == 0)
                                {
                                    PizzaPrefs.SetInt(Application.loadedLevelName + "WonNoCowsLost", 1);
                                }

                                if (myHero == null)
                                {
                                    PizzaPrefs.SetInt(Application.loadedLevelName + "WonNoHero", 1);
                                }

                                //First time to hit the star goal
                                if (currStarCount > currSavedStars)
                                {
                                    // The reward is the entry for the star count, clamped to the
                                    // last entry, e.g. a two-entry table with 3 stars uses entry
                                    // 1; an empty table leaves goldReward at 0.
                                    if (levelManager.star1stCompletionGold.Length > 0)
                                    {
                                        if (currStarCount > levelManager.star1stCompletionGold.Length)
                                        {
                                            goldReward = levelManager.star1stCompletionGold[levelManager.star1stCompletionGold.Length - 1];
                                        }
                                        else
                                        {
                                            goldReward = levelManager.star1stCompletionGold[currStarCount - 1];
                                        }
                                    }

                                    // Only newly earned stars are added, e.g. 1 saved and 3 earned
                                    // adds 2.
                                    PlayerValues.addStars((currStarCount - currSavedStars));
                                    LevelList.setStars(Application.loadedLevelName, currStarCount);
                                }
                                //Completion after the first time
                                else
                                {
                                    // Repeat completions with no more stars than saved use the
                                    // subsequent table with the same clamping and change no saved
                                    // stars.
                                    if (levelManager.starSubsequentCompletionGold.Length > 0)
                                    {
                                        if (currStarCount > levelManager.starSubsequentCompletionGold.Length)
                                        {
                                            goldReward = levelManager.starSubsequentCompletionGold[levelManager.starSubsequentCompletionGold.Length - 1];
                                        }
                                        else
                                        {
                                            goldReward = levelManager.starSubsequentCompletionGold[currStarCount - 1];
                                        }
                                    }
                                }

                                AchievementManager.checkNewlyUnlockedAchievements();
                            }

                            //The remaining leftover murderbux is converted into gold
                            int dolla = (murderbux / PersistentData.data.numMurderbuxTo1Gold);

                            goldReward += dolla;
                            goldReward *= 2;

                            if(goldReward > 0)
                            {
                                if (PersistentData.MetalDetector)
                                    goldReward *= 2;

                                PlayerValues.addGold(goldReward);
                            }

                            // The label is set even when no gold is added.
                            uiManager.goldEarnedLabel.text = "" + goldReward;

                            // Prefs are saved before the 2.5 s popup delay starts.
                            PizzaPrefs.SaveToDisk();

                            // Invoke finds EndOfLevelPopup by name, so renaming that method stops
                            // the popup with no compile error.
                            Invoke("EndOfLevelPopup", 2.5f);
                        }
                        else
                        {
                            // If the early-release path already prewarmed the next wave, it is not
                            // prewarmed a second time here.
                            gameState = GameState.BetweenWaves;
                            if (!shownEarlyRelease)
                                levelManager.PrewarmNextWave();
                            waveStartedEarly = false;
                        }
                    }
                    else
                    {
                        // For non-final waves with creeps left, Time.deltaTime accumulates until
                        // the threshold, then the next wave is prewarmed once; after that, each
                        // frame shrinks the early-release reward.
                        if (!shownEarlyRelease && levelManager.currentWave < levelManager.funWaves.Length - 1)
                        {
                            timeSinceLastSpawn += Time.deltaTime;

                            if (timeSinceLastSpawn >= PersistentData.data.timeAfterLastSpawnForEarlyRelease)
                            {
                                shownEarlyRelease = true;
                                levelManager.PrewarmNextWave();
                            }
                        }
                        else if (shownEarlyRelease)
                        {
                            decreaseMurderBux();
                        }
                    }
                }
                else
                {
                    // While the wave still has spawns, the early-release timer and flag are reset.
                    timeSinceLastSpawn = 0.0f;
                    shownEarlyRelease = false;
                }
            }
            else if (gameState == GameState.BetweenWaves)
            {
                for (int i = 0; i < towerPlacements.Count; i++)
                {
                    towerPlacements[i].Tick();
                }

                // Seconds left minus one, matching the HUD countdown, e.g. a 10 s delay with 7.5 s
                // elapsed gives 1.5.
                float count = levelManager.betweenWavesDelay - (Time.time - levelManager.waveEndTime + 1);
                if (Time.time - levelManager.waveEndTime > levelManager.betweenWavesDelay)
                {
                    // newWave advances the index; if it falls past the last wave, the state stays
                    // BetweenWaves.
                    levelManager.newWave();
                    if (levelManager.currentWave >= levelManager.funWaves.Length)
                    {
                    }
                    else
                    {
                        levelManager.funWaves[levelManager.currentWave].Init(false);
                        gameState = GameState.DoingWave;
                    }
                    foreach (StartBuilding building in levelManager.startBuildings)
                    {
                        building.myOverlay.ToggleLetOutButton(false);
                    }
                    uiManager.hideEarlyReleaseButton();
                }
                else if (!showedFinalWave && count <= 2.0f && levelManager.currentWave + 2 == levelManager.funWaves.Length)
                {
                    uiManager.FadeUpFinalWaveLabel();
                }
            }

            // When Tick returns true the index steps back, so if that entry removed itself from
            // the list, the entry shifted into its slot is not skipped.
            for (int i = 0; i < hiredHands.Count; i++)
            {
                if (hiredHands[i].Tick())
                {
                    i--;
                }
            }

            // Protesters' Tick results are ignored, so this loop does not step back.
            for (int i = 0; i < protesters.Count; i++)
            {
                protesters[i].Tick();
            }
				
            for (int i = 0; i < protesterDrones.Count; i++)
            {
                if(protesterDrones[i].Tick())
                {
                    i--;
                } 
            }
				
            for (int i = 0; i < ufos.Count; i++)
            {
                if(ufos[i].Tick())
                {
                    i--;
                } 
            }
        }

        // The HUD refreshes even while the simulation is skipped.
        UpdateHUD();

        // A path chosen on press keeps its info shown only until the left button is released.
        if (Input.GetMouseButtonUp(0) && selectedPath != null)
        {
            selectedPath.hideInfo();
            selectedPath = null;
        }

        // Holding Space shows every path's info and the boss health bar, and releasing Space hides
        // them.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            showPathInfos();
        }
        else if(Input.GetKeyUp(KeyCode.Space))
        {
            hidePathInfos();
        }

    }//end update

    /// <summary>
    /// Starts a wave at once; penId is not read. From WaitingForWaveStart, waveEndTime is stamped
    /// now, so Update re-initialises the wave after betweenWavesDelay because waveStartedEarly is
    /// set.
    /// </summary>
    public void InstantStartPen(int penId)
    {
        if (gameState == GameState.BetweenWaves || gameState == GameState.WaitingForWaveStart)
        {
            if (gameState == GameState.BetweenWaves)
                levelManager.newWave();
            else
                levelManager.waveEndTime = Time.time;

            gameState = GameState.DoingWave;
            waveStartedEarly = true;
            
            levelManager.funWaves[levelManager.currentWave].Init(false);
        }
        else if (gameState == GameState.DoingWave)
        {
            // Advances only when the running wave has finished spawning and is not the last;
            // otherwise the current wave is re-initialised in place.
            if (levelManager.funWaves[levelManager.currentWave].NoMoreSpawns() && levelManager.currentWave < levelManager.funWaves.Length - 1)
                levelManager.newWave();

            levelManager.funWaves[levelManager.currentWave].Init(false);
        }

        foreach (StartBuilding building in levelManager.startBuildings)
        {
            building.myOverlay.ToggleLetOutButton(false);
        }
        uiManager.hideEarlyReleaseButton();
    }

    /// <summary>
    /// Called by name through Invoke at level end.
    /// </summary>
    void EndOfLevelPopup()
    {
        JalvazoAudio.PlayAndForget("TriangleRing");
        StartCoroutine(uiManager.InitializeGameOverScreen());
    }

    //mouse stuff

    public void CheckWorldspaceClick()
    {
        // While the UI is hovered, world input is ignored entirely, including mouse-off for the
        // held piece.
        if (UICamera.hoveredObject)
            return;
        // A press clears tower selection and starts hiding the slaughterhouse radial menu before
        // the raycast.
        if (Input.GetMouseButtonDown(0))
        {
            initialDownPos = Input.mousePosition;
            if (Tower.selectedTower)
            {
                Tower.selectedTower = null;
            }
            if (levelManager.slaughterhouse.radialMenu != null)
                levelManager.slaughterhouse.radialMenu.StartHide();
        }

        RaycastHit hit;
        // One ray per frame is shared by the press, hold, release and hover branches below.
        bool didHitThisFrame = Physics.Raycast(gameCamera.ScreenPointToRay(Input.mousePosition), out hit, maxDistanceToTargetClick, LayerMasks.mouseOverOrGroundOrCharacters);
        // On press, a MouseoverPiece under the cursor becomes selectedMOP and the method returns,
        // skipping path selection and hold handling this frame; otherwise a path at the hit point
        // gets its info shown.
        if (Input.GetMouseButtonDown(0))
        {
            if (didHitThisFrame)
            {
                MouseoverPiece currentHit = hit.collider.GetComponent<MouseoverPiece>();
                if (selectedMOP && (selectedMOP != currentHit))
                    selectedMOP.OnMouseOff();
                selectedMOP = currentHit;
                if (currentHit) // hit something so can't deselect tower
                    return;
            }
            if (didHitThisFrame)
            {
                CreepPath spawnPath = levelManager.pathClicked(hit.point);
                if (spawnPath != null)
                {
                    selectedPath = spawnPath;
                    selectedPath.showInfo();
                }
            }
        }//end if mouseButtonDown

        // GetMouseButton is also true on the press frame, so this branch runs then unless the
        // press returned early.
        if (Input.GetMouseButton(0)) //onMouseDown
        {
            if (didHitThisFrame)
            {
                MouseoverPiece currentHit = hit.collider.GetComponent<MouseoverPiece>();
                if (currentHit)
                    currentHit.OnMouseDown();
                if (selectedMOP && (selectedMOP != currentHit))
                    selectedMOP.OnMouseOff();
                // A meat blob under a held button receives OnMouseClick every frame it stays hit.
                MeatBlob blobClick = hit.collider.GetComponent<MeatBlob>();
                if (blobClick)
                    blobClick.OnMouseClick();
                selectedMOP = currentHit;
            }
            else if (selectedMOP)
            {
                selectedMOP.OnMouseOff();
                selectedMOP = null;
            }
        }
        else if (Input.GetMouseButtonUp(0)) //onMouseUp
        {
            // Example: 10 px between press and release counts as a click, while 20 px is treated
            // as a drag and only clears the selection.
            if (Vector3.Distance(initialDownPos, Input.mousePosition) <= maximumMouseDelta) // still same mouse position so tower is still selected
            {
                if (didHitThisFrame)
                {
                    MouseoverPiece currentHit = hit.collider.GetComponent<MouseoverPiece>();
                    if (selectedMOP && (selectedMOP != currentHit))
                        selectedMOP.OnMouseOff();
                    selectedMOP = null;
                    if (currentHit)
                        currentHit.OnMouseClick(); //this will try to raise towers
                    else
                    {
                        // A meat blob is clicked on release only when no MouseoverPiece was hit.
                        MeatBlob blobClick = hit.collider.GetComponent<MeatBlob>();
                        if (blobClick)
                            blobClick.OnMouseClick();
                    }
                }
                else if (selectedMOP)
                {
                    selectedMOP.OnMouseOff();
                    selectedMOP = null;
                }
            }
            else if (selectedMOP)
            {
                selectedMOP.OnMouseOff();
                selectedMOP = null;
            }
        }
        else
        { //onMouseOver
            // In hover with no button involved, a meat blob under the cursor also receives
            // OnMouseClick.
            if (didHitThisFrame)
            {
                MouseoverPiece currentHit = hit.collider.GetComponent<MouseoverPiece>();
                if (selectedMOP && (selectedMOP != currentHit))
                    selectedMOP.OnMouseOff();
                selectedMOP = currentHit;
                if (currentHit)
                    currentHit.OnMouseOver();
                MeatBlob blobClick = hit.collider.GetComponent<MeatBlob>();
                if (blobClick)
                    blobClick.OnMouseClick();
            }
            else if (selectedMOP)
            {
                selectedMOP.OnMouseOff();
                selectedMOP = null;
            }
        }
    }
    //end mouse stuff

    void UpdateHUD()
    {
        // Murderbux text is rebuilt every frame, so direct changes to the field still show.
        uiManager.murderbuxText.text = "$" + murderbux;

        if (gameState == GameState.DoingWave)
        {
            // Example: delay 10 and 3.2 s elapsed gives 10 − 4.2 = 5.8, shown as 5 after the int
            // cast truncates.
            if (waveStartedEarly && Time.time - levelManager.waveEndTime < levelManager.betweenWavesDelay)
            {
                uiManager.waveText.text = "Next wave in " + (int)(levelManager.betweenWavesDelay - (Time.time - levelManager.waveEndTime + 1)) + "...";
            }
            else
            {
                // The wave number is shown one-based, e.g. index 0 of 5 shows "Wave #1/5".
                uiManager.waveText.text = "Wave #" + (levelManager.currentWave + 1) + "/" + levelManager.funWaves.Length;
            }
        }
        else if (gameState == GameState.GameOver)
        {
            uiManager.waveText.text = string.Empty;
        }
        else if (gameState == GameState.WaitingForWaveStart)
        {
            
            uiManager.waveText.text = "Place your towers...";
        }
        else
        {
            // BetweenWaves uses the same countdown formula as an early start.
            uiManager.waveText.text = "Next wave in " + (int)(levelManager.betweenWavesDelay - (Time.time - levelManager.waveEndTime + 1)) + "...";
        }

        MeatTextAndMeater();

    }

    /// <summary>
    /// Positive amounts add to the stat and pulse the icons, negative ones play the purchase sound,
    /// and zero only refreshes panels; every call refreshes the four button panels, so those
    /// singletons must exist.
    /// </summary>
    public void MurderbuxTransaction(Vector3 position, int amount, bool showText = false)
    {
        if (amount > 0)
        {
            StatTracker.earnMurderbux(amount);
        }
        else if (amount < 0)
        {
            JalvazoAudio.PlayAndForget("HUDPurchase");
        }

        murderbux += amount;

        if (showText)
        {
            // The popup is green for zero or more and red below zero, with a white tag appended
            // after the number.
            OverlayManager.m.SpawnMurderbuxPopup(((amount >= 0)?"[00FF00]":"[FF0000]") + amount.ToString() + "[FFFFFF]", position);
        }

        if (amount > 0)
            for (int i = 0; i < uiManager.murderbuxSprites.Length; ++i)
            {
                uiManager.murderbuxSprites[i].transform.localScale = Vector3.one * 1.5f;
            }
        uiManager.towerSelectionPanel.updateButtonSprites();
        TowerUpgradeSelectionPanel.instance.updateButtonSprites();
        PowerupsPanel.powerupsPanel.refresh();
        SlaughterHouseButtonsPanel.instance.updateButtonSprites();
    }

    /// <summary>
    /// Unlike murderbux, every amount is passed to the stat tracker, including negative ones, and
    /// the star meter updates immediately.
    /// </summary>
    public void MeatTransaction(Vector3 position, int amount, bool showText = false)
    {
        StatTracker.earnMeat(amount);

        meatbux += amount;

        if (showText)
        {
            OverlayManager.m.SpawnMurderbuxPopup("[FFFFFF]" + amount.ToString() + "[FFFFFF]", position);
        }

        MeatTextAndMeater();

        for (int i = 0; i < uiManager.meatIcons.Length; ++i)
        {
            uiManager.meatIcons[i].transform.parent.localScale = Vector3.one * 1.5f;
        }

    }

    int currStarsEarned = 0;
    /// <summary>
    /// Only icons between the old and new counts change, e.g. 0 to 2 shows stars 0 and 1, while 3
    /// to 1 hides stars 1 and 2.
    /// </summary>
    void MeatTextAndMeater()
    {
        int currStars = CurrStarCount();
        if (currStars > currStarsEarned)
        {
            for (int i = currStarsEarned; i < currStars; i++)
            {
                uiManager.showProgressStar(i);
            }
        }
        else if (currStars < currStarsEarned)
        {
            for (int i = currStars; i < currStarsEarned; i++)
            {
                uiManager.hideProgressStar(i);
            }
        }
        currStarsEarned = currStars;

        // Each band fills between its own thresholds with InverseLerp, which clamps to 0–1, e.g. 1
        // star with thresholds 100 and 200 and 150 meat fills 0.5.
        if (currStars == 3)
        {
            uiManager.meatText.text = meatbux + " / " + levelManager.levelGoals.requiredMeat3() + " lbs.";
            uiManager.meater.fillAmount = 1.0f;
        }
        else if (currStars == 2)
        {
            uiManager.meatText.text = meatbux + " / " + levelManager.levelGoals.requiredMeat3() + " lbs.";
            uiManager.meater.fillAmount = Mathf.InverseLerp(levelManager.levelGoals.requiredMeatLbs1, levelManager.levelGoals.requiredMeat3(), meatbux);
        }
        else if (currStars == 1)
        {
            uiManager.meatText.text = meatbux + " / " + levelManager.levelGoals.requiredMeatLbs2 + " lbs.";
            uiManager.meater.fillAmount = Mathf.InverseLerp(levelManager.levelGoals.requiredMeatLbs1, levelManager.levelGoals.requiredMeatLbs2, meatbux);
        }
        else
        {
			uiManager.meatText.text = meatbux + " / " + levelManager.levelGoals.requiredMeatLbs1 + " lbs.";
            uiManager.meater.fillAmount = Mathf.InverseLerp(0, levelManager.levelGoals.requiredMeatLbs1, meatbux);
        }
    }

    /// <summary>
    /// Three stars need requiredMeatLbs2 plus isGoalMet, not requiredMeat3, e.g. with thresholds
    /// 100 and 200, 199 meat gives 1 star and 250 with the goal unmet gives 2.
    /// </summary>
    public int CurrStarCount()
    {
        if (meatbux >= levelManager.levelGoals.requiredMeatLbs2)
        {
            if (levelManager.levelGoals.isGoalMet())
                return 3;
            return 2;
        }
        else if (meatbux >= levelManager.levelGoals.requiredMeatLbs1)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Creates the creep at the origin on the given path and clears one creep from the matching
    /// start building; it returns true only when the last creep of a spawn is set to have a baby.
    /// </summary>
    public bool SpawnCreep(int creepType, int path, bool isLast = false, bool guaranteedBaby = false)
    {
        Creep creep = GameObject.Instantiate(creepPrefabs[creepType], Vector3.zero, Quaternion.identity) as Creep;
        creep.Init(levelManager.paths[path], 0.0f);
        this.creepsInPlay.Add(creep);

        // Unity's null check on the start building at the same index as the path.
        if(levelManager.startBuildings[path])
            levelManager.startBuildings[path].ClearACreep();

        if (isLast)
        {
            float maxChance = 0.0f;
            float time = 0.0f;

            float minTime = 0.0f;
            float maxTime = 0.0f;

            switch ((CreepType)creepType)
            {
                case CreepType.Chicken:
                    // The clamp writes back into the static counter, e.g. 5 rounds with a 3-entry
                    // table becomes 2.
                    if (numRoundsWithoutBaby >= PersistentData.data.chanceBabyChicken.Length)
                    {
                        numRoundsWithoutBaby = PersistentData.data.chanceBabyChicken.Length - 1;
                    }
                    maxChance = PersistentData.data.chanceBabyChicken[numRoundsWithoutBaby];
                    minTime = PersistentData.data.minTimeHaveBabyChicken;
                    maxTime = PersistentData.data.maxTimeHaveBabyChicken;
                    break;
                case CreepType.Cow:
                    if (numRoundsWithoutBaby >= PersistentData.data.chanceBabyCow.Length)
                    {
                        numRoundsWithoutBaby = PersistentData.data.chanceBabyCow.Length - 1;
                    }
                    maxChance = PersistentData.data.chanceBabyCow[numRoundsWithoutBaby];
                    minTime = PersistentData.data.minTimeHaveBabyCow;
                    maxTime = PersistentData.data.maxTimeHaveBabyCow;
                    break;
                case CreepType.Pig:
                    if (numRoundsWithoutBaby >= PersistentData.data.chanceBabyPig.Length)
                    {
                        numRoundsWithoutBaby = PersistentData.data.chanceBabyPig.Length - 1;
                    }
                    maxChance = PersistentData.data.chanceBabyPig[numRoundsWithoutBaby];
                    minTime = PersistentData.data.minTimeHaveBabyPig;
                    maxTime = PersistentData.data.maxTimeHaveBabyPig;
                    break;
            }

            // While a tutorial is up no baby is assigned, even with guaranteedBaby.
            if (!LevelTutorials.isTutorialUp())
            {
                if (PersistentData.data.Cherub)
                {
                    // Cherub adds before FriskyPlus multiplies, e.g. (0.1 + 0.2) × 1.5 = 0.45;
                    // creep types outside the switch keep a chance of 0 and get a baby only when
                    // guaranteed.
                    maxChance += PersistentData.data.cherubBirthChance;
                }

                maxChance *= PersistentData.data.FriskyPlus;

                time = Random.Range(minTime, maxTime);

                // guaranteedBaby bypasses the roll, and any success resets the no-baby streak.
                if (guaranteedBaby || Random.Range(0.0f, 1.0f) < maxChance)
                {
                    creep.predestineWithBaby(time);
                    numRoundsWithoutBaby = 0;
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Spawns a creep at 1% scale from a start building's internal path; unlike SpawnCreep it is
    /// not added to creepsInPlay, only returned.
    /// </summary>
    public Creep SpawnBabbyCreep(int creepType, StartBuilding sPen, int interalPath)
    {
        Creep creep = GameObject.Instantiate(creepPrefabs[creepType], Vector3.zero, Quaternion.identity) as Creep;
        creep.transform.localScale = Vector3.one * 0.01f;
        creep.Init(sPen, interalPath);

        return creep;
    }

    /// <summary>
    /// Uses full 3D distance on targetable creeps only, writes each distance into the creep's
    /// sortingRange, and returns nearest first; a later query overwrites those distances.
    /// </summary>
    public List<Creep> GetCreepsInRange(Vector3 position, float range)
    {
        List <Creep> inRange = new List<Creep>();

        for (int i = 0; i < creepsInPlay.Count; i++)
        {
            if (!creepsInPlay[i].isTargetable())
                continue;
            float distance = Vector3.Distance(creepsInPlay[i].transform.position, position);
            if (distance <= range)
            {
                inRange.Add(creepsInPlay[i]);
                creepsInPlay[i].sortingRange = distance;
            }
        }

        inRange.Sort((Creep c1, Creep c2) =>
        {
            return c1.sortingRange.CompareTo(c2.sortingRange);
        });

        return inRange;
    }

    /// <summary>
    /// Combines UFOs and drones by distance in the XZ plane, ignoring height, nearest first.
    /// </summary>
    public List<FlakTarget> GetFlakTargetsInRange(Vector3 position, float range)
    {
        List<FlakTarget> inRange = new List<FlakTarget>();

        for (int i = 0; i < ufos.Count; i++)
        {
            float distance = FunkyEx.XZDist(ufos[i].transform.position, position);
            
            if (distance <= range)
            {
                inRange.Add(ufos[i]);
                ufos[i].sortingRange = distance;
            }
        }

        for (int i = 0; i < protesterDrones.Count; i++)
        {
            float distance = FunkyEx.XZDist(protesterDrones[i].transform.position, position);
            
            if (distance <= range)
            {
                inRange.Add(protesterDrones[i]);
                protesterDrones[i].sortingRange = distance;
            }
        }

        inRange.Sort((FlakTarget u1, FlakTarget u2) =>
        {
            return u1.sortingRange.CompareTo(u2.sortingRange);
        });

        return inRange;
    }

    /// <summary>
    /// Same XZ-distance nearest-first query as GetFlakTargetsInRange, but over protester drones
    /// only.
    /// </summary>
    public List<FlakTarget> GetPaulBlartTargetsInRange(Vector3 position, float range)
    {
        List<FlakTarget> inRange = new List<FlakTarget>();

        for (int i = 0; i < protesterDrones.Count; i++)
        {
            float distance = FunkyEx.XZDist(protesterDrones[i].transform.position, position);

            if (distance <= range)
            {
                inRange.Add(protesterDrones[i]);
                protesterDrones[i].sortingRange = distance;
            }
        }

        inRange.Sort((FlakTarget u1, FlakTarget u2) =>
        {
            return u1.sortingRange.CompareTo(u2.sortingRange);
        });

        return inRange;
    }

    /// <summary>
    /// The while loop applies one 0.99 step per full 0.1 s, e.g. 0.25 s gives two steps with 0.05 s
    /// carried; the floor of 1 and the ceiling keep the shown reward at least 1.
    /// </summary>
    void decreaseMurderBux()
    {
        timeSinceLastRewardDecrease += FunkyTimer.funkyTime;

        while (timeSinceLastRewardDecrease > timeForEachRewardDecrement)
        {
            timeSinceLastRewardDecrease -= timeForEachRewardDecrement;
            murderBuxRewardFloat *= rewardDecrementPercent;
        }

        if (murderBuxRewardFloat < 1.0f)
            murderBuxRewardFloat = 1.0f;

        earlyReleaseMurderbux = Mathf.CeilToInt(murderBuxRewardFloat);
    }

    /// <summary>
    /// Restores both the float and int reward to the level maximum and clears the step timer.
    /// </summary>
    public void resetMurderBuxRewardForEarlyRelease()
    {
        murderBuxRewardFloat = levelManager.maxMurderBuxForEarlyRelease;
        earlyReleaseMurderbux = levelManager.maxMurderBuxForEarlyRelease;
        timeSinceLastRewardDecrease = 0;
    }

    /// <summary>
    /// Shows every path's info and, when a boss exists, its health bar.
    /// </summary>
    public void showPathInfos()
    {
        for (int i = 0; i < levelManager.paths.Count; ++i)
        {
            levelManager.paths[i].showInfo();
        }

        if (levelManager.bossMan != null)
        {
            levelManager.bossMan.showHealthBar();
        }
    }

    public void hidePathInfos()
    {
        for (int i = 0; i < levelManager.paths.Count; ++i)
        {
            levelManager.paths[i].hideInfo();
        }

        if (levelManager.bossMan != null)
        {
            // The boss bar stays visible while its fat percentage is 0.75 or higher.
            if (levelManager.bossMan.getFatPercentage() < 0.75f)
            {
                levelManager.bossMan.hideHealthBar();
            }
        }
    }
}
