// A level, named by its id in PersistentData's level list: the cameras, the managers, the UI and the map.
// Three pens (chickens, pigs, cows) send their livestock along paths over plains, water, mud and pasture to the
// slaughterhouse at the centre; two waves of all three kinds.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class LevelScene
{
	public static void Build(string levelId)
	{
		// This runs first because gm.creepPrefabs, Particles() and Pools() later read the arrays
		// that Make fills.
		LevelPrefabs.Make();
		// First, so that PersistentData is there before the pools wake.
		GameManager gm = Kit.Add<GameManager>("GameManager");

		// Camera rig: the pivot sits 10 units along z, and the arm holds the camera 40 up and 30
		// back from it, tilted down 50 degrees.
		Transform pivot = Kit.At("CameraPivot", null, new Vector3(0f, 0f, 10f)).transform;
		Transform arm = Kit.At("CameraArm", pivot, new Vector3(0f, 40f, -30f)).transform;
		arm.localEulerAngles = new Vector3(50f, 0f, 0f);
		GameObject cam = Kit.Obj("Main Camera", arm, typeof(Camera));
		cam.tag = "MainCamera";
		GameCamera gc = cam.AddComponent<GameCamera>();
		// One transform serves as both pivot and rotatedPivot, and one as both isoTrans and
		// overTrans.
		gc.pivot = gc.rotatedPivot = pivot;
		gc.isoTrans = gc.overTrans = arm;
		// These bounds are copied into the LevelManager below, so the camera and the level share
		// the same box.
		gc.minimumPosition = new Vector3(-50f, 0f, -50f);
		gc.maximumPosition = new Vector3(50f, 10f, 50f);

		GameObject uiRoot = Kit.Obj("UI Root");
		// Layer 5 is Unity's built-in UI layer.
		uiRoot.layer = 5;
		Camera uiCam = Kit.Obj("UICamera", uiRoot.transform, typeof(Camera), typeof(UICamera)).GetComponent<Camera>();
		uiCam.orthographic = true;
		uiCam.orthographicSize = 1f;
		GameUIManager ui = LevelUi.Build(uiRoot.transform);
		OverlayManager overlays = Kit.Add<OverlayManager>("Overlays", uiRoot.transform);
		overlays.overlayElements = new List<OverlayElement>();

		LevelManager lm = Kit.Add<LevelManager>("LevelManager");
		(string id, string[] levels) location = MenuPrefabs.Locations.FirstOrDefault(l => l.levels.Contains(levelId));
		// When no location lists this level, FirstOrDefault yields a tuple with a null id.
		// locationID then falls back to the level id.
		lm.locationID = location.id ?? levelId;
		// The null check short-circuits before levels is read. A level that is first in its
		// location's list gets firstShift; a level later in the list gets secondShift; a level
		// with no location gets firstShift.
		lm.whichShift = location.id != null && location.levels[0] != levelId ? LevelManager.FarmShift.secondShift : LevelManager.FarmShift.firstShift;
		lm.startingMurderbux = 200;
		lm.cameraMinimumPosition = gc.minimumPosition;
		lm.cameraMaximumPosition = gc.maximumPosition;
		lm.betweenWavesDelay = 5f;
		lm.star1stCompletionGold = new[] { 10, 20, 30 };
		lm.starSubsequentCompletionGold = new[] { 5, 10, 15 };
		// Two copies of the same wave.
		lm.funWaves = new[] { Wave(), Wave() };

		Transform map = Kit.Obj("Map").transform;
		Ground(map);
		lm.slaughterhouse = Slaughterhouse(map);
		// List order is the path index that Wave's CreepSpawn.path refers to: 0 is chickens, 1 is
		// pigs and 2 is cows. Each path starts 4 units inside its pen (pens sit at 40, paths start
		// at 36) and ends 4 units from the centre.
		lm.paths = new List<CreepPath>
		{
			Path(map, "ChickenPath", new Vector3(-36f, 0f, 0f), new Vector3(-20f, 0f, 0f), new Vector3(-4f, 0f, 0f)),
			Path(map, "PigPath", new Vector3(36f, 0f, 0f), new Vector3(20f, 0f, 0f), new Vector3(4f, 0f, 0f)),
			Path(map, "CowPath", new Vector3(0f, 0f, 36f), new Vector3(0f, 0f, 20f), new Vector3(0f, 0f, 4f)),
		};
		lm.startBuildings = new List<StartBuilding>
		{
			Pen(map, uiCam, "ChickenPen", CreepType.Chicken, new Vector3(-40f, 0f, 0f)),
			Pen(map, uiCam, "PigPen", CreepType.Pig, new Vector3(40f, 0f, 0f)),
			Pen(map, uiCam, "CowPen", CreepType.Cow, new Vector3(0f, 0f, 40f)),
		};
		// Three tower pads. LevelTowers names them ChickenPad, PigPad and CowPad by their order
		// among the map's children, so this order fixes those names.
		foreach (Vector3 p in new[] { new Vector3(-20f, 0f, 6f), new Vector3(20f, 0f, 6f), new Vector3(6f, 0f, 20f) }) Pad(map, p);
		// The waves start empty. LevelEnemies finds these two objects by name and fills them, so
		// the names must not change.
		Kit.At("ProtesterSpawn", map, new Vector3(-20f, 0f, 30f)).AddComponent<ProtesterSpawnPoint>().waves = new List<ProtesterSpawnPoint.ProtesterWave>();
		Kit.At("UfoSpawn", map, new Vector3(20f, 0f, 30f)).AddComponent<UfoSpawnPoint>().waves = new List<UfoSpawnPoint.UfoWave>();
		lm.farmHeroSpline = Kit.At("HeroWalk", map, new Vector3(0f, 0f, -10f)).AddComponent<Spline>();
		// The third node returns to the first point, so the hero walks from x -10 to 10 and back.
		foreach (Vector3 p in new[] { new Vector3(-10f, 0f, 0f), new Vector3(10f, 0f, 0f), new Vector3(-10f, 0f, 0f) }) Kit.At("Node", lm.farmHeroSpline.transform, p);

		gm.levelManager = lm;
		gm.uiManager = ui;
		gm.gameCamera = cam.GetComponent<Camera>();
		gm.creepPrefabs = LevelPrefabs.creeps;
		gm.ufos = new List<Ufo>();
		// The reticule is a ParticleSystem object parented to the map.
		gm.targetReticule = Kit.Obj("TargetReticule", map, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		gm.particlePlayer = Kit.Add<ParticlePlayer>("ParticlePlayer");
		gm.particlePlayer.particles = LevelPrefabs.Particles();
		// LevelTowers, LevelEnemies and LevelBoss look up this object by the name PoolManager and
		// append to its entries, so they must run after this line.
		Kit.Add<PoolManager>("PoolManager").pools = LevelPrefabs.Pools();
		// The managers were assigned to gm above because LevelTowers reads
		// gm.levelManager.slaughterhouse and gm.uiManager.
		LevelTowers.Build(gm, map);
		LevelEnemies.Build(gm, levelId);
		LevelTutorialSteps.Build(levelId, uiRoot.transform, ui, map);
		LevelBoss.Build(levelId, lm, map);
	}

	// One wave: two chickens, a pig and a cow, each from its own pen.
	static CreepWave Wave() => new CreepWave
	{
		spawns = new List<CreepSpawn>
		{
			new CreepSpawn { creepType = CreepType.Chicken, path = 0 },
			new CreepSpawn { creepType = CreepType.Chicken, path = 0, spawnTime = 2 },
			new CreepSpawn { creepType = CreepType.Pig, path = 1 },
			new CreepSpawn { creepType = CreepType.Cow, path = 2 },
		},
	};

	// The ground (layer 8): quads of water, mud and pasture on the paths, and a field tagged Plains on the chickens' path.
	static void Ground(Transform map)
	{
		// A 120x0.2x120 solid box centred 0.1 down, so its top surface is at y = 0.
		GameObject g = Kit.Obj("Ground", map);
		g.layer = LayerMasks.groundLayer;
		Kit.Box(g, new Vector3(120f, 0.2f, 120f), new Vector3(0f, -0.1f, 0f));
		// The quads are given in the grid's own integer units and are not converted to world
		// positions here.
		g.AddComponent<GridInfoContainer>().funQuads = new[]
		{
			new FunQuad { left = -7, top = -1, width = 3, height = 2, environment = CreepEnvironment.Water },
			new FunQuad { left = 8, top = -1, width = 3, height = 2, environment = CreepEnvironment.Mud },
			new FunQuad { left = -1, top = 8, width = 2, height = 3, environment = CreepEnvironment.Pasture },
		};
		// Sits at x -26, between the chicken path's first two nodes (-36 and -20), with a 6x0.3x4
		// box.
		GameObject plains = Kit.At("PlainsField", map, new Vector3(-26f, 0f, 0f));
		plains.layer = LayerMasks.groundLayer;
		plains.tag = "Plains";
		Kit.Box(plains, new Vector3(6f, 0.3f, 4f), Vector3.zero);
	}

	static CreepPath Path(Transform parent, string name, params Vector3[] nodes)
	{
		GameObject g = Kit.Obj(name, parent, typeof(Spline));
		// The nodes become children of the Spline's object, numbered in the order given.
		for (int i = 0; i < nodes.Length; i++) Kit.At("Node" + i, g.transform, nodes[i]);
		CreepPath p = g.AddComponent<CreepPath>();
		// An empty splines array, not a null one.
		p.splines = new Spline[0];
		return p;
	}

	// A pen (a start building, on the mouse-over layer) with the loop its livestock circle, and its waypoint on the UI.
	static StartBuilding Pen(Transform map, Camera uiCam, string name, CreepType type, Vector3 position)
	{
		GameObject g = Kit.At(name, map, position);
		g.layer = LayerMasks.mouseOverLayer;
		StartBuilding b = g.AddComponent<StartBuilding>();
		b.creepType = type;
		// A solid 6x4x6 box standing on the ground. It is on the mouse-over layer so the pen can
		// be pointed at.
		Kit.Box(g, new Vector3(6f, 4f, 6f), new Vector3(0f, 2f, 0f));
		b.overlayTextPos = Kit.At("OverlayPos", g.transform, new Vector3(0f, 5f, 0f)).transform;
		b.buildingObject = Kit.Obj("Barn", g.transform);
		b.buildingObject.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material() };
		b.circlingCenter = g.transform;
		b.circlingRadius = 2f;
		// Five corners with the last one equal to the first, so the square loop closes.
		b.internalPaths = new List<CreepPath> { Path(g.transform, "PenLoop", new Vector3(2f, 0f, 2f), new Vector3(-2f, 0f, 2f), new Vector3(-2f, 0f, -2f), new Vector3(2f, 0f, -2f), new Vector3(2f, 0f, 2f)) };
		// The waypoint is parented to the UI camera, not to the map.
		Waypoint w = b.myWaypoint = Kit.Add<Waypoint>(name + "Waypoint", uiCam.transform);
		w.guiCam = uiCam;
		w.sprite = Kit.Sprite("WaypointIcon", w.transform);
		w.arrowPivot = Kit.Obj("ArrowPivot", w.transform).transform;
		w.arrowSprite = Kit.Sprite("Arrow", w.arrowPivot);
		w.circleBackground = Kit.Obj("Circle", w.transform);
		return b;
	}

	// The slaughterhouse: a trigger that takes in meat blobs, the building to click, and the dragging crew.
	static Slaughterhouse Slaughterhouse(Transform map)
	{
		GameObject g = Kit.Obj("Slaughterhouse", map);
		Slaughterhouse s = g.AddComponent<Slaughterhouse>();
		// The 10x4x10 trigger with its kinematic Rigidbody is the area that takes in blobs. The
		// smaller solid building inside it carries the click collider.
		Kit.Box(g, new Vector3(10f, 4f, 10f), new Vector3(0f, 2f, 0f), true);
		g.AddComponent<Rigidbody>().isKinematic = true;
		GameObject building = Kit.Obj("SlaughterhouseBuilding", g.transform);
		building.layer = LayerMasks.mouseOverLayer;
		Kit.Box(building, new Vector3(6f, 4f, 6f), new Vector3(0f, 2f, 0f));
		building.AddComponent<SlaughterhouseCollider>().slaughterhouse = s;
		s.hiredHandSpawnPoint = Kit.At("HiredHandSpawn", g.transform, new Vector3(0f, 0f, -6f)).transform;
		s.murdermobileGoto = Kit.At("MeatmobileSpot", g.transform, new Vector3(6f, 0f, -6f)).transform;

		DragginCrew crew = s.dragginCrew = Kit.Add<DragginCrew>("DragginCrew", g.transform);
		crew.bringCorpsesHere = Kit.At("CorpseDrop", crew.transform, new Vector3(0f, 0f, -4f)).transform;
		crew.crewManSpawn1 = Kit.At("CrewSpawn1", crew.transform, new Vector3(-2f, 0f, -4f)).transform;
		crew.crewManSpawn2 = Kit.At("CrewSpawn2", crew.transform, new Vector3(2f, 0f, -4f)).transform;
		GameObject men = Kit.Obj("Crew", crew.transform);
		// The out arguments write straight into the crew's fields.
		crew.agent1 = CrewMan(men.transform, "CrewMan1", crew.crewManSpawn1, out crew.animation1, out crew.vehicleGroup1, out crew.vehicleLvl1_1, out crew.vehicleLvl2_1);
		crew.agent2 = CrewMan(men.transform, "CrewMan2", crew.crewManSpawn2, out crew.animation2, out crew.vehicleGroup2, out crew.vehicleLvl1_2, out crew.vehicleLvl2_2);
		// The crew men start hidden under one parent.
		men.SetActive(false);
		crew.draggerCircleLineRenderer = Kit.Add<CircleLineRenderer>("DraggerRange", crew.transform);
		crew.draggerCircleLineRenderer.lineRenderer = crew.draggerCircleLineRenderer.gameObject.AddComponent<LineRenderer>();
		return s;
	}

	static NavMeshAgent CrewMan(Transform parent, string name, Transform spawn, out Animation anim, out GameObject vehicles, out GameObject lvl1, out GameObject lvl2)
	{
		// men sits at the crew's origin, so the spawn's localPosition puts the man exactly on his
		// spawn point.
		GameObject g = Kit.At(name, parent, spawn.localPosition);
		NavMeshAgent a = g.AddComponent<NavMeshAgent>();
		anim = Kit.Anim(Kit.Obj("Man", g.transform), "walk", 1f, true);
		vehicles = Kit.Obj("Forklift", g.transform);
		lvl1 = Kit.Obj("ForkliftLvl1", vehicles.transform);
		lvl2 = Kit.Obj("ForkliftLvl2", vehicles.transform);
		return a;
	}

	// A placement pad for a tower, on the mouse-over layer.
	static void Pad(Transform map, Vector3 position)
	{
		GameObject g = Kit.At("PlacementPad", map, position);
		g.layer = LayerMasks.mouseOverLayer;
		TowerPlacementArea a = g.AddComponent<TowerPlacementArea>();
		Kit.Box(g, new Vector3(4f, 1f, 4f), new Vector3(0f, 0.5f, 0f));
		a.funMesh = a.platformRenderer = Kit.Obj("Platform", g.transform).AddComponent<SkinnedMeshRenderer>();
		a.unselectedMaterial = new Material();
		a.highlightedMaterial = new Material();
		a.selectedMaterial = new Material();
		a.usedMaterial = new Material();
		a.cartoonPuff = Kit.Obj("Puff", g.transform).AddComponent<ParticleSystem>();
		a.towerShutdownEffect = Kit.Obj("ShutdownEffect", g.transform).AddComponent<ParticleSystem>();
		a.towerSlamEffect = Kit.Obj("SlamEffect", g.transform).AddComponent<ParticleSystem>();
		a.prodderHangoutZone = Kit.At("ProdderHangout", g.transform, new Vector3(0f, 0f, 3f)).transform;
		a.blartPatrolLeft = Kit.At("PatrolLeft", g.transform, new Vector3(-3f, 0f, 0f)).transform;
		a.blartPatrolRight = Kit.At("PatrolRight", g.transform, new Vector3(3f, 0f, 0f)).transform;
		a.blartPatrolBack = Kit.At("PatrolBack", g.transform, new Vector3(0f, 0f, -3f)).transform;
		// All three levels share one empty array.
		a.level1Stuff = a.level2Stuff = a.level3Stuff = new GameObject[0];
	}
}
