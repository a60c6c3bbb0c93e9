// A level's towers and hired hands: the six tower prefabs and their projectiles in the pool, the prodder and the guard,
// the tower upgrade panel's buttons, the pads named by the path they watch (ChickenPad, PigPad, CowPad), and the meat
// truck parked by the slaughterhouse.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using M = TowerSettings.TargetingMode;

public static class LevelTowers
{
	static Transform holder;
	static Tower[] towers;
	static PooledObject[] shots;
	static HiredHand[] hands;

	public static void Build(GameManager gm, Transform map)
	{
		// Built once. Later levels reuse the static prefabs.
		Make();
		// Copied into new lists, so GameManager cannot change the static arrays.
		gm.towerPrefabs = new List<Tower>(towers);
		gm.hiredHandPrefabs = new List<HiredHand>(hands);
		PoolManager pool = GameObject.Find("PoolManager").GetComponent<PoolManager>();
		// Four of each of the seven projectile prefabs are added to the entries LevelScene set.
		pool.pools = pool.pools.Concat(shots.Select(s => new PoolManager.PoolEntry { prefab = s, count = 4 })).ToArray();
		// Each pad's prodder waits 3 units from it toward the path it watches, within reach of the animals.
		TowerPlacementArea[] pads = map.GetComponentsInChildren<TowerPlacementArea>();
		for (int i = 0; i < pads.Length; i++)
		{
			// The name table has three entries, which matches the three pads LevelScene places.
			// With a pad count above three, the lookup would throw.
			pads[i].name = new[] { "ChickenPad", "PigPad", "CowPad" }[i];
			// Example: ChickenPad at (-20,0,6) moves its hangout 3 back to z 3, toward the chicken
			// path at z 0. CowPad at (6,0,20) moves it 3 left to x 3, toward the cow path at x 0.
			pads[i].prodderHangoutZone.localPosition = 3f * (i < 2 ? Vector3.back : Vector3.left);
		}

		// The truck finds the slaughterhouse itself at Start, so the slaughterhouse does not hide it before then.
		Slaughterhouse house = gm.levelManager.slaughterhouse;
		// The truck starts at the world position of the slaughterhouse's meatmobile spot, and that
		// spot is also its idle spot.
		GameObject truck = Kit.At("MeatTruck", map, house.murdermobileGoto.position);
		truck.AddComponent<NavMeshAgent>();
		Meatmobile m = truck.AddComponent<Meatmobile>();
		m.idleSpot = house.murdermobileGoto;
		m.vehicleModels = new[] { Kit.Obj("TruckLv1", truck.transform), Kit.Obj("TruckLv2", truck.transform), Kit.Obj("TruckLv3", truck.transform) };
		// A 2x2x3 trigger centred one unit up, made to report contacts by the kinematic Rigidbody.
		Kit.Box(truck, new Vector3(2f, 2f, 3f), Vector3.up, true);
		truck.AddComponent<Rigidbody>().isKinematic = true;

		// Five buttons whose sprites and labels are stored at matching indices. Each label's name
		// swaps Button for Text, so UpgradeButton gets UpgradeText.
		TowerUpgradeSelectionPanel panel = gm.uiManager.GetComponentInChildren<TowerUpgradeSelectionPanel>();
		string[] names = { "UpgradeButton", "SellButton", "RelocateButton", "SecurityButton", "ProdderButton" };
		panel.buttons = new UISprite[names.Length];
		panel.texts = new UILabel[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			GameObject b = Kit.Button(names[i], panel.transform);
			b.AddComponent<MainMenuGenericButton>().target = panel.gameObject;
			panel.buttons[i] = b.GetComponent<UISprite>();
			panel.texts[i] = Kit.Label(names[i].Replace("Button", "Text"), b.transform);
		}
	}

