/*
 * Simulates one livestock animal that walks a chain of splines through the level. Each frame Tick
 * reads creepState and either plays a transition (flip, return to path, drop, countdown to
 * explosion, death) or, while walking, applies hunger, thirst and sickness damage, shrinks and
 * dehydrates the animal, and advances pointOnSpline along splines[currSpline]. Other code changes
 * the creep through ApplyDamage, whose damage type selects the stat that moves, and through
 * addSpeedBoost; GetSpeed combines the ground type, the boosts and the creep ahead. GetStepAmount
 * turns currentSize into a step from 1 to 5 that picks rewards, size text, death offsets and the
 * morph tween. Init must run before Tick because it fills health, size, hydration, the overlay and
 * the mesh links, and StaticInit reads the upgrade multipliers once into static fields that every
 * creep shares.
 */
using System.Collections.Generic;
using UnityEngine;

public class Creep : MouseoverPiece
{
    [System.NonSerialized] public float sortingRange;

    public Transform leftOuterBody;
    public Transform rightOuterBody;

	/// <summary>
	/// Active timed boosts. They do not stack: GetSpeed adds only the largest one, and
	/// decaySpeedBoosts counts each one down at the start of every Tick.
	/// </summary>
	public List<SpeedBoost> mySpeedBoosts = new List<SpeedBoost>();

	/// <summary>
	/// Init scales several fields of this object in place (infection damage, weight loss rates and,
	/// with Captain Bulk, maxMaxSize), so later reads see the scaled values.
	/// </summary>
	public CreepSettings settings;
	
	public CreepPath myPath;
	/// <summary>
	/// Fraction from 0 to 1 along splines[currSpline]. Tick advances it by distance over spline
	/// length, and at 1 or more the creep moves on to the next spline.
	/// </summary>
	[System.NonSerialized] public float pointOnSpline;
	/// <summary>
	/// Index into myPath.splines. PutOnPath uses it as it stands, so it must be set before
	/// PutOnPath or Init is called.
	/// </summary>
	[System.NonSerialized] public int currSpline;
	/// <summary>
	/// Used only in the InOuterPen state, where the pen's TickCreep drives the creep instead of the
	/// path code.
	/// </summary>
	public LivestockPen myPen;
	
	private MegaMorph funMorph;
	
	/// <summary>
	/// mainMesh is always ticked. dupedMesh is ticked once DuplicateMesh has activated it, and
	/// potentialMesh is shown for a short time to preview the size at currentMaxSize.
	/// </summary>
	public CreepMesh mainMesh;
	public CreepMesh dupedMesh;
	public CreepMesh potentialMesh;

	public Transform mainMeshParent;
	public Transform dupedMeshParent;
	public Transform projectileTarget;
	public Transform healthOverlayPosition;
	
	public CreepHealthOverlay myHealthOverlay;

	public Animation normalAnim;
	public Animation dupeAnim;
	public Animation potentialAnim;

	public ParticleSystem selectionParticle;
	public GameObject blobShadow;

	/// <summary>
	/// Selects the branch Tick runs each frame. isDead, isTargetable and creepInFrontOfMe also read
	/// it.
	/// </summary>
	public CreepState creepState;
	/// <summary>
	/// Y offsets for the fallen body, indexed by size step minus one and clamped to the last entry
	/// in DeathAnimation.
	/// </summary>
	public float[] deathYOffsets;
	
	public float health;
	/// <summary>
	/// Init sets this from settings.maxHealth times a random factor between 0.9 and 1.1, so a 100
	/// setting gives 90 to 110.
	/// </summary>
	public float myMaxHealth;
	/// <summary>
	/// Kept between 0 and 1.5 by ApplyDamage. Below PersistentData's dangerPercSick, Tick applies
	/// infection damage every frame.
	/// </summary>
	public float immunity;
	/// <summary>
	/// Cap on currentSize that growth hormones raise, up to settings.maxMaxSize.
	/// GetPotentialStepAmount and the potential rewards are based on it.
	/// </summary>
	public float currentMaxSize;
	/// <summary>
	/// Current body size. Food raises it, and Tick lowers it when the creep is over maxMaxSize or
	/// unfed for too long. GetStepAmount maps it to steps with thresholds 1.5, 3, 4 and 5.
	/// </summary>
	public float currentSize;
	public float meatsplosionBlinkTime;
	public float currentHydration;
    public int extraLimbs;
	
	private bool fatBombed;
	private float deathTime;
	private bool spawnedDeathCloud;
	/// <summary>
	/// Time of the last feeding or overfat frame. Weight loss starts only after
	/// settings.timeBeforeLoseWeight seconds have passed since this time.
	/// </summary>
	private float lastFedOrSlowTime;
	
	/// <summary>
	/// Base factor in GetSpeed before the largest boost is added. Init(StartBuilding, int) scales
	/// it by the Juiced upgrade and clamps it to at least 1.
	/// </summary>
	[System.NonSerialized] public float currentSpeedMultiplier = 1.0f;
	
	[System.NonSerialized] public Ufo targetedBy;
	[System.NonSerialized] public GameObject currParticleEffect;
	[System.NonSerialized] public List<GameObject> queuedParticleEffects = new List<GameObject>();
	private float speedMod = 0.8f;
	/// <summary>
	/// Seconds left in the GonnaExplode state. startExploding resets it from PersistentData, and
	/// Tick counts it down with FunkyTimer.funkyTime.
	/// </summary>
	private float timeToExplode = 0.5f;
	/// <summary>
	/// Countdown used by checkBabySpawning once predestineWithBaby has set willSpawnBaby.
	/// </summary>
	private float timeToSpawnBaby = 100.0f;
	
	protected CreepEnvironment currentEnvironment;
	
	/// <summary>
	/// Largest XZ distance at which creepInFrontOfMe still reports the creep ahead. Past this
	/// distance the creep walks at its own speed.
	/// </summary>
	public float animalSeparation = 2.0f;
    /// <summary>
    /// Fraction of the speed of the creep ahead that this creep may not exceed while that creep is
    /// within animalSeparation. With 0.5, a creep ahead at 4 caps this one at 2.
    /// </summary>
    public float slowdownPerc = 0.5f;
    /// <summary>
    /// Seconds after death before the corpse spawns a death cloud and starts to sink. Five seconds
    /// after that, Tick ends the creep. With 30, the cloud appears at 30 s and the creep is done at
    /// 35 s.
    /// </summary>
    public float timeUntilRottingCorpse = 30;
    /// <summary>
    /// corpseDragged and dupeDragged mark the main and duplicate bodies as taken. In the Dead and
    /// Draggin states, Tick finishes the creep once every existing body is taken.
    /// </summary>
    public bool corpseDragged = false;
    public bool dupeDragged = false;
    /// <summary>
    /// While set, each walking Tick applies 50 regular damage.
    /// </summary>
    public bool instaKill = false;
    /// <summary>
    /// Set by SpawnGibs. A Dead creep with this flag ends on its next Tick.
    /// </summary>
    private bool blewUp = false;

    private Vector3 posOnDeath;
    private Quaternion rotOnDeath;

    [System.NonSerialized] public List<WaterTowerTrigger> waterTowerTriggers = new List<WaterTowerTrigger>();
    public List<DeathCloud> deathClouds = new List<DeathCloud>();
    public List<DamageVolume> damageVolumes = new List<DamageVolume>();

    [System.NonSerialized] public int lastDeathCloudFrame = -666;

    public Color maxPotentialColor = Color.white;
    public float timeToShowPotentialFor = 1.0f;

    public Color meatsplosionBlinkColor = Color.white;
    /// <summary>
    /// White means no color has been captured yet. The first blink replaces it with the first
    /// material color it meets, and that color is what blinking off restores.
    /// </summary>
    private Color defaultColor = Color.white;

    /// <summary>
    /// Set once by DuplicateMesh. It doubles the bodies that must be eaten or dragged and changes
    /// the reward and death handling.
    /// </summary>
    public bool hasDuplicate = false;
    private float dupeTime;
	public float deathAnimHorizontalDistance = 5.0f;
    public float deathAnimLength = 2.0f;

    /// <summary>
    /// Counts down from timeToShowPotentialFor while the potential mesh is shown. Tick hides the
    /// mesh when it reaches zero.
    /// </summary>
    private float potentialTimer = 0;
    private bool showingPotential = false;

    /// <summary>
    /// Child CreepMesh arrays are collected lazily on first use. OnDestroy destroys their renderer
    /// materials.
    /// </summary>
    private CreepMesh[] potMeshes;
    private bool isBlinkOn = false;
    private CreepMesh[] mainMeshes;
    private CreepMesh[] dupedMeshes;

    public bool willSpawnBaby = false;
    /// <summary>
    /// A flip rises flipHeight over a third of flipTime, falls back over the other two thirds, and
    /// rotates by numFlips about x over the whole flipTime.
    /// </summary>
    private float flipHeight = 4.0f;
    private float flipTime = 2.25f;
    private float numFlips = 8.0f;

    /// <summary>
    /// While true, hidePotential does nothing, so the potential preview stays up for as long as the
    /// info view is shown.
    /// </summary>
    private bool isShowingInfo;

    public int stepIndex;
    private bool deathInitialized = false;
    private bool stopAnimating = false;
    private bool fallingLeft;
    public float deathAnimYOffset = 0;

    /// <summary>
    /// Last step that started a size tween. The starting value of -666 matches no step from 1 to 5,
    /// so the first GetVisualPercentage call always starts a tween.
    /// </summary>
    private int lastStepAmount = -666;
    private bool isTweening = false;
    private float currTweenValue;

