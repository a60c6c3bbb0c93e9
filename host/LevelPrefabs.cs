// The prefabs that a level loads through Resources (the heroes, Powerups/FatBomb, LivestockPenTrigger, RelocationCrate),
// and those that its scene holds: the livestock, the pool's entries and the particle effects.
using UnityEngine;

public static class LevelPrefabs
{
	public static GameObject Hero(string name)
	{
		// A root object with no parent. Its walk clip loops at 1 second and its idle clip plays
		// once over 2 seconds.
		FarmHero h = Kit.Add<FarmHero>(name);
		h.myAnimation = Kit.Anim(h.gameObject, "walk", 1f, true);
		h.myAnimation.AddClip("idle", 2f);
		h.walkAnim = "walk";
		h.idleAnim = "idle";
		return h.gameObject;
	}

	public static GameObject FatBomb() => Kit.Obj("FatBomb", null, typeof(FatBomb));

	public static GameObject LivestockPenTrigger()
	{
		GameObject g = Kit.Obj("LivestockPenTrigger", null, typeof(LivestockPen));
		// A 4x2x4 trigger centred on the pen, created disabled. The kinematic Rigidbody lets it
		// raise trigger events once it is enabled.
		Kit.Box(g, new Vector3(4f, 2f, 4f), Vector3.zero, true).enabled = false;
		g.AddComponent<Rigidbody>().isKinematic = true;
		return g;
	}

	public static GameObject RelocationCrate()
	{
		RelocationCrate c = Kit.Add<RelocationCrate>("RelocationCrate");
		c.anim = Kit.Anim(c.gameObject, "RelocationCrate_1", 1f);
		return c.gameObject;
	}

	// The scene's prefabs, built once, out of the scene.
	static Transform holder;
	public static Creep[] creeps;
	static PooledObject[] pooled;
	static int[] poolCounts;
	static PooledParticle[] particles;

	/// <summary>
	/// The holder is static, so the prefabs are built once and later calls return at once. Pools,
	/// Particles and LevelScene's read of creeps all depend on this having run first.
	/// </summary>
	public static void Make()
	{
		if (holder != null) return;
		holder = PlayerLoop.Asset(() => Kit.Obj("LevelPrefabs")).transform;
		// The order is Pig, Chicken, Cow, and LevelScene hands this array unchanged to
		// GameManager.creepPrefabs.
		creeps = new Creep[]
		{
			Creep<CreepPig>(holder, "Pig", 3f, 8, 4, "meatBlobPig"),
			Creep<CreepChicken>(holder, "Chicken", 2.5f, 5, 2, "meatBlobChicken"),
			Creep<CreepCow>(holder, "Cow", 5f, 12, 6, "meatBlobCow"),
		};
		// The order here is matched index by index with poolCounts. Adding or moving an entry
		// means changing both arrays.
		pooled = new[]
		{
			Bars<CreepHealthOverlay>(holder, "creepHealthOverlay"), Bars<EnemyHealthOverlay>(holder, "enemyHealthOverlay"),
			Overlay<StartBuildingOverlay>(holder, "startBuildingOverlay"), Overlay<SlaughterhouseOverlay>(holder, "slaughterHouseOverlay"),
			Popup(holder, "murderbuxPopup"), Popup(holder, "xMark"), Cloud(holder),
			Blob(holder, "meatBlobChicken"), Blob(holder, "meatBlobPig"), Blob(holder, "meatBlobCow"),
			Overlay<ShutdownClockOverlay>(holder, "shutdownClock"), Pooled(holder, "chevron"),
		};
		// Example: creepHealthOverlay gets 20, deathCloud (index 6) gets 4, and each of the three
		// meat blobs gets 8. Twelve counts for twelve prefabs.
		poolCounts = new[] { 20, 4, 3, 1, 10, 1, 4, 8, 8, 8, 6, 4 };
		string[] names = { "creepDeath", "meatsplosion", "bombExplosion", "penCreateCoverup", "nomnomChicken", "nomnomPig", "nomnomCow", "drinkChicken", "drinkPig", "drinkCow", "cattleProdChicken", "cattleProdPig", "cattleProdCow", "shotgunBlast" };
		particles = new PooledParticle[names.Length];
		// Each effect is its own ParticleSystem object named as in names, so the fourteen names
		// become fourteen PooledParticle prefabs.
		for (int i = 0; i < names.Length; i++) particles[i] = Kit.Obj(names[i], holder, typeof(ParticleSystem)).AddComponent<PooledParticle>();
	}