	static void Make()
	{
		if (holder != null) return;
		holder = PlayerLoop.Asset(() => Kit.Obj("TowerPrefabs")).transform;
		Tower geneto = Make<Tower>("GenetoTower", DamageTypes.Geneto, 60, 8f, 2f, 0f, M.FireAtNearest);
		geneto.genetoGun = Kit.At("GenetoGun", geneto.transform, new Vector3(0f, 3f, 0f)).transform;
		Transform beam = Kit.Obj("Beam", geneto.genetoGun).transform;
		for (int i = 0; i < 20; i++) geneto.genetoBeams.Add(Kit.Obj("BeamPiece", beam).transform);
		geneto.genetoIdle = Kit.Obj("Idle", geneto.genetoGun).AddComponent<ParticleSystem>();
		geneto.genetoChargeUp = Kit.Obj("ChargeUp", geneto.genetoGun).AddComponent<ParticleSystem>();
		// Levels collects all three settings, so the hit chance of 1 applies at every level.
		foreach (TowerSettings s in Levels(geneto)) s.genetoHitChance = 1f;

		Tower hormone = Make<HormonesTower>("HormoneTower", DamageTypes.GrowthHormones, 40, 8f, 1f, 0.5f, M.FireAtNeediest);
		Tower corn = Make<CornTower>("CornTower", DamageTypes.Food, 30, 8f, 1f, 0.5f, M.FireAtNeediest);

		WaterTower water = Make<WaterTower>("WaterTower", DamageTypes.Drink, 40, 8f, 1f, 1f, M.FireAtNeediest);
		Transform hose = Kit.At("Hose", water.transform, new Vector3(0f, 1f, 0f)).transform;
		// Each cone reaches the same distance as that level's range. Make gives range + level
		// index, so 8, 9 and 10.
		water.lv1Triggers = Cone(hose, 1, 8f);
		water.lv2Triggers = Cone(hose, 2, 9f);
		water.lv3Triggers = Cone(hose, 3, 10f);
		water.lv1Range = 8f;
		water.lv2Range = 9f;
		water.lv3Range = 10f;

		AntibioticsTower pills = Make<AntibioticsTower>("AntibioticsTower", DamageTypes.Antibiotics, 50, 8f, 1.5f, 0.3f, M.FireAtNeediest);
		pills.catapults = new List<Transform>();
		// Each catapult object carries a 0.5-second fling clip, and its Bucket child is the
		// transform added to the list.
		for (int i = 1; i <= 3; i++) pills.catapults.Add(Kit.Obj("Bucket", Kit.Anim(Kit.Obj("Catapult" + i, pills.transform), "fling", 0.5f).transform).transform);

		// With a base range of 32, the three levels reach 32, 33 and 34.
		FlakTower flak = Make<FlakTower>("FlakTower", DamageTypes.Flak, 50, 32f, 0.5f, 1f, M.LockUntilOutOfRange);
		flak.yRotator = Kit.At("YRotator", flak.transform, new Vector3(0f, 2f, 0f)).transform;
		flak.xRotator = Kit.Obj("XRotator", flak.yRotator).transform;
		flak.projectileOrigins1 = Barrels(flak.xRotator, 1);
		flak.projectileOrigins2 = Barrels(flak.xRotator, 2);
		flak.projectileOrigins3 = Barrels(flak.xRotator, 3);
		flak.missileProjectileType = "FlakMissile";

		towers = new[] { geneto, hormone, corn, water, pills, flak };
		hands = new HiredHand[] { Prodder(), Guard() };
		// Each projectile name is the damage type followed by Shot (for example DrinkShot), plus
		// FlakMissile, giving seven pooled prefabs. The guard's FlakShot is one of them.
		shots = towers.Select(t => t.projectileType).Append(flak.missileProjectileType).Select(n => Kit.Obj(n, holder).AddComponent<PooledObject>()).ToArray();
	}