    /// <summary>
    /// Spawns the creep onto a path at a point: registers with the path, fills every stat from
    /// settings and upgrades, links the three meshes back to this creep, and hides the info view.
    /// </summary>
    public void Init( CreepPath path, float point = 0)
    {
        path.incrementNumAnimals();
        PutOnPath( path, point );
        
        myMaxHealth = settings.maxHealth;
        myMaxHealth *= Random.Range(0.9f, 1.1f);
        health = myMaxHealth;
        
        // Every creep starts at immunity 0.5, inside the 0 to 1.5 range that ApplyDamage keeps.
        immunity = 0.5f;
        
        currentMaxSize = settings.startMaxSize;
        currentSize = settings.startSize;
        
        currentHydration = settings.maxHydration;

        creepState = CreepState.WalkingOnPath;

        // The overlay comes from a pool. ReturnHUDToPool gives it back and sets the field to null,
        // and every later use checks for null first.
        myHealthOverlay = OverlayManager.m.SpawnCreepHealthOverlay(healthOverlayPosition);
        myHealthOverlay.gameObject.SetActive(true);
        
        lastFedOrSlowTime = Time.time;
        
        this.funMorph = GetComponent<MegaMorph>();
		
		// The meshes need their owner and their role set before the first Tick calls their Tick
		// methods.
		mainMesh.myCreep = this;
		mainMesh.isDupe = false;
		
		dupedMesh.myCreep = this;
		dupedMesh.isDupe = true;
		
		if(potentialMesh != null)
		{
			potentialMesh.myCreep = this;
			potentialMesh.isPotential = true;
		}
        // The particle object is active but does not emit until something turns emission on.
        selectionParticle.enableEmission = false;
        selectionParticle.gameObject.SetActive(true);
        
        if ( string.IsNullOrEmpty( settings.penOpenSound ) == false )
        {
            JalvazoAudio.PlayAndForget(settings.penOpenSound, transform);
        }
        JalvazoAudio.PlayAndForget("BarnDoor", transform.position);
        
        // The static multipliers must be loaded before the settings are scaled below. Otherwise
        // they would still be 1.
        StaticInit();
        // Medicated scales infection damage: with a value of 0.5, infection hurts at half the
        // rate.
        settings.damagePerSecondWhenInfected *= medicated;

        settings.loseWeightRate *= hardyStock;
        settings.anorexicLoseWeightRate *= hardyStock;

        // Each Init starts with empty trigger, cloud, volume and boost lists, so OnDestroy
        // deregisters only from the volumes this creep entered since then.
        waterTowerTriggers = new List<WaterTowerTrigger>();
        deathClouds = new List<DeathCloud>();
        damageVolumes = new List<DamageVolume>();
        mySpeedBoosts = new List<SpeedBoost>();

        if (PersistentData.data.CaptainBulk)
        {
            settings.maxMaxSize += PersistentData.data.captainBulkExtraSize;
        }
        
        if (PersistentData.data.MadScientist == true)
        {
            // A uniform roll below madScientistChanceSpawnMutant spawns a mutant. With a chance of
            // 0.2, about one creep in five gets MeatNodules extra limbs.
            float chance = Random.Range(0.0f, 1.0f);
            if (chance < PersistentData.data.madScientistChanceSpawnMutant)
            {
                extraLimbs += PersistentData.data.MeatNodules;
                if (mainMesh)
                {
                    mainMesh.SetActiveMutations(extraLimbs);
                }
            }
        }

        hideInfo();
    }

    /// <summary>
    /// Nothing in this class sets the flag back to false, so the upgrade values read on the first
    /// StaticInit stay in use for every creep after it.
    /// </summary>
    public static bool staticInitialized = false;

    private static float bulkifier = 1.0f;
    private static float medicated = 1.0f;
    private static float hardyStock = 1.0f;
    private static float juiced = 1.0f;
    private static float bigBoned = 1.0f;
    private static float friskyPlus = 1.0f;

	/// <summary>
	/// Copies the upgrade multipliers from PersistentData into static fields only on the first
	/// call, so each creep's Init can call it cheaply.
	/// </summary>
	public static void StaticInit()
    {
        if (staticInitialized == false)
        {
            staticInitialized = true;
            bulkifier = PersistentData.data.Bulkifier;
            medicated = PersistentData.data.Medicated;
            hardyStock = PersistentData.data.HardyStock;
            juiced = PersistentData.data.Juiced;
            bigBoned = PersistentData.data.BigBoned;
            friskyPlus = PersistentData.data.FriskyPlus;
        }
	}
    
    /// <summary>
    /// Places a creep on one of the starting pen's internal paths at a random point.
    /// StartBuildingTick then loops it there.
    /// </summary>
    public void Init(StartBuilding pen, int internalPath)
    {
        PutOnPath(pen.internalPaths[internalPath], Random.value);
        myPath = pen.internalPaths[internalPath];
		
		// The multiplier is nudged down by a frame fraction, scaled by Juiced, then clamped to at
		// least 1. With 1.0, a 0.016 s frame and Juiced 1.2, the result is 0.9968 × 1.2 ≈ 1.196.
		// With Juiced 1, the clamp brings it back to 1.
		currentSpeedMultiplier -= Time.deltaTime * 0.2f;
        currentSpeedMultiplier *= juiced;

        currentSpeedMultiplier = Mathf.Clamp(currentSpeedMultiplier, 1.0f, 666.0f);

        hidePotential();
    }
    
    /// <summary>
    /// Snaps the transform to the point on the current spline and keeps only the spline's yaw, so
    /// the animal stays upright on sloped splines.
    /// </summary>
    public void PutOnPath(CreepPath path, float point)
    {
        myPath = path;

        pointOnSpline = point;

        transform.position = myPath.splines[currSpline].GetPositionOnSpline(pointOnSpline);
        transform.rotation = myPath.splines[currSpline].GetOrientationOnSpline(pointOnSpline);
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
    }
    
    /// <summary>
    /// Moves a penned creep around its internal loop. The point wraps rather than advancing to
    /// another spline, so 1.03 becomes 0.03.
    /// </summary>
    public void StartBuildingTick()
    {
        // Dividing by the spline length turns a speed in world units per second into spline
        // fraction per second: at speed 2 on a 40 unit spline the point grows by 0.05 each second.
        float splineLengthPercOne = 1.0f / myPath.splines[currSpline].Length;
        float addedTimePerc = Time.deltaTime * GetSpeed() * splineLengthPercOne;
        
        pointOnSpline += addedTimePerc;
        while ( pointOnSpline >= 1.0f )
        {
            pointOnSpline -= 1.0f;
        }

        transform.position = myPath.splines[currSpline].GetPositionOnSpline(pointOnSpline);
        transform.rotation = myPath.splines[currSpline].GetOrientationOnSpline(pointOnSpline);
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
    }

    /// <summary>
    /// Advances the creep one frame and returns true when its run is over: end of the last spline,
    /// exploded, dropped, eaten, abducted, rotted away or fully dragged. Boosts, queued particles,
    /// the potential timer and the duplicate separation update before any state check, so they run
    /// in every state.
    /// </summary>
    public bool Tick()
    {
		decaySpeedBoosts();
        TickQueuedParticles();
		if(showingPotential)
		{
			potentialTimer -= Time.deltaTime;
			if(potentialTimer <= 0)
			{
				hidePotential();
			}
		}

        if (hasDuplicate)
        {
			// Moves the two mesh parents apart to local x −1 and +1 at one unit per second, so the
			// duplicate visibly splits off.
			mainMeshParent.localPosition = Vector3.MoveTowards(mainMeshParent.localPosition, Vector3.left, Time.deltaTime);
			dupedMeshParent.localPosition = Vector3.MoveTowards(dupedMeshParent.localPosition, Vector3.right, Time.deltaTime);
		}
		
        // While flipping, iTween moves and rotates the object, and flippingDone changes the state
        // when the flip ends.
        if ( creepState == CreepState.FlippingOut )
        {
			return false;
		}

        if ( creepState == CreepState.InStartingPen || creepState == CreepState.BeingAbducted )
        {
            return false;
        }
		
        // The countdown uses FunkyTimer.funkyTime, not Time.deltaTime. explode runs once the
        // countdown reaches zero.
        if ( creepState == CreepState.GonnaExplode )
        {
			timeToExplode -= FunkyTimer.funkyTime;
			if(timeToExplode > 0)
			{
				return false;
			}
			else
			{
				explode();
				return true;
			}
        }
        
        if ( creepState == CreepState.AbductedOrRotten )
        {
            return true;
        }

        // After a flip the creep slides back to its stored spline point at 2 units per second.
        // Within 0.1 of that point it gets its shadow back, walks again and restarts its
        // animations.
        if ( creepState == CreepState.BeingReturnedToPath )
        {
            Vector3 pathPos = myPath.splines[currSpline].GetPositionOnSpline(pointOnSpline);
            transform.position = Vector3.MoveTowards(transform.position, pathPos, Time.deltaTime * 2.0f);
            
            if ( Vector3.Distance(transform.position, pathPos) < 0.1f )
            {
                blobShadow.gameObject.SetActive(true);
                creepState = CreepState.WalkingOnPath;
                playAnim();
            }

            return false;
        }
        
        // The creep walks from a pen or a gap between splines to its path point. It faces the
        // target until it is within 2 units, then takes the spline's yaw. In either case the yaw
        // is blended from last frame's value at 5 × deltaTime, which smooths the turn.
        if ( creepState == CreepState.BeingReturnedToPathFromPen )
        {
            Vector3 pathPos = myPath.splines[currSpline].GetPositionOnSpline(pointOnSpline);
            float dist = Vector3.Distance(transform.position, pathPos);
            
            transform.position = Vector3.MoveTowards(transform.position, pathPos, Time.deltaTime * 2.0f);
            Vector3 myEuler = transform.eulerAngles;

            if ( dist < 2 )
            {
                transform.eulerAngles = myPath.splines[currSpline].GetOrientationOnSpline(pointOnSpline).eulerAngles;
                transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
            }
            else
            {
                transform.LookAt(pathPos);
            }
            float newY = Mathf.LerpAngle(myEuler.y, transform.eulerAngles.y, Time.deltaTime * 5);
            transform.eulerAngles = new Vector3(myEuler.x, newY, myEuler.z);
            
            
            if ( dist < 0.1f )
            {
                creepState = CreepState.WalkingOnPath;
            }

            return false;
        }
        
        // A dropped creep falls straight to ground height y = 0 at 5 units per second. Within 0.01
        // of the ground it bursts into gibs and ends.
        if ( creepState == CreepState.BeingDropped )
        {
            Vector3 targetPosition = transform.position;
            targetPosition.y = 0;
            
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, Time.deltaTime * 5.0f);
            if ( Vector3.Distance(transform.position, targetPosition) < 0.01f )
            {
                SpawnGibs();
                ReturnHUDToPool();
                return true;
            }

            return false;
        }

