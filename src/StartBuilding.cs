/*
 * Runs a spawn pen tied to one creep path. At setup it grays out its building and walkway. Before
 * each wave it fills itself with creeps already spawned for the spawns on its path, and brightens
 * itself once creeps arrive. Initialize must run first, because it creates the overlay and
 * registers the pen with its path. PrewarmNextWave fills creepsCurrInPen, Update ticks that list
 * every frame, and ClearACreep removes creeps from its front. A click either starts the first wave
 * or triggers an early release of this pen.
 */
using UnityEngine;
using System.Collections.Generic;

public class StartBuilding : MouseoverPiece
{
    public CreepType creepType;
    [System.NonSerialized]
    public int pathId;
    /// <summary>
    /// True while the building and walkway are drawn gray; PrewarmNextWave clears it the first time
    /// the pen receives creeps.
    /// </summary>
    public bool deactivated = true;

    public StartBuildingOverlay myOverlay;
    public Transform overlayTextPos;

    public List<CreepPath> internalPaths;
    public Transform circlingCenter;
    public float circlingRadius;

    [System.NonSerialized]
    public List<Creep> creepsCurrInPen;

    public GameObject buildingObject;
    public Waypoint myWaypoint;

    public void Initialize()
    {
        myOverlay = OverlayManager.m.SpawnStartBuildingOverlay(overlayTextPos);
        myOverlay.SetText(creepType.ToString()+"s");
        myOverlay.ToggleLetOutButton(false);
        myOverlay.myBuilding = this;
        myOverlay.hideHelperLabel();

        //building recoloring
        if (buildingObject != null) {
            Renderer[] renderers = buildingObject.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < renderers.Length; ++i) {
                if (renderers[i].materials != null) {
                    for (int j = 0; j < renderers[i].materials.Length; ++j) {
                        renderers[i].materials[j].color = Color.gray;
                    }
                }
            }
            deactivated = true;
        }

        //walkway recoloring
        CreepPath path = GameManager.instance.levelManager.paths[pathId]; 
        if (path != null) {
            path.myStartBuilding = this;
            for (int i = 0; i < path.splines.Length; ++i) {
                Renderer[] renderers = path.splines[i].gameObject.GetComponentsInChildren<Renderer>();
                for (int j = 0; j < renderers.Length; ++j) {
                    if (renderers[j].materials != null) {
                        for (int k = 0; k < renderers[j].materials.Length; ++k) {
                            renderers[j].materials[k].color = Color.gray;
                        }
                    }
                }
            }
            deactivated = true;
        }