	// The pool's entries, each named as the code spawns it.
	public static PoolManager.PoolEntry[] Pools()
	{
		// pooled is null until Make runs, so calling this first throws.
		PoolManager.PoolEntry[] e = new PoolManager.PoolEntry[pooled.Length];
		for (int i = 0; i < e.Length; i++) e[i] = new PoolManager.PoolEntry { prefab = pooled[i], count = poolCounts[i] };
		return e;
	}

	// The particle effects played by name.
	public static ParticlePlayer.ParticleEntry[] Particles()
	{
		ParticlePlayer.ParticleEntry[] e = new ParticlePlayer.ParticleEntry[particles.Length];
		// Every effect gets two pooled instances.
		for (int i = 0; i < e.Length; i++) e[i] = new ParticlePlayer.ParticleEntry { prefab = particles[i], count = 2 };
		return e;
	}

	/// <summary>
	/// Values grow linearly with size. For Pig (bux 8, meat 4), skinny/normal/large/xl pay
	/// 8/16/24/32 bux and 4/8/12/16 meat. The curve gives 1 meat piece at 0 and 4 at 1.
	/// </summary>
	static Creep Creep<T>(Transform holder, string name, float health, int bux, int meat, string meatType) where T : Creep
	{
		GameObject g = Kit.Obj(name, holder);
		// This overrides the holder's layer that Kit.Obj copied onto the object.
		g.layer = LayerMasks.charactersLayer;
		T c = g.AddComponent<T>();
		// A solid 1x1x1.5 box whose base sits on the ground, because its centre is half a unit up.
		Kit.Box(g, new Vector3(1f, 1f, 1.5f), new Vector3(0f, 0.5f, 0f));
		c.settings = new CreepSettings
		{
			maxHealth = health, skinnyValue = bux, normalValue = bux * 2, largeValue = bux * 3, xlValue = bux * 4,
			skinnyValueMeat = meat, normalValueMeat = meat * 2, largeValueMeat = meat * 3, xlValueMeat = meat * 4,
			meatPiecesAtPointOnCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 4f)), meatType = meatType,
			penOpenSound = name + "PenOpen", meatsplosionSound = "Meatsplosion",
		};
		c.mainMeshParent = Kit.Obj("Body", g.transform).transform;
		c.mainMesh = Mesh("Mesh", c.mainMeshParent);
		c.normalAnim = Kit.Anim(c.mainMeshParent.gameObject, "walk", 1f, true);
		c.dupedMeshParent = Kit.Obj("DupeBody", g.transform).transform;
		c.dupedMesh = Mesh("DupeMesh", c.dupedMeshParent);
		c.dupeAnim = Kit.Anim(c.dupedMeshParent.gameObject, "walk", 1f, true);
		// Both the duplicate mesh and its parent start hidden, so the duplicate stays invisible
		// even if only one of them is switched on.
		c.dupedMesh.gameObject.SetActive(false);
		c.dupedMeshParent.gameObject.SetActive(false);
		GameObject potential = Kit.Obj("PotentialBody", g.transform);
		c.potentialMesh = Mesh("PotentialMesh", potential.transform);
		c.potentialAnim = Kit.Anim(potential, "walk", 1f, true);
		potential.SetActive(false);
		c.healthOverlayPosition = Kit.Obj("OverlayPos", g.transform).transform;
		c.healthOverlayPosition.localPosition = new Vector3(0f, 2f, 0f);
		c.projectileTarget = Kit.Obj("Target", g.transform).transform;
		c.projectileTarget.localPosition = new Vector3(0f, 0.5f, 0f);
		c.selectionParticle = Kit.Obj("Selection", g.transform).AddComponent<ParticleSystem>();
		c.blobShadow = Kit.Obj("Shadow", g.transform);
		// Five vertical offsets, from 0.3 to 0.7 in steps of 0.1.
		c.deathYOffsets = new[] { 0.3f, 0.4f, 0.5f, 0.6f, 0.7f };
		return c;
	}

	// A mesh with its collider and the three mutations that switch on in order (top, right, left).
	static CreepMesh Mesh(string name, Transform parent, bool mutations = true)
	{
		GameObject g = Kit.Obj(name, parent);
		SkinnedMeshRenderer r = g.AddComponent<SkinnedMeshRenderer>();
		r.sharedMaterials = new[] { new Material() };
		CreepMesh m = g.AddComponent<CreepMesh>();
		// The mutation meshes come through here with mutations false. They get a disabled
		// renderer, no collider and no mutations of their own, which ends the recursion after one
		// level.
		if (!mutations)
		{
			r.enabled = false;
			return m;
		}
		Kit.Box(g, new Vector3(1f, 1f, 1.5f), new Vector3(0f, 0.5f, 0f));
		m.topMutation = Mesh("TopMutation", g.transform, false);
		m.rightMutation = Mesh("RightMutation", g.transform, false);
		m.leftMutation = Mesh("LeftMutation", g.transform, false);
		// All three mutations share one start transform at the mesh origin and one end transform a
		// unit above it.
		m.topMutationStart = m.rightMutationStart = m.leftMutationStart = Kit.Obj("MutationStart", g.transform).transform;
		m.topMutationEnd = m.rightMutationEnd = m.leftMutationEnd = Kit.At("MutationEnd", g.transform, Vector3.up).transform;
		return m;
	}

	static PooledObject Pooled(Transform parent, string name) => Kit.Obj(name, parent).AddComponent<PooledObject>();

	static PooledObject Bars<T>(Transform ui, string name) where T : OverlayElement
	{
		PooledObject p = Pooled(ui, name);
		T o = p.gameObject.AddComponent<T>();
		GameObject bars = Kit.Obj("Bars", p.transform);
		// The type tests pick which bar set to build. Any other OverlayElement type gets only the
		// empty Bars child.
		if (o is CreepHealthOverlay c)
		{
			c.bars = bars;
			c.healthBar = Kit.Sprite("HealthBar", bars.transform);
			c.maxSizeBar = Kit.Sprite("MaxSizeBar", bars.transform);
			c.sizeBar = Kit.Sprite("SizeBar", bars.transform);
			c.hydrationBar = Kit.Sprite("HydrationBar", bars.transform);
			c.immunityBar = Kit.Sprite("ImmunityBar", bars.transform);
			c.sizeLabel = Kit.Label("SizeLabel", bars.transform);
		}
		else if (o is EnemyHealthOverlay e)
		{
			e.bars = bars;
			e.healthBar = Kit.Sprite("HealthBar", bars.transform);
		}
		return p;
	}

	static PooledObject Overlay<T>(Transform ui, string name) where T : OverlayElement
	{
		PooledObject p = Pooled(ui, name);
		T o = p.gameObject.AddComponent<T>();
		if (o is StartBuildingOverlay s)
		{
			s.overlayText = Kit.Label("PenName", s.transform);
			s.helperLabel = Kit.Label("PenCount", s.transform);
			s.murderBuxRewardLabel = Kit.Label("BonusLabel", s.transform);
			// The button's UIButtonMessage sends OnClick to the overlay's own object. Its label is
			// a child of the button.
			s.letOutButton = Kit.Button("LetOutButton", s.transform, s.gameObject, "OnClick");
			s.buttonLabel = Kit.Label("LetOutLabel", s.letOutButton.transform);
		}
		else if (o is SlaughterhouseOverlay h)
			h.overlayText = Kit.Label("SlaughterhouseCount", h.transform);
		else if (o is ShutdownClockOverlay c)
			c.fillCircle = Kit.Sprite("FillCircle", c.transform);
		return p;
	}

	static PooledObject Popup(Transform ui, string name)
	{
		PooledObject p = Pooled(ui, name);
		p.gameObject.AddComponent<OverlayElement>();
		p.gameObject.AddComponent<UILabel>();
		return p;
	}

	static PooledObject Cloud(Transform holder)
	{
		GameObject g = Kit.Obj("deathCloud", holder);
		DeathCloud d = g.AddComponent<DeathCloud>();
		d.damagePerSecond = 0.1f;
		d.lifetime = 10f;
		d.rotationSpeed = 30f;
		g.AddComponent<Rigidbody>().isKinematic = true;
		Kit.Box(g, Vector3.one, Vector3.zero, true);
		// DeathCloud is returned where a PooledObject is expected, so it must derive from
		// PooledObject. It damages at 0.1 per second, lasts 10 seconds and is a 1-unit trigger.
		return d;
	}

	/// <summary>
	/// Public so that LevelBoss can build its CEO blobs in the same way.
	/// </summary>
	public static PooledObject Blob(Transform holder, string name)
	{
		GameObject g = Kit.Obj(name, holder);
		g.layer = LayerMasks.charactersLayer;
		// Unlike the other pooled triggers, this Rigidbody is not kinematic, so gravity and
		// collisions move the blob.
		g.AddComponent<Rigidbody>();
		g.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material() };
		MeatBlob b = g.AddComponent<MeatBlob>();
		b.boxCollider = Kit.Box(g, Vector3.one * 0.5f, Vector3.zero);
		// The pick-up sphere has radius 1, which reaches well past the 0.5 box around it.
		b.pickUpCollider = g.AddComponent<SphereCollider>();
		b.pickUpCollider.radius = 1f;
		return b;
	}
}