	static HiredHand Prodder()
	{
		CattleProdder p = Hand<CattleProdder>("Prodder", 10);
		p.moveSpeed = 5f;
		p.anim = Kit.Anim(p.gameObject, "Char_NewWalk_Prodder", 1f, true);
		p.anim.AddClip("Char_Prodder_Prod", 0.5f);
		p.myLight = Kit.Obj("ProdLight", p.transform, typeof(Light)).GetComponent<Light>();
		p.myModels = new GameObject[3];
		p.myProdModels = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			p.myModels[i] = Kit.Obj("ProdderLv" + (i + 1), p.transform);
			p.myProdModels[i] = Kit.Obj("Prod", p.myModels[i].transform);
		}
		return p;
	}

	static HiredHand Guard()
	{
		PaulBlart g = Hand<PaulBlart>("Guard", 10);
		g.characterAnim = Kit.Anim(g.gameObject, "Char_NewWalk_Raised", 1f, true);
		g.characterAnim.AddClip("Char_Protest", 1f, true);
		g.nonSegwayMan = Kit.Obj("OnFoot", g.transform);
		g.baton = Kit.Obj("Baton", g.nonSegwayMan.transform);
		g.shotgun = Kit.Obj("Shotgun", g.nonSegwayMan.transform);
		g.segwayMan = Kit.Obj("OnSegway", g.transform);
		g.segwayMan.SetActive(false);
		g.blastLocation = Kit.At("Blast", g.transform, new Vector3(0f, 1f, 1f)).transform;
		g.projectileType = "FlakShot";
		g.projectileImpactEffect = "";
		return g;
	}

	// A hired hand that walks, and sells back for value, twice and three times that at levels 2 and 3.
	static T Hand<T>(string name, int value) where T : HiredHand
	{
		GameObject g = Kit.Obj(name, holder, typeof(NavMeshAgent));
		T h = g.AddComponent<T>();
		// With value 10, the hand sells back for 10, 20 and 30.
		h.sellValueLv1 = value;
		h.sellValueLv2 = value * 2;
		h.sellValueLv3 = value * 3;
		return h;
	}

	static TowerSettings[] Levels(Tower t) => new[] { t.settings, t.settingsLv2, t.settingsLv3 };

	// A tower whose levels cost cost, 2 cost and 3 cost, each reaching a unit further and doing half as much again.
	static T Make<T>(string name, DamageTypes type, int cost, float range, float interval, float damage, M mode) where T : Tower
	{
		T t = Kit.Add<T>(name, holder);
		TowerSettings[] s = new TowerSettings[3];
		for (int i = 0; i < 3; i++)
			s[i] = new TowerSettings
			{
				damageType = type, buildCost = cost * (i + 1), saleCost = cost * (i + 1) / 2, buildTime = 2f, removeTime = 1f, targetingMode = mode,
				range = range + i, shotInterval = interval, damagePerShot = damage * (1f + i * 0.5f), shotSpeed = 20f, ignoreIfAbovePercent = 0.95f,
				projectileImpactEffect = "", projectileImpactSound = "",
			};
		t.settings = s[0];
		t.settingsLv2 = s[1];
		t.settingsLv3 = s[2];
		t.moveSpeed = 10f;
		t.projectileType = type + "Shot";
		t.projectileOrigin = Kit.At("Muzzle", t.transform, new Vector3(0f, 3f, 0f)).transform;
		t.genetoBeams = new List<Transform>();
		t.towerModels = new List<GameObject>();
		t.gunModels = new List<GameObject> { Kit.Obj("Gun", Kit.At("Turret", t.transform, new Vector3(0f, 2f, 0f)).transform) };
		Kit.Obj("Body", t.transform).AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material() };
		t.chevronOrigin = Kit.At("ChevronOrigin", t.transform, new Vector3(0f, 5f, 0f)).transform;
		t.myCircleLineRenderer = Ring("RangeRing", t.transform);
		t.potentialRing = Ring("UpgradeRing", t.transform);
		return t;
	}

	static CircleLineRenderer Ring(string name, Transform parent)
	{
		CircleLineRenderer r = Kit.Add<CircleLineRenderer>(name, parent);
		r.lineRenderer = r.gameObject.AddComponent<LineRenderer>();
		return r;
	}

	// A water tower's spray for one level: a trigger box reaching range ahead of the hose, which turns to its target.
	static List<WaterTowerTrigger> Cone(Transform hose, int level, float range)
	{
		GameObject g = Kit.Obj("Spray", Kit.Obj("ConeLv" + level, hose).transform);
		// The box is range deep and centred range/2 ahead, so it covers exactly from the hose to
		// the range.
		Kit.Box(g, new Vector3(4f, 3f, range), new Vector3(0f, 0f, range / 2f), true);
		g.AddComponent<Rigidbody>().isKinematic = true;
		return new List<WaterTowerTrigger> { g.AddComponent<WaterTowerTrigger>() };
	}

	// A flak level's two muzzles, each three below a barrel that recoils.
	static List<Transform> Barrels(Transform parent, int level)
	{
		List<Transform> muzzles = new List<Transform>();
		for (int i = 0; i < 2; i++)
		{
			// The two barrels sit half a unit either side of the rotator. The muzzle is nested
			// under Slide and Mount, one unit forward of the mount.
			GameObject barrel = Kit.At("BarrelLv" + level, parent, new Vector3(i - 0.5f, 0f, 0f));
			Kit.Anim(barrel, "recoil", 0.2f);
			muzzles.Add(Kit.At("Muzzle", Kit.Obj("Mount", Kit.Obj("Slide", barrel.transform).transform).transform, new Vector3(0f, 0f, 1f)).transform);
		}
		return muzzles;
	}
}