        // The environment must be refreshed before GetSpeed runs further down, because the base
        // speed depends on it.
        GetCurrentEnvironment();
        
        ClassSpecificAction();

        // Both the hunger check and the overlay use twice the fill ratio: size 2 of a maximum of 4
        // gives 1.0, so a creep at its maximum reads 2.
        float sizePerc = currentSize/currentMaxSize*2;
        float hydrationPerc = this.currentHydration / this.settings.maxHydration;
        
        // Each condition applies its own damage per second, so a creep that is sick, hungry and
        // thirsty takes all three amounts in one frame.
        if ( immunity < PersistentData.data.dangerPercSick )
        {
            ApplyDamage(Time.deltaTime * settings.damagePerSecondWhenInfected, DamageTypes.Regular );
        }
        if ( sizePerc < PersistentData.data.dangerPercFood )
        {
            ApplyDamage(Time.deltaTime * settings.damagePerSecondWhenHungry, DamageTypes.Regular );
        }
        if ( hydrationPerc < PersistentData.data.dangerPercWater )
        {
            ApplyDamage(Time.deltaTime * settings.damagePerSecondWhenThirsty, DamageTypes.Regular );
        }

        if ( myHealthOverlay != null )
        {
            // The second bar shows the growth gained above the starting cap as a share of
            // maxMaxSize, doubled like the size bar.
            myHealthOverlay.SetHealthPercentages( health/myMaxHealth
                                                   , (currentMaxSize - settings.startMaxSize)/(settings.maxMaxSize)*2
                                                   , sizePerc
                                                   , hydrationPerc
                                                   , immunity
                                                   , GetSizeText()
            );
        }
        
        if ( funMorph )
        {
            // Both morph channels receive the same percentage, from 5 for the smallest step up to
            // 85 at the top of the overfat pulse.
            float percent = GetVisualPercentage();
            funMorph.SetPercent(0, percent);
            funMorph.SetPercent(1, percent);
        }
		
		// The real meshes are ticked with the current size step. The potential mesh is ticked with
		// the step of currentMaxSize, so it previews the size the creep can still reach.
		if(mainMesh)
		{
			mainMesh.Tick(GetStepAmount());
		}
		
		if(dupedMesh && dupedMesh.gameObject.activeSelf)
		{
			dupedMesh.Tick(GetStepAmount());
		}

		if(potentialMesh && potentialMesh.gameObject.activeSelf)
		{
			potentialMesh.Tick(GetPotentialStepAmount());
		}

        // Only walking creeps age: baby countdown, movement, dehydration and weight change happen
        // only in this state.
        if ( creepState == CreepState.WalkingOnPath )
        {
            checkBabySpawning();
            float splineLengthPercOne = 1.0f / myPath.splines[currSpline].Length;
            float addedTimePerc = Time.deltaTime * GetSpeed() * splineLengthPercOne;
            
            pointOnSpline += addedTimePerc;

            currentHydration -= Time.deltaTime * settings.dehydrationRate;
            currentHydration = Mathf.Clamp(currentHydration, 0, settings.maxHydration);
            
            // An overfat creep shrinks back toward maxMaxSize at tooFatDecayRate. When it gets
            // there, the blink stops and the default color is restored. Refreshing
            // lastFedOrSlowTime here keeps normal weight loss from starting while it is still
            // overfat.
            if ( currentSize > settings.maxMaxSize )
            {
                currentSize -= Time.deltaTime * settings.tooFatDecayRate;
                if ( currentSize < settings.maxMaxSize )
                {
                    currentSize = settings.maxMaxSize;
                    CancelInvoke("meatsplosionBlink");
                    isBlinkOn = false;
					foreach(Material myMaterial in mainMesh.renderer.materials)
					{
                        myMaterial.color = defaultColor;
					}
                }
                lastFedOrSlowTime = Time.time;
            }
            else if ( Time.time - lastFedOrSlowTime > settings.timeBeforeLoseWeight )
            {
                if ( currentSize > 0.5f )
                {
                    currentSize -= Time.deltaTime * this.settings.loseWeightRate;
                    currentSize = Mathf.Clamp(currentSize, 0.5f, currentMaxSize);
                }
                else
                {
                    currentSize -= Time.deltaTime * this.settings.anorexicLoseWeightRate;
                    currentSize = Mathf.Clamp(currentSize, 0.0f, currentMaxSize);
                }
            }
            if ( instaKill )
            {
                ApplyDamage(50, DamageTypes.Regular);
            }

            // A death just above has already returned the overlay to the pool.
            if ( myHealthOverlay != null )
            {
                myHealthOverlay.SetHealthPercentages(health/myMaxHealth
                                                      , (currentMaxSize - settings.startMaxSize)/(settings.maxMaxSize)*2
                                                      , currentSize/currentMaxSize*2
                                                      , currentHydration / this.settings.maxHydration
                                                      , immunity
                                                      , GetSizeText()
                                                      );
            }
            
            // The creep is still on this spline: place it and finish the frame.
            if ( pointOnSpline < 1.0f )
            {
                transform.position = myPath.splines[currSpline].GetPositionOnSpline(pointOnSpline);
                transform.rotation = myPath.splines[currSpline].GetOrientationOnSpline(pointOnSpline);
                transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
                return false;
            }

            // Finishing the last spline pays out with sounds, frees the overlay and ends the
            // creep.
            if ( currSpline == myPath.splines.Length - 1 )
            {
                JalvazoAudio.PlayAndForget( "CHA-CHING" );
                JalvazoAudio.PlayAndForget( "MeatbuxSweatner" );
                ReturnHUDToPool();
                return true;
            }
            // When the next spline's start is 0.1 units or more away from where the last one
            // ended, the creep switches to BeingReturnedToPathFromPen and walks over instead of
            // teleporting.
            currSpline++;
            pointOnSpline = 0;

            Vector3 extendedPos = myPath.splines[currSpline].GetPositionOnSpline(pointOnSpline);
            float dist = Vector3.Distance(transform.position, extendedPos);
            if ( dist < 0.1f )
            {
                transform.position = myPath.splines[currSpline].GetPositionOnSpline(pointOnSpline);
                transform.rotation = myPath.splines[currSpline].GetOrientationOnSpline(pointOnSpline);
                transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
            }
            else
            {
                creepState = CreepState.BeingReturnedToPathFromPen;
            }
            return false;
        }

        // Inside the outer pen, the pen controls the creep, and Tick goes on to the final return
        // false.
        if ( creepState == CreepState.InOuterPen )
        {
            myPen.TickCreep(this);
        }

		// A dead creep plays its fall. After timeUntilRottingCorpse seconds it spawns one death
		// cloud at ground level, tells the slaughterhouse the corpse is gone and sinks one unit
		// per second. Five seconds later it becomes AbductedOrRotten and ends.
		if(creepState == CreepState.Dead)
		{
			DeathAnimation();
			if ( Time.time - deathTime > timeUntilRottingCorpse )
            {
                if ( spawnedDeathCloud == false )
				{
                    spawnedDeathCloud = true;
					// The cloud is taken from the pool, detached, set to scale 6 and added to the
					// pool's ticking list, so it lives on after the creep is removed.
					DeathCloud myDeathCloud = (DeathCloud)PoolManager.p.SpawnPooledObject("deathCloud", new Vector3(transform.position.x, 0, transform.position.z), Quaternion.identity);
					myDeathCloud.transform.parent = null;
					myDeathCloud.transform.localScale = new Vector3(6, 6, 6);
					myDeathCloud.inPlay = true;
					PoolManager.p.tickingObjects.Add(myDeathCloud);
					myDeathCloud.startTime = Time.time;

                    GameManager.instance.levelManager.slaughterhouse.DeadCreepRemoved(this);
                }

                transform.Translate(Vector3.down * Time.deltaTime, Space.World);
                if ( Time.time - deathTime > timeUntilRottingCorpse + 5.0f )
                {
                    creepState = CreepState.AbductedOrRotten;
					return true;
				}
				
			}
            // A corpse that was dragged or burst into gibs ends at once, whatever its rot timer
            // shows.
            if ( corpseDragged || blewUp )
            {
                return true;
            }
		}
        
		// In Draggin, the creep ends when its only body is dragged or, with a duplicate, when both
		// bodies are.
		if( creepState == CreepState.Draggin)
		{
			if ( hasDuplicate == false && corpseDragged )
			{
				return true;
			}

			if ( hasDuplicate && corpseDragged && dupeDragged)
			{
				return true;
			}
		}