        //waypoint setup
        if (myWaypoint != null) {
            myWaypoint.Setup(transform, creepType);
            myWaypoint.hideWaypoint();
        }
    }

    public void PrewarmNextWave(CreepWave wave)
    {
        // Each call starts a new list for the coming wave.
        creepsCurrInPen = new List<Creep>();
        for (int i = 0; i < wave.spawns.Count; ++i)
        {
            if ((int)wave.spawns[i].path == pathId)
            {
                // Spreads creeps across the internal paths in turn: with 3 internal paths, creeps
                // 0, 1, 2 and 3 get paths 0, 1, 2 and 0. internalPaths must not be empty, because
                // a count of 0 makes the modulo throw.
                creepsCurrInPen.Add(GameManager.instance.SpawnBabbyCreep((int)creepType, this, creepsCurrInPen.Count % internalPaths.Count));
            }
        }

        if (creepsCurrInPen.Count > 0) {
            // True only while waiting for the first wave to start. In that case the overlay
            // starts the game instead of offering an early release.
            bool showEarlyWave = GameManager.instance.gameState == GameState.WaitingForWaveStart && GameManager.instance.levelManager.currentWave == 0;

            // The UI button appears when tutorials allow early release, or before the very first
            // wave, where it acts as the start button.
            if (LevelTutorials.canReleaseEarly() || showEarlyWave) {
                GameManager.instance.uiManager.showEarlyReleaseButton(showEarlyWave);
                
                if (showEarlyWave) {
                    myOverlay.ToggleLetOutButton(true);
                }
            }

            if (showEarlyWave) {
                myOverlay.setupForStartWave();
            } else {
                myOverlay.setupForEarlyRelease();
            }
        }

        // Reactivation happens only once, on the first wave that puts creeps into this pen; the
        // cowbell is skipped for wave 0 so the opening of the level stays silent.
        if (deactivated && creepsCurrInPen.Count > 0)
        {
            if (GameManager.instance.levelManager.currentWave > 0) {
                JalvazoAudio.PlayAndForget("ProtesterCowBell", transform.position);
            }
            deactivated = false;
            if (buildingObject != null) {
                Renderer[] renderers = buildingObject.GetComponentsInChildren<Renderer>();
                for (int i = 0; i < renderers.Length; ++i) {
                    if (renderers[i].materials != null) {
                        for (int j = 0; j < renderers[i].materials.Length; ++j) {
                            renderers[i].materials[j].color = Color.white;
                        }
                    }
                }
            }

            CreepPath path = GameManager.instance.levelManager.paths[pathId];
            if (path != null) {
                for (int i = 0; i < path.splines.Length; ++i) {
                    Renderer[] renderers = path.splines[i].gameObject.GetComponentsInChildren<Renderer>();
                    for (int j = 0; j < renderers.Length; ++j) {
                        if (renderers[j].materials != null) {
                            for (int k = 0; k < renderers[j].materials.Length; ++k) {
                                renderers[j].materials[k].color = Color.white;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The waypoint is shown only during a wave, while the pen holds creeps and tutorials allow
    /// early release; every creep in the pen is then ticked.
    /// </summary>
    void Update()
	{
        //showing/hiding the waypoint
        if (GameManager.instance.gameState != GameState.DoingWave || creepsCurrInPen == null || creepsCurrInPen.Count == 0 || !LevelTutorials.canReleaseEarly()) {
            hideWaypoint();
        }
        else {
            showWaypoint();
        }

        //handling any creeps currently in the pen
        if (creepsCurrInPen != null)
        {
            foreach (Creep creep in creepsCurrInPen)
            {
                creep.StartBuildingTick();
            }
        }
    }

    public override void OnMouseClick()
    {
        // When tutorials block tapping, only the HUDNull sound plays.
        if (LevelTutorials.canTapStartWave()) {
            JalvazoAudio.PlayAndForget("HUDConfirm");
            LevelTutorials.completeTutorial(LevelTutorials.TutorialType.tapWaveReleaseButton, LevelTutorials.TowerType.antibiotics);
            //start the game
            if (GameManager.instance.gameState == GameState.WaitingForWaveStart && GameManager.instance.levelManager.currentWave == 0) {
                GameManager.instance.uiManager.StartWave();
            }
            //start an early spawn, only while this pen holds its next livestock
            else if (creepsCurrInPen != null && creepsCurrInPen.Count > 0) {
                // Runs the currency transaction at the pen's position, starts this pen's spawns at
                // once, then hides the let-out button so the same pen cannot be released twice.
                GameManager.instance.MurderbuxTransaction(transform.position, GameManager.instance.earlyReleaseMurderbux);
                GameManager.instance.InstantStartPen(pathId);
                myOverlay.ToggleLetOutButton(false);
            }
        }
        else {
            JalvazoAudio.PlayAndForget("HUDNull");
        }
    }

    /// <summary>
    /// Removes the oldest creep added and destroys its GameObject; does nothing when the pen is
    /// null or empty.
    /// </summary>
    public void ClearACreep() {
        if (creepsCurrInPen != null && creepsCurrInPen.Count > 0) {
            Creep frontCreep = creepsCurrInPen[0];
            creepsCurrInPen.RemoveAt(0);
            Destroy(frontCreep.gameObject);
        }
    }

    /// <summary>
    /// Shows the label before setting its text; hideHelperInfo reverses only the visibility.
    /// </summary>
    public void showHelperInfo(string displayText) {
        myOverlay.showHelperLabel();
        myOverlay.SetHelperText(displayText);
    }

    public void hideHelperInfo() {
        myOverlay.hideHelperLabel();
    }

    /// <summary>
    /// Both waypoint helpers do nothing when no waypoint is assigned.
    /// </summary>
    public void showWaypoint() {
        if (myWaypoint != null) {
            myWaypoint.showWaypoint();
        }
    }

    public void hideWaypoint() {
        if (myWaypoint != null) {
            myWaypoint.hideWaypoint();
        }
    }
}