        return false;
    }

    /// <summary>
    /// Counts Draggin and the pre-explosion countdown as dead too, so those creeps are treated as
    /// already lost. AbductedOrRotten is not included.
    /// </summary>
    public bool isDead()
    {
		if( creepState == CreepState.Dead || creepState == CreepState.Draggin || creepState == CreepState.GonnaExplode )
		{
			return true;
		}
		return false;
    }

	/// <summary>
	/// A second call does nothing, so a creep has at most one duplicate. The duplicate is then
	/// ticked, animated and paid for separately.
	/// </summary>
	public void DuplicateMesh()
	{
        if (hasDuplicate == true)
        {
            return;
        }
        JalvazoAudio.PlayAndForget("AnimalDuplicated", transform.position);

        hasDuplicate = true;
		dupeTime = Time.time;

        dupedMesh.gameObject.SetActive(true);
        dupedMeshParent.gameObject.SetActive(true);
    }


    /// <summary>
    /// Shows the potential mesh for timeToShowPotentialFor seconds. A call while the mesh is
    /// already shown does not restart the timer. With isMax set, each child material's _TintColor
    /// becomes maxPotentialColor, and the color is set only where it differs.
    /// </summary>
    public void showPotential(bool isMax)
    {
        if ( showingPotential == false )
        {
			showingPotential = true;
			potentialTimer = timeToShowPotentialFor;
			potentialMesh.gameObject.SetActive(true);
			potentialMesh.transform.parent.gameObject.SetActive(true);
            if (isMax)
            {
                if (potMeshes == null)
                {
                    potMeshes = potentialMesh.transform.parent.GetComponentsInChildren<CreepMesh>();
                }
                foreach (CreepMesh potMesh in potMeshes)
                {
                    foreach (Material creepMat in potMesh.renderer.materials)
                    {
                        if (creepMat.GetColor("_TintColor") != maxPotentialColor)
                        {
                            creepMat.SetColor("_TintColor", maxPotentialColor);
                        }
                    }
                }
            }
		}
    }

    /// <summary>
    /// Does nothing while the info view is open. The preview then stays up even after its timer
    /// runs out, and hideInfo hides it later.
    /// </summary>
    public void hidePotential()
    {
        if ( isShowingInfo )
        {
            return;
        }
		if(showingPotential)
		{
			showingPotential = false;
			potentialMesh.gameObject.SetActive(false);
			potentialMesh.transform.parent.gameObject.SetActive(false);
		}
	}




    /// <summary>
    /// Called repeatedly by InvokeRepeating every meatsplosionBlinkTime seconds. Each call toggles
    /// isBlinkOn, switching every child mesh material between meatsplosionBlinkColor and
    /// defaultColor. Duplicate meshes are collected and blinked only once hasDuplicate is true.
    /// </summary>
    private void meatsplosionBlink()
    {
        if (mainMeshes == null)
        {
            mainMeshes = mainMesh.transform.parent.GetComponentsInChildren<CreepMesh>();
        }

        if (hasDuplicate == true && dupedMeshes == null)
        {
            dupedMeshes = dupedMesh.transform.parent.GetComponentsInChildren<CreepMesh>();
        }

        if ( isBlinkOn == false )
        {
            isBlinkOn = true;
            foreach ( CreepMesh mainMesh in mainMeshes )
            {
                foreach ( Material myMaterial in mainMesh.renderer.materials )
                {
                    if ( defaultColor == Color.white )
                    {
						defaultColor = myMaterial.color;
					}
					myMaterial.color = meatsplosionBlinkColor;
                }
            }
            if ( hasDuplicate == true )
            {
                foreach ( CreepMesh dupedMesh in dupedMeshes )
                {
					foreach(Material myMaterial in dupedMesh.renderer.materials)
					{
                        if ( defaultColor == Color.white )
                        {
							defaultColor = myMaterial.color;
						}
						myMaterial.color = meatsplosionBlinkColor;
					}
                }
            }
        }
        else
        {
            isBlinkOn = false;
            foreach ( CreepMesh mainMesh in mainMeshes )
            {
                foreach ( Material myMaterial in mainMesh.renderer.materials )
                {
                    myMaterial.color = defaultColor;
                }
            }
            if ( hasDuplicate == true )
            {
                foreach ( CreepMesh dupedMesh in dupedMeshes )
                {
                    foreach ( Material myMaterial in dupedMesh.renderer.materials )
                    {
                        myMaterial.color = defaultColor;
                    }
                }

            }
        }
	}

    /// <summary>
    /// Opens the hover view. isShowingInfo is set first, so Tick's timer cannot hide the preview
    /// while the view is open. The preview is tinted when the cap is at maxMaxSize.
    /// </summary>
    public void showInfo()
    {
        isShowingInfo = true;
        showPotential( currentMaxSize == settings.maxMaxSize );
        if ( myHealthOverlay != null )
        {
            myHealthOverlay.showHealthBar();
        }
    }

    public void hideInfo()
    {
        isShowingInfo = false;
        hidePotential();
        if ( myHealthOverlay != null )
        {
            myHealthOverlay.hideHealthBar();
        }
    }
    
    /// <summary>
    /// Runs every frame while Dead. The first call picks a side and a resting height. Each call
    /// after that slides, drops and rolls the mesh parents until deathAnimLength seconds have
    /// passed since deathTime. hideInfo runs every call, so hovering cannot reopen the view on a
    /// corpse.
    /// </summary>
    public void DeathAnimation()
    {
        hideInfo();
        if ( stopAnimating == true )
        {
            return;
        }
        if ( deathInitialized == false )
        {
            blobShadow.gameObject.SetActive(false);
            deathInitialized = true;
            // A creep with a duplicate always has its main body fall left, because the duplicate
            // always falls right.
            fallingLeft = (Random.Range(0, 2) == 1) || hasDuplicate;
            if ( this is CreepChicken )
            {
                JalvazoAudio.PlayAndForget("ChickenDeathShort", transform);
            }
            else
            {
                if ( this is CreepCow )
                {
                    JalvazoAudio.PlayAndForget("CowDeathShort", transform);
                }
                else
                {
                    if ( this is CreepPig )
                    {
                        JalvazoAudio.PlayAndForget("PigDeathShort", transform);
                    }
                }
            }
            JalvazoAudio.PlayAndForget("DeathSound", transform);

            // Each probe point is found by translating the mesh parent a quarter of the horizontal
            // distance in local space, reading its position and putting it back, so nothing moves
            // on screen.
            Vector3 origPos = mainMeshParent.position;
            mainMeshParent.Translate(new Vector3(deathAnimHorizontalDistance * -0.25f, 0, 0), Space.Self);
            Vector3 pushLeftPos = mainMeshParent.position;
            mainMeshParent.position = origPos;
            mainMeshParent.Translate(new Vector3(deathAnimHorizontalDistance * 0.25f, 0, 0), Space.Self);
            Vector3 pushRightPos = mainMeshParent.position;
            mainMeshParent.position = origPos;
            // The mesh colliders take over from the root collider once the creep is dead.
            mainMesh.collider.enabled = true;
            collider.enabled = false;
            if ( hasDuplicate == true )
            {
                dupedMesh.collider.enabled = true;
            }
            bool canGoLeft = true;
            bool canGoRight = true;
            // A side is blocked when that probe point lies in any tower placement area. With both
            // sides blocked, the slide distance is halved. With one side blocked, the fall
            // direction switches to the free side.
            for ( int i = 0; i < GameManager.instance.towerPlacements.Count; i++ )
            {
                TowerPlacementArea towerPlacementArea = GameManager.instance.towerPlacements[i];
                if ( canGoLeft == true && towerPlacementArea.collidesWithPos(pushLeftPos) )
                {
                    canGoLeft = false;
                }
                if ( canGoRight == true && towerPlacementArea.collidesWithPos(pushRightPos) )
                {
                    canGoRight = false;
                }
            }
            if ( canGoLeft == false && canGoRight == false )
            {
                deathAnimHorizontalDistance *= 0.5f;
            }
            else
            {
                if ( canGoLeft == false && fallingLeft == true )
                {
                    fallingLeft = false;
                }
                else
                {
                    if ( canGoRight == false && fallingLeft == false )
                    {
                        fallingLeft = true;
                    }
                }
            }

            // Step 1 to 5 becomes index 0 to 4, clamped to the array. Step 5 with four offsets
            // uses index 3.
            stepIndex = GetStepAmount() - 1;
            if ( stepIndex >= deathYOffsets.Length )
            {
                stepIndex = deathYOffsets.Length - 1;
            }
            deathAnimYOffset = deathYOffsets[stepIndex];
            // The offset is relative to the creep's own height, so a corpse on raised ground rests
            // above that ground.
            deathAnimYOffset += transform.position.y;
        }
        
        // The horizontal slide runs at distance over length: 5 units over 2 seconds is 2.5 units
        // per second. The drop runs at up to 9 units per second, and the roll blends toward 90
        // degrees about z.
        mainMeshParent.Translate(new Vector3(Time.deltaTime * deathAnimHorizontalDistance / deathAnimLength * (fallingLeft ? -1 : 1), 0, 0), Space.Self);
        mainMeshParent.position = Vector3.MoveTowards(mainMeshParent.position,
                                                      new Vector3(mainMeshParent.position.x, deathAnimYOffset, mainMeshParent.position.z),
                                                      9.0f * Time.deltaTime
        );
        mainMeshParent.rotation = Quaternion.Lerp(mainMeshParent.rotation, Quaternion.Euler(mainMeshParent.eulerAngles.x, mainMeshParent.eulerAngles.y, (fallingLeft ? 90 : -90)), 3.0f * Time.deltaTime);
        if ( dupedMesh)
        {
            dupedMeshParent.Translate(new Vector3(Time.deltaTime * deathAnimHorizontalDistance / deathAnimLength * 1, 0, 0), Space.Self);
            dupedMeshParent.position = Vector3.MoveTowards(dupedMeshParent.position,
                                                           new Vector3(dupedMeshParent.position.x, deathAnimYOffset, dupedMeshParent.position.z),
                                                           9.0f * Time.deltaTime
            );
            dupedMeshParent.rotation = Quaternion.Lerp(dupedMeshParent.rotation, Quaternion.Euler(dupedMeshParent.eulerAngles.x, dupedMeshParent.eulerAngles.y, -90), 3.0f * Time.deltaTime);
        }
        // After the animation length the pose freezes, and later calls return right after
        // hideInfo.
        if ( Time.time > deathTime + deathAnimLength )
        {
            stopAnimating = true;
        }
    }
	
	/// <summary>
	/// Activates the next queued effect only when the current one compares equal to null (Unity
	/// reports destroyed objects as null), so queued effects play one at a time in arrival order.
	/// </summary>
	private void TickQueuedParticles()
	{
        if (currParticleEffect == null)
        {
            if (queuedParticleEffects.Count > 0)
            {
                currParticleEffect = queuedParticleEffects[0];
                queuedParticleEffects.RemoveAt(0);
                currParticleEffect.SetActive(true);
            }
        }
	}
	
	/// <summary>
	/// The first effect plays at once. Effects that arrive while one is playing are switched off
	/// and queued behind it.
	/// </summary>
	public void QueueParticle(GameObject funParticle)
	{
		if(currParticleEffect != null)
		{
			queuedParticleEffects.Add(funParticle);
			funParticle.SetActive(false);
		}
		else
		{
			currParticleEffect = funParticle;
		}
	}
	
	
    
    /// <summary>
    /// Maps the size step to a cash value. Step 5, possible only with Captain Bulk, pays xlValue ×
    /// 1.1 rounded up, so an xlValue of 7 gives 8.
    /// </summary>
    public int GetMurderbuxReward()
    {
        int pieceType = GetStepAmount();

        if ( pieceType > 4 )
        {
            return Mathf.CeilToInt(settings.xlValue * 1.1f);
        }
        else if ( pieceType == 4 )
        {
            return settings.xlValue;
        }
        else if ( pieceType == 3 )
        {
            return settings.largeValue;
        }
        else if ( pieceType == 2 )
        {
            return settings.normalValue;
        }
        else
        {
            return settings.skinnyValue;
        }
    }
    
    /// <summary>
    /// Uses the step of currentMaxSize instead of currentSize and has no step 5 bonus, so any step
    /// of 4 or more pays xlValue.
    /// </summary>
    public int GetPotentialMurderbuxReward()
    {
        int pieceType = GetPotentialStepAmount();
        
        if ( pieceType >= 4 )
        {
            return settings.xlValue;
        }
        else if ( pieceType == 3 )
        {
            return settings.largeValue;
        }
        else if ( pieceType == 2 )
        {
            return settings.normalValue;
        }
        else
        {
            return settings.skinnyValue;
        }
    }
    
    /// <summary>
    /// Each extra limb adds valuePerExtraLimb before Big Boned scaling and rounding. For example,
    /// skinny 4 plus 2 limbs × 1, times 1.5, gives 9.
    /// </summary>
    public int GetMeatReward()
    {
        int pieceType = GetStepAmount();
        
        if ( pieceType >= 4 )
        {
            return Mathf.RoundToInt((this.settings.xlValueMeat + this.extraLimbs * this.settings.valuePerExtraLimb) * bigBoned);
        }
        else if ( pieceType == 3 )
        {
            return Mathf.RoundToInt((this.settings.largeValueMeat + this.extraLimbs * this.settings.valuePerExtraLimb) * bigBoned);
        }
        else if ( pieceType == 2 )
        {
            return Mathf.RoundToInt((this.settings.normalValueMeat + this.extraLimbs * this.settings.valuePerExtraLimb) * bigBoned);
        }
        else
        {
            return Mathf.RoundToInt((this.settings.skinnyValueMeat + this.extraLimbs * this.settings.valuePerExtraLimb) * bigBoned);
        }
    }
    
    /// <summary>
    /// Same formula as GetMeatReward, but the size step comes from currentMaxSize, which shows what
    /// the creep would give at its cap.
    /// </summary>
    public int GetPotentialMeatReward()
    {
        int pieceType = GetPotentialStepAmount();
        
        if ( pieceType >= 4 )
        {
            return Mathf.RoundToInt((this.settings.xlValueMeat + this.extraLimbs * this.settings.valuePerExtraLimb) * bigBoned);
        }
        else if ( pieceType == 3 )
        {
            return Mathf.RoundToInt((this.settings.largeValueMeat + this.extraLimbs * this.settings.valuePerExtraLimb) * bigBoned);
        }
        else if ( pieceType == 2 )
        {
            return Mathf.RoundToInt((this.settings.normalValueMeat + this.extraLimbs * this.settings.valuePerExtraLimb) * bigBoned);
        }
        else
        {
            return Mathf.RoundToInt((this.settings.skinnyValueMeat + this.extraLimbs * this.settings.valuePerExtraLimb) * bigBoned);
        }
    }

    /// <summary>
    /// Ends the creep at once and counts it both as lost livestock and as lost to UFOs.
    /// </summary>
    public void GetAbducted()
    {
        creepState = CreepState.AbductedOrRotten;
        ReturnHUDToPool();
        GameManager.instance.livestockLost += 1;
        GameManager.instance.numCowsLostToUFOs += 1;
    }

    /// <summary>
    /// Each call counts one lost animal, including once for each body of a duplicated creep.
    /// Without a duplicate, one call ends the creep. With one, it ends only after both the main
    /// body and the duplicate have been eaten.
    /// </summary>
    public void GetEaten(bool isDupe = false)
    {
        GameManager.instance.livestockLost += 1;

        if ( hasDuplicate )
        {
            if ( isDupe == false )
            {
                corpseDragged = true;
                mainMeshParent.gameObject.SetActive(false);
            }
            else
            {
                dupeDragged = true;
                dupedMeshParent.gameObject.SetActive(false);
            }
            if (dupeDragged && corpseDragged)
            {
                creepState = CreepState.AbductedOrRotten;
                ReturnHUDToPool();
            }
        }
        else
        {
            creepState = CreepState.AbductedOrRotten;
            ReturnHUDToPool();
        }
    }
    
	/// <summary>
	/// Returns the fill ratio for one stat, for example health 30 of 60 gives 0.5. Immunity is
	/// returned raw, so it can reach 1.5. Any other type returns 0.
	/// </summary>
	public float GetDamagePercentage(DamageTypes dType)
	{
		if(dType == DamageTypes.Regular)
		{
			return health / myMaxHealth;
		}
		if(dType == DamageTypes.GrowthHormones)
		{
			return currentMaxSize / settings.maxMaxSize;
		}
		if(dType == DamageTypes.Food)
		{
			return currentSize / currentMaxSize;
		}
		if(dType == DamageTypes.Drink)
		{
			return currentHydration / settings.maxHydration;
		}
		if(dType == DamageTypes.Antibiotics)
		{
			return immunity;
		}
		return 0;
	}

    /// <summary>
    /// Formats the size to one decimal with a letter for its step. Size 2.46 becomes 25 × 0.1 = 2.5
    /// with step 2, giving "2.5 M". Step 5 also shows XL.
    /// </summary>
    public string GetSizeText()
    {
        int pieceType = GetStepAmount();
        
        string funString = (Mathf.RoundToInt(currentSize * 10) * 0.1f).ToString();

        if ( pieceType >= 4 )
        {
            funString += " XL";
        }
        else if ( pieceType == 3 )
        {
            funString += " L";
        }
        else if ( pieceType == 2 )
        {
            funString += " M";
        }
        else
        {
            funString += " S";
        }
        
        return funString;
    }

    /// <summary>
    /// The thresholds are strict: size 4.0 is step 3 and 4.01 is step 4. Step 5 needs size over 5
    /// and Captain Bulk, so without that upgrade the largest step is 4.
    /// </summary>
    public int GetStepAmount()
    {
        if ( currentSize > 5.0f && PersistentData.data.CaptainBulk )
        {
            return 5;
        }
        if ( currentSize > 4.0f )
        {
            return 4;
        }

        if ( currentSize > 3.0f )
        {
            return 3;
        }

        if ( currentSize > 1.5f )
        {
            return 2;
        }

        return 1;
    }
    
    /// <summary>
    /// Same thresholds as GetStepAmount, applied to currentMaxSize, to preview the step the creep
    /// can still grow into.
    /// </summary>
    public int GetPotentialStepAmount()
    {
        if ( currentMaxSize > 5.0f && PersistentData.data.CaptainBulk )
        {
            return 5;
        }
        if ( currentMaxSize > 4.0f )
        {
            return 4;
        }
        
        if ( currentMaxSize > 3.0f )
        {
            return 3;
        }
        
        if ( currentMaxSize > 1.5f )
        {
            return 2;
        }
        
        return 1;
    }

    /// <summary>
    /// Returns the morph percentage. A running tween wins. Above size 4 the body pulses between 60
    /// and 85. Otherwise a change of step starts a tween to 75, 50, 25 or 5, and lastStepAmount
    /// remembers the step so that each change tweens only once.
    /// </summary>
    public float GetVisualPercentage()
    {
        int currStep = GetStepAmount();
        if ( isTweening == true )
        {
            return currTweenValue;
        }
        
        if ( currentSize > 4.0f )
        {
            return 60 + (Mathf.PingPong(Time.time * 4, 1)) * 25.0f;
        }
        
        if ( currStep == 4 && lastStepAmount != 4 && isTweening == false )
        {
            StartSizeTween(75);
            lastStepAmount = 4;
            return currTweenValue;
        }
        
        if ( currStep == 3 && lastStepAmount != 3 && isTweening == false )
        {
            StartSizeTween(50);
            lastStepAmount = 3;
            return currTweenValue;
        }

        if ( currStep == 2 && lastStepAmount != 2 && isTweening == false )
        {
            StartSizeTween(25);
            lastStepAmount = 2;
            return currTweenValue;
        }

        if ( currStep == 1 && lastStepAmount != 1 && isTweening == false )
        {
            StartSizeTween(5);
            lastStepAmount = 1;
            return currTweenValue;
        }

        return currTweenValue;
    }

    /// <summary>
    /// Starts a one second elastic tween from the current morph value to goal. It plays grow or
    /// shrink sounds by comparing goal with the current value, but only once the creep is past 5
    /// percent of its spline. Goals above 70 and above 45 select the level 4 and level 3 sounds,
    /// and any other growth gets the level 2 sound.
    /// </summary>
    private void StartSizeTween(float goal)
    {
        isTweening = true;
        if ( pointOnSpline > 0.05f )
        {
            if ( goal > currTweenValue )
            {
                if ( goal > 70 )
                {
                    JalvazoAudio.PlayAndForget("GrowGeneralSize4", transform);
                    if ( this is CreepChicken )
                    {
                        JalvazoAudio.PlayAndForget("GrowChickenSize4", transform);
                    }
                    else
                    {
                        if ( this is CreepCow )
                        {
                            JalvazoAudio.PlayAndForget("CowGrowLevel4", transform);
                        }
                        else
                        {
                            if ( this is CreepPig )
                            {
                                JalvazoAudio.PlayAndForget("GrowPigSize4", transform);
                            }
                        }
                    }
                }
                else
                {
                    if ( goal > 45 )
                    {
                        JalvazoAudio.PlayAndForget("GrowGeneralSize3", transform);
                        if ( this is CreepChicken )
                        {
                            JalvazoAudio.PlayAndForget("GrowChickenSize3", transform);
                        }
                        else
                        {
                            if ( this is CreepCow )
                            {
                                JalvazoAudio.PlayAndForget("CowGrowLevel3", transform);
                            }
                            else
                            {
                                if ( this is CreepPig )
                                {
                                    JalvazoAudio.PlayAndForget("GrowPigSize3", transform);
                                }
                            }
                        }
                    }
                    else
                    {
                        JalvazoAudio.PlayAndForget("GrowGeneralSize2", transform);
                        if ( this is CreepChicken )
                        {
                            JalvazoAudio.PlayAndForget("GrowChickenSize2", transform);
                        }
                        else
                        {
                            if ( this is CreepCow )
                            {
                                JalvazoAudio.PlayAndForget("CowGrowLevel2", transform);
                            }
                            else
                            {
                                if ( this is CreepPig )
                                {
                                    JalvazoAudio.PlayAndForget("GrowPigSize2", transform);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                if ( this is CreepChicken )
                {
                    JalvazoAudio.PlayAndForget("ShrinkChicken", transform);
                }
                else
                {
                    if ( this is CreepCow )
                    {
                        JalvazoAudio.PlayAndForget("CowDecrease", transform);
                    }
                    else
                    {
                        if ( this is CreepPig )
                        {
                            JalvazoAudio.PlayAndForget("ShrinkPig", transform);
                        }
                    }
                }
                JalvazoAudio.PlayAndForget("DecreaseSize", transform);
            }
        }

        // iTween calls UpdateSizeTween and EndTween by these names on this object, so renaming
        // either method silently breaks the tween. The name "FullSizeTween" labels this tween.
        iTween.ValueTo(gameObject, iTween.Hash("name", "FullSizeTween",
                                                    "from", currTweenValue,
                                                    "to", goal,
                                                    "time", 1.0f,
                                                    "onupdate", "UpdateSizeTween",
                                                    "onupdatetarget", gameObject,
                                                    "oncomplete", "EndTween",
                                                    "oncompletetarget", gameObject,
                                                    "easetype",     iTween.EaseType.easeOutElastic
        ));
    }

    private void UpdateSizeTween(float f)
    {
        currTweenValue = f;
    }

    private void EndTween()
    {
        isTweening = false;
    }
    
    /// <summary>
    /// Casts a ray from 3 units above the creep straight down for 10 units, against ground layers
    /// only. A GridInfoContainer answers for the exact hit point. Otherwise the collider's tag
    /// picks the environment. No hit, or an unknown tag, gives Regular.
    /// </summary>
    protected void GetCurrentEnvironment()
    {
        Vector3 raycastStart = transform.position + new Vector3(0, 3.0f, 0);

        RaycastHit myHit;
        if ( Physics.Raycast(raycastStart, Vector3.down, out myHit, 10.0f, LayerMasks.groundTypesOnly) )
        {
            GridInfoContainer myContainer = myHit.collider.GetComponent<GridInfoContainer>();
            if ( !myContainer )
            {
                string funTag = myHit.collider.tag;
                if ( funTag == "Plains" )
                {
                    currentEnvironment = CreepEnvironment.Plains;
                }
                else
                {
                    if ( funTag == "Pasture" )
                    {
                        currentEnvironment = CreepEnvironment.Pasture;
                    }
                    else
                    {
                        if ( funTag == "Mud" )
                        {
                            currentEnvironment = CreepEnvironment.Mud;
                        }
                        else
                        {
                            if ( funTag == "Water" )
                            {
                                currentEnvironment = CreepEnvironment.Water;
                            }
                            else
                            {
                                currentEnvironment = CreepEnvironment.Regular;
                            }
                        }
                    }
                }
            }
            else
            {
                // The second argument is true only for the first creep in creepsInPlay, so the
                // container can tell that creep apart from the others.
                currentEnvironment = myContainer.GetEnvironmentAtPoint(myHit.point, GameManager.instance.creepsInPlay[0] == this);
            }
        }
        else
        {
            currentEnvironment = CreepEnvironment.Regular;
        }
    }
    
    /// <summary>
    /// The base speed depends on the ground type and is scaled by the multiplier plus the single
    /// largest active boost. When another walking creep is close ahead, the speed is capped at
    /// slowdownPerc of its speed.
    /// </summary>
    public float GetSpeed()
    {
        // Each environment has its own base speed in settings, and any value that is not Regular,
        // Plains, Pasture or Mud uses waterSpeed. With speed 3, multiplier 1 and boosts of 0.5 and
        // 0.2, the result is 3 × (1 + 0.5) = 4.5.
        float funRet = 0;

        if ( currentEnvironment == CreepEnvironment.Regular )
        {
            funRet = this.settings.speed * (this.currentSpeedMultiplier + currentspeedBoost());
        }
        else if ( currentEnvironment == CreepEnvironment.Plains )
        {
            funRet = this.settings.plainsSpeed * (this.currentSpeedMultiplier + currentspeedBoost());
        }
        else if ( currentEnvironment == CreepEnvironment.Pasture )
        {
            funRet = this.settings.pastureSpeed * (this.currentSpeedMultiplier + currentspeedBoost());
        }
        else if ( currentEnvironment == CreepEnvironment.Mud )
        {
            funRet = this.settings.mudSpeed * (this.currentSpeedMultiplier + currentspeedBoost());
        }
        else
        {
            funRet = this.settings.waterSpeed * (this.currentSpeedMultiplier + currentspeedBoost());
        }

        Creep creepInFront = creepInFrontOfMe();
        if ( creepInFront != null )
        {
            // This recursive call on the creep ahead walks the whole queue each frame.
            float otherSpeed = creepInFront.GetSpeed();
            otherSpeed *= slowdownPerc;
            if ( funRet > otherSpeed )
            {
                funRet = otherSpeed;
            }
        }
        return funRet;
    }

    public virtual void ClassSpecificAction()
    {
    }

    /// <summary>
    /// Routes every building effect through one entry point. Only Regular lowers health. The other
    /// types change size, hydration, immunity or limbs, and the damage value is used as their
    /// amount. Calls on a creep already in the Dead state, or being hauled as a corpse, are ignored
    /// for every type.
    /// </summary>
    public void ApplyDamage(float damage, DamageTypes damageType )
    {
        // Dead or hauled creeps ignore every damage type, so a corpse can no longer be fed, healed
        // or mutated.
        if ( this.creepState == CreepState.Dead || this.creepState == CreepState.Draggin )
        {
            return;
        }

        if ( damageType == DamageTypes.Regular )
        {
            // Health below −100 starts the scream and explosion countdown. Otherwise, health at or
            // below 0 is an ordinary death. For example, 20 health hit by 500 reaches −480 and
            // explodes, while 20 hit by 25 reaches −5, is set to 0 and dies.
            health -= damage;
            if ( health <= -100 )
            {
                startExploding();
            }
            else if ( health <= 0 )
            {
                health = 0;
                creepState = CreepState.Dead;
                GameManager.instance.particlePlayer.playParticleEffect("creepDeath", transform.position);
                this.deathTime = Time.time;
                GameManager.instance.livestockLost += 1;
                GameManager.instance.levelManager.slaughterhouse.CreepDied(this);
                stopAnim();
                ReturnHUDToPool();
            }
        }
        else
        {
            if ( damageType == DamageTypes.GrowthHormones )
            {
                // Growth hormones raise the cap, clamped to maxMaxSize, and show the preview,
                // tinted when the cap reaches its top.
                currentMaxSize += damage;
                currentMaxSize = Mathf.Clamp(currentMaxSize, 0, this.settings.maxMaxSize);
                this.showPotential(this.currentMaxSize == this.settings.maxMaxSize);
            }
            else
            {
                if ( damageType == DamageTypes.Food )
                {
                    // Food is scaled by Bulkifier. Going past the cap plus explosionBuffer causes
                    // 500 regular damage, which explodes any creep with less than 400 health. At
                    // the top cap the creep may overfill into the buffer and blink: cap 4, buffer
                    // 1, size 4.6 blinks, and 5.1 bursts. Below the top cap the size is clamped to
                    // the cap.
                    currentSize += damage * bulkifier;
                    if ( currentSize > currentMaxSize + this.settings.explosionBuffer )
                    {
						ApplyDamage(500, DamageTypes.Regular);
                    }
                    else
                    {
                        if ( this.currentMaxSize == this.settings.maxMaxSize )
                        {
                            currentSize = Mathf.Clamp(currentSize, 0, currentMaxSize + this.settings.explosionBuffer);
                            if ( currentSize > currentMaxSize && IsInvoking("meatsplosionBlink") == false )
                            {
                                InvokeRepeating("meatsplosionBlink", 0.0f, meatsplosionBlinkTime);
                            }
                        }
                        else
                        {
                            currentSize = Mathf.Clamp(currentSize, 0, currentMaxSize);
                        }
                        lastFedOrSlowTime = Time.time;
                    }
                }
                else
                {
                    if ( damageType == DamageTypes.FatBomb )
                    {
                        // A fat bomb puts both size and cap at maxMaxSize right away and resets
                        // the weight loss timer.
                        fatBombed = true;
                        currentMaxSize = this.settings.maxMaxSize;
                        currentSize = this.settings.maxMaxSize;
                        lastFedOrSlowTime = Time.time;
                    }
                    else
                    {
                        if ( damageType == DamageTypes.Drink )
                        {
                            // Drink adds hydration directly, clamped between 0 and maxHydration.
                            currentHydration += damage;
                            currentHydration = Mathf.Clamp(currentHydration, 0, this.settings.maxHydration);
                        }
                        else
                        {
                            if ( damageType == DamageTypes.Antibiotics )
                            {
                                // A negative amount lowers immunity. With Captain Bulk that loss
                                // is multiplied by captainBulkSicknessBoost, and the result is
                                // kept between 0 and 1.5.
                                if ( damage < 0 )
                                {
                                    // captain bulk!
                                    if ( PersistentData.data.CaptainBulk )
                                    {
                                        damage *= PersistentData.data.captainBulkSicknessBoost;
                                    }
                                }
                                immunity += damage;
                                immunity = Mathf.Clamp(immunity, 0, 1.5f);
                            }
                            else
                            {
                                if ( damageType == DamageTypes.Geneto )
                                {
                                    // Any nonzero amount adds MeatNodules limbs, capped at
                                    // maximumExtraLimbs, and updates both meshes. A creep already
                                    // at the cap takes no change and makes no sound.
                                    if ( damage != 0 )
                                    {
                                        if ( this.extraLimbs != this.settings.maximumExtraLimbs )
                                        {
                                            if ( this is CreepPig )
                                            {
                                                JalvazoAudio.PlayAndForget("PigDeath", transform);
                                            }
                                            else
                                            {
                                                if ( this is CreepCow )
                                                {
                                                    JalvazoAudio.PlayAndForget("CowDeath", transform);
                                                }
                                                else
                                                {
                                                    if ( this is CreepChicken )
                                                    {
                                                        JalvazoAudio.PlayAndForget("ChickenScream", transform);
                                                    }
                                                }
                                            }
                                            JalvazoAudio.PlayAndForget("GenetoModule", transform);
                                            extraLimbs += PersistentData.data.MeatNodules;
                                            if ( extraLimbs > settings.maximumExtraLimbs )
                                            {
                                                extraLimbs = settings.maximumExtraLimbs;
                                            }
                                            if ( mainMesh )
                                            {
                                                mainMesh.SetActiveMutations(extraLimbs);
                                            }
                                            if ( dupedMesh )
                                            {
                                                dupedMesh.SetActiveMutations(extraLimbs);
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                }

            }
        }
    }
    
    /// <summary>
    /// Pays the cash and meat rewards at the slaughterhouse drop point, with the meat popup 3 units
    /// above it, and counts one drag for the animal's type. With a duplicate, each body pays the
    /// full reward once, guarded by its own flag. Without one, every call pays. The dragged body is
    /// hidden afterwards.
    /// </summary>
    public void GotDragged(bool isDupe)
    {
        Vector3 corpseDropPosition = GameManager.instance.levelManager.slaughterhouse.dragginCrew.bringCorpsesHere.position;
        if ( hasDuplicate )
        {
            if ( isDupe == false )
            {
                if ( this.corpseDragged == false )
                {
                    GameManager.instance.MurderbuxTransaction(corpseDropPosition, GetMurderbuxReward(), false);
                    GameManager.instance.MeatTransaction(corpseDropPosition + new Vector3(0, 3.0f, 0), GetMeatReward(), false);
                    if ( this is CreepChicken )
                    {
                        StatTracker.dragInChicken();
                    }
                    else
                    {
                        if ( this is CreepPig )
                        {
                            StatTracker.dragInPig();
                        }
                        else
                        {
                            if ( this is CreepCow )
                            {
                                StatTracker.dragInCow();
                            }
                        }
                    }
                }
            }
            else
            {
                if ( this.dupeDragged == false )
                {
                    GameManager.instance.MurderbuxTransaction(corpseDropPosition, GetMurderbuxReward(), false);
                    GameManager.instance.MeatTransaction(corpseDropPosition + new Vector3(0, 3.0f, 0), GetMeatReward(), false);
                    if ( this is CreepChicken )
                    {
                        StatTracker.dragInChicken();
                    }
                    else
                    {
                        if ( this is CreepPig )
                        {
                            StatTracker.dragInPig();
                        }
                        else
                        {
                            if ( this is CreepCow )
                            {
                                StatTracker.dragInCow();
                            }
                        }
                    }
                }
            }
        }
        else
        {
            GameManager.instance.MurderbuxTransaction(corpseDropPosition, GetMurderbuxReward(), false);
            GameManager.instance.MeatTransaction(corpseDropPosition + new Vector3(0, 3.0f, 0), GetMeatReward(), false);
            if ( this is CreepChicken )
            {
                StatTracker.dragInChicken();
            }
            else
            {
                if ( this is CreepPig )
                {
                    StatTracker.dragInPig();
                }
                else
                {
                    if ( this is CreepCow )
                    {
                        StatTracker.dragInCow();
                    }
                }
            }
        }
        if ( isDupe == false )
        {
            this.corpseDragged = true;
            this.mainMeshParent.gameObject.SetActive(false);
        }
        else
        {
            this.dupeDragged = true;
            this.dupedMeshParent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Bursts the creep into pooled meat blobs. The piece count comes from settings' curve at size
    /// divided by maxMaxSize, and is at least 1. Each blob gets a random offset of up to 0.4 on x
    /// and z, starts 0.8 up, is pushed out from the creep's center and is added to both the
    /// meatBlobs list and the pool's ticking list.
    /// </summary>
    public void SpawnGibs()
    {
        float pieceNumPerc = currentSize / this.settings.maxMaxSize;

        int numMeatPieces = Mathf.RoundToInt(settings.meatPiecesAtPointOnCurve.Evaluate(pieceNumPerc));
        if ( numMeatPieces <= 0 )
        {
            numMeatPieces = 1;
        }

        for ( int i = 0; i < numMeatPieces; i++ )
        {
            MeatBlob funBlob = (MeatBlob)PoolManager.p.SpawnPooledObject(this.settings.meatType, transform.position + new Vector3(Random.value * 0.4f, 0.8f, Random.value * 0.4f), Random.rotation);
            GameManager.instance.meatBlobs.Add(funBlob);
            GameManager.instance.particlePlayer.playParticleEffect("meatsplosion", transform.position);
            funBlob.meatValue = this.settings.meatPieceValue;
            funBlob.murderbuxValue = this.settings.meatPieceBux;
            funBlob.rb.useGravity = true;
            funBlob.rb.velocity = Vector3.zero;
            funBlob.boxCollider.enabled = true;
            funBlob.startTime = Time.time;
            funBlob.rb.AddExplosionForce(funBlob.explosiveForce, transform.position, funBlob.explosionRadius);
            funBlob.renderer.material.color = Color.white;
            if ( string.IsNullOrEmpty(settings.meatsplosionSound) == false )
            {
                JalvazoAudio.PlayAndForget(settings.meatsplosionSound, transform.position);
            }
            PoolManager.p.tickingObjects.Add(funBlob);
        }
        blewUp = true;
    }

    /// <summary>
    /// Setting the field to null makes later calls do nothing, and it is what Tick's null checks
    /// use to skip the overlay after death or finish.
    /// </summary>
    public void ReturnHUDToPool()
    {
        if ( this.myHealthOverlay )
        {
            this.myHealthOverlay.GetComponent<PooledObject>().ReturnToPool();
            this.myHealthOverlay.gameObject.SetActive(false);
            this.myHealthOverlay = null;
        }
    }

    public void setSpeedMod(float mod)
    {
        speedMod = mod;
    }

    public float getSpeedMod()
    {
        return speedMod;
    }

    /// <summary>
    /// A click passes this creep to the powerups panel.
    /// </summary>
    public override void OnMouseClick()
    {
        GameManager.instance.uiManager.powerupsPanel.CreepClicked(this);
    }

    /// <summary>
    /// Removes the creep from every water tower, damage volume and death cloud that still holds it.
    /// Then it destroys the materials of the cached child meshes, because renderer.materials
    /// returns per-renderer copies that are not freed with the object.
    /// </summary>
    void OnDestroy()
    {
        ReturnHUDToPool();
		for(int i = 0; i < waterTowerTriggers.Count; i++)
		{
			waterTowerTriggers[i].removeCreep(this);
		}
		for(int i = 0; i < damageVolumes.Count; i++)
		{
			damageVolumes[i].removeCreep(this);
		}
		for(int i = 0; i < deathClouds.Count; i++)
		{
			deathClouds[i].removeCreep(this);
		}
		// MATERIAL LEAK SUCKY
		if(mainMeshes != null)
		{
			foreach(CreepMesh funMesh in mainMeshes)
			{
				foreach(Material funMat in funMesh.renderer.materials)
				{
					DestroyImmediate(funMat);
				}
			}
		}
		if(dupedMeshes != null)
		{
			foreach(CreepMesh funMesh in dupedMeshes)
			{
				foreach(Material funMat in funMesh.renderer.materials)
				{
					DestroyImmediate(funMat);
				}
			}
		}
		if(potMeshes != null)
		{
			foreach(CreepMesh funMesh in potMeshes)
			{
				foreach(Material funMat in funMesh.renderer.materials)
				{
					DestroyImmediate(funMat);
				}
			}
		}
	}
	
	/// <summary>
	/// Duration is counted in FunkyTimer.funkyTime seconds by decaySpeedBoosts.
	/// </summary>
	public void addSpeedBoost(float duration, float speedBoost)
	{
		mySpeedBoosts.Add(new SpeedBoost(duration, speedBoost));
	}
	
	/// <summary>
	/// Expired boosts are gathered first and removed in a second pass, so the list is not changed
	/// while it is being walked.
	/// </summary>
	private void decaySpeedBoosts()
	{
		List<SpeedBoost> boostsToRemove = new List<SpeedBoost>();
		for(int i = 0; i < mySpeedBoosts.Count; i++)
		{
			mySpeedBoosts[i].timeLeft -= FunkyTimer.funkyTime;
			if(mySpeedBoosts[i].timeLeft <= 0)
			{
				boostsToRemove.Add(mySpeedBoosts[i]);
			}
		}
		for(int i = 0; i < boostsToRemove.Count; i++)
		{
			mySpeedBoosts.Remove(boostsToRemove[i]);
		}
	}
	
	/// <summary>
	/// Returns the largest boost, or 0 when there are none. Because it starts at 0, negative boosts
	/// never lower the speed.
	/// </summary>
	public float currentspeedBoost()
	{
		float currentBoost = 0.0f;
		for(int i = 0; i < mySpeedBoosts.Count; i++)
		{
			if(mySpeedBoosts[i].boost > currentBoost)
			{
				currentBoost = mySpeedBoosts[i].boost;
			}
		}
		return currentBoost;
	}
	
	/// <summary>
	/// Ends the countdown: the creep becomes Dead with zero health, bursts into gibs and counts as
	/// lost. SpawnGibs sets blewUp, so the next Tick ends the creep.
	/// </summary>
	public void explode()
	{
		health = 0;
		creepState = CreepState.Dead;
		GameManager.instance.particlePlayer.playParticleEffect("creepDeath", transform.position);
		deathTime = Time.time;
		GameManager.instance.livestockLost += 1;
		SpawnGibs();
		if(this is CreepChicken)
		{
			StatTracker.explodeChicken();
			return;
		}
		if(this is CreepPig)
		{
			StatTracker.explodePig();
			return;
		}
		if(this is CreepCow)
		{
			StatTracker.explodeCow();
		}
	}
	
	/// <summary>
	/// Plays the scream, freezes the animations and starts the GonnaExplode countdown. The state is
	/// not Dead, so further damage still reaches ApplyDamage.
	/// </summary>
	public void startExploding()
	{
		if(this is CreepPig)
		{
			JalvazoAudio.PlayAndForget("PigDeath", transform);
		}
		else if(this is CreepCow)
		{
			JalvazoAudio.PlayAndForget("CowDeath", transform);
		}
		else if(this is CreepChicken)
		{
			JalvazoAudio.PlayAndForget("ChickenScream", transform);
		}
		creepState = CreepState.GonnaExplode;
		timeToExplode = PersistentData.data.timeAfterScreamToExplode;
		stopAnim();
	}
	
	/// <summary>
	/// Arms a birth that checkBabySpawning fires after babyTime seconds of walking.
	/// </summary>
	public void predestineWithBaby(float babyTime)
	{
		willSpawnBaby = true;
		timeToSpawnBaby = babyTime;
	}

    /// <summary>
    /// The baby uses the parent's path, spline and point and starts at size 0.5. It flips, and when
    /// the flip ends it is set to walk back to its point on the path. Type indices 1, 2 and 0
    /// select chicken, cow and pig in creepPrefabs.
    /// </summary>
    public void GiveBirth()
	{
        // Marks that a birth happened in the current round.
        GameManager.birthThisRound = true;
        willSpawnBaby = false;
        int type = (int)CreepType.Pig;
        if ( this is CreepChicken )
        {
            type = (int)CreepType.Chicken;
        }
        else
        {
            if ( this is CreepCow )
            {
                type = (int)CreepType.Cow;
            }
            else
            {
                if ( this is CreepPig )
                {
                    type = (int)CreepType.Pig;
                }
            }
        }
        JalvazoAudio.PlayAndForget("BabyBorn", transform.position);
        Creep newCreep = (Creep)Instantiate(GameManager.instance.creepPrefabs[type], Vector3.zero, Quaternion.identity);
        // Init comes before doAFlip so the flip starts from the baby's place on the path, on the
        // parent's spline.
        newCreep.currSpline = currSpline;
        newCreep.Init(myPath, pointOnSpline);
        newCreep.doAFlip();
        // The size is set after Init because Init resets it to settings.startSize.
        newCreep.currentSize = 0.5f;
        GameManager.instance.creepsInPlay.Add(newCreep);
    }
	
	/// <summary>
	/// Runs only from the WalkingOnPath branch of Tick, so the countdown pauses while the creep is
	/// penned, flipping or dead.
	/// </summary>
	public void checkBabySpawning()
	{
		if(willSpawnBaby)
		{
			timeToSpawnBaby -= FunkyTimer.funkyTime;
			if(timeToSpawnBaby <= 0)
			{
                GiveBirth();
			}
		}
	}
	
	/// <summary>
	/// Chains two iTween moves: up by flipHeight over a third of flipTime, then flipDown falls back
	/// over the remaining two thirds while the rotation runs for the whole flipTime. Its completion
	/// callback, flippingDone, puts the creep into BeingReturnedToPath. The callbacks are found by
	/// name.
	/// </summary>
	public void doAFlip()
	{
		creepState = CreepState.FlippingOut;
        iTween.RotateBy(gameObject, iTween.Hash("x", numFlips, "time", flipTime, "oncomplete", "flippingDone", "oncompletetarget", gameObject));
		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(transform.position.x, transform.position.y + flipHeight, transform.position.z),
                                                              "time", flipTime/3,
                                                              "easetype", iTween.EaseType.easeOutQuad,
                                                              "oncomplete", "flipDown",
                                                              "oncompletetarget", gameObject
		));
        stopAnim();
    }

    public void flipDown()
    {
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(transform.position.x, transform.position.y - flipHeight, transform.position.z),
                                                              "time", flipTime*2/3,
                                                              "easetype", iTween.EaseType.easeInQuad
        ));
        playAnim();
    }

    public void flippingDone()
    {
		creepState = CreepState.BeingReturnedToPath;
	}
	
    /// <summary>
    /// Looks among the walking creeps on the same path for one that is ahead, meaning a higher
    /// spline index, or the same spline with a greater point. It keeps the lowest such candidate
    /// found so far. The result is returned only when it lies within animalSeparation on the XZ
    /// plane, otherwise null.
    /// </summary>
    public Creep creepInFrontOfMe()
    {
        Creep funRet = null;
        float minPointOnSpline = -1.0f;
        float minCurrSpline = -1.0f;

        for ( int i = 0; i < GameManager.instance.creepsInPlay.Count; i++ )
        {
            Creep currCreep = GameManager.instance.creepsInPlay[i];
            if ( currCreep == this )
            {
                continue;
            }

			if(currCreep.creepState != CreepState.WalkingOnPath)
			{
				continue;
			}
            
            if ( currCreep.myPath == this.myPath )
            {
                if ( currCreep.currSpline > currSpline )
                {
                    if ( funRet == null || (currCreep.currSpline < minCurrSpline || (currCreep.currSpline == minCurrSpline && currCreep.pointOnSpline < minPointOnSpline)) )
                    {
                        funRet = currCreep;
                        minCurrSpline = currCreep.currSpline;
                        minPointOnSpline = currCreep.pointOnSpline;
                    }
                }
                else if ( currCreep.currSpline == currSpline )
                {
                    if ( currCreep.pointOnSpline > pointOnSpline )
                    {
                        if ( funRet == null || currCreep.pointOnSpline < minPointOnSpline )
                        {
                            funRet = currCreep;
                            minCurrSpline = currSpline;
                            minPointOnSpline = currCreep.pointOnSpline;
                        }
                    }
                }
            }
        }

        if ( funRet == null )
        {
            return null;
        }
        float dist = funRet.transform.position.XZDist(transform.position);
        if ( dist > animalSeparation )
        {
            return null;
        }

        return funRet;
    }
	
	/// <summary>
	/// Only walking, returning or penned creeps can be targeted. Flipping, dropped, dying or dead
	/// creeps cannot.
	/// </summary>
	public bool isTargetable()
	{
		if(creepState == CreepState.BeingReturnedToPathFromPen || creepState == CreepState.WalkingOnPath || creepState == CreepState.InOuterPen)
		{
			return true;
		}
		return false;
	}

    /// <summary>
    /// All three animations start and stop together, so none of the meshes drifts out of step when
    /// the duplicate or preview appears.
    /// </summary>
    public void playAnim()
    {
        normalAnim.Play();
        dupeAnim.Play();
        potentialAnim.Play();
    }

    public void stopAnim()
    {
        normalAnim.Stop();
        dupeAnim.Stop();
        potentialAnim.Stop();
    }
    
    
    /// <summary>
    /// One timed speed boost. decaySpeedBoosts lowers timeLeft, and currentspeedBoost reads boost.
    /// </summary>
    public class SpeedBoost
    {
        public float timeLeft;
        public float boost;
        
        public SpeedBoost(float t, float b)
        {
            timeLeft = t;
            boost = b;
        }
    }


}
