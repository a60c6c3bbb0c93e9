/*
 * Drives a boss that eats animals, grows fatter and changes speed with each meal, and bursts into
 * meat giblets once it has worked through every configured phase. Update is the hub: each frame it
 * picks one state in priority order (walking to a sleep spot, sleeping, counting down to explode,
 * or normal play), checks whether the current phase is over, and then runs the current BossMode,
 * which either picks targets through findTarget or moves along a path. Eating comes in from
 * outside through tryToEat, which feeds eatAnimal, addMeat and updateCEO to grow the body, and may
 * send the boss to sleep. The meat totals, currentPhase and the sleep and explode flags are shared
 * by all these methods. bossPhases[currentPhase] is read throughout, so when startNextPhase moves
 * currentPhase past the last phase it also sets waitingToExplode, which keeps Update away from the
 * phase logic from then on.
 */
using System.Collections.Generic;
using UnityEngine;

public class FatCatCEO : MonoBehaviour {

    /// <summary>
    /// Selects which counter isPhaseComplete compares with endConditionX; onlyWaveNumber has no
    /// case there, so such a phase ends only when the wave reaches endByWave.
    /// </summary>
    public enum PhaseEndCondition {
        eatenXMeatOverall,
        eatenXMeatThisPhase,
        eatenXAnimalsThisPhase,
        onlyWaveNumber
    };

    /// <summary>
    /// Per-phase behaviour run by the switch in Update; movingToPath is entered only from findPath
    /// and turns into followPath once the boss is within 0.2 of the path point.
    /// </summary>
    public enum BossMode {
        waitingToStart,
        eatTheDead,
        followPath,
        movingToPath,
        roaming
    }

    /// <summary>
    /// Sort order findTarget applies in roaming mode. The kind-specific values put that kind first
    /// but still rank the others, so with no chicken in reach nearestChicken picks the nearest
    /// animal of any kind.
    /// </summary>
    public enum TargetPreference {
        mostMeat,
        leastMeat,
        nearest,
        mostMeatChicken,
        leastMeatChicken,
        nearestChicken,
        mostMeatCow,
        leastMeatCow,
        nearestCow,
        mostMeatPig,
        leastMeatPig,
        nearestPig
    }

    [System.Serializable]
    public class FatCatMeatLevels {
        public int meatAmount;
        public float fatValue;
        public float speed;
    }

    [System.Serializable]
    public class BossPhase {
        public BossMode bossMode;
        public TargetPreference targetPreference;
        public PhaseEndCondition endCondition;
        /// <summary>
        /// Threshold for endCondition, compared inclusively with integer counters, so 4.5 animals
        /// behaves like 5.
        /// </summary>
        public float endConditionX;
        /// <summary>
        /// Wave at or after which the phase ends whatever endCondition says; isPhaseComplete checks
        /// it first.
        /// </summary>
        public float endByWave = 100;
        /// <summary>
        /// Seconds copied into timeToWakeUp when the boss lies down.
        /// </summary>
        public float timeToSleepFor = 5;
        /// <summary>
        /// Sleep is triggered each time the phase's eaten count reaches a multiple of this, e.g.
        /// after the 5th and 10th animal with the default of 5.
        /// </summary>
        public int numAnimalsToFallAsleep = 5;
        /// <summary>
        /// Seconds taken off the remaining sleep per hitByWater call.
        /// </summary>
        public float sleepTimeWaterReduction = 1f;
        /// <summary>
        /// Points the boss returns to when it has no target; together with baseOfOperationsRadius
        /// they also bound where targets may be picked.
        /// </summary>
        public Transform[] baseOfOperationsCenters;
        public float baseOfOperationsRadius;
        /// <summary>
        /// Targets within this distance of the boss count as in reach, wherever the base centres
        /// are.
        /// </summary>
        public float personalRadius;
        public bool canFallAsleep;
    }

    /// <summary>
    /// Switched on for modes that navigate and off for path following, low time scale and the
    /// explosion countdown, since followPath writes the transform directly.
    /// </summary>
    NavMeshAgent agent;

    public Animation characterAnim;
    public SkinnedMeshRenderer smr;
    public ParticleEmitter snoozeParticles;

    public Transform projectileTarget;
    public Material eyesOpen, eyesClosed;
    public FatCatMeatLevels[] meatLevels;
    /// <summary>
    /// Index into bossPhases; when it reaches bossPhases.Length the boss is set to explode.
    /// </summary>
    public int currentPhase;
    public BossPhase[] bossPhases;

    /// <summary>
    /// Nominal giblet count split by meat share in explode; rounding up can add one per kind.
    /// </summary>
    public int numDeathGiblets = 100;
    public int bossChickenGibletValue = 30;
    public int bossCowGibletValue = 150;
    public int bossPigGibletValue = 100;
    public int bossChickenMurderbuxValue = 20;
    public int bossCowMurderbuxValue = 70;
    public int bossPigMurderbuxValue = 50;

    /// <summary>
    /// findPlaceToSleep reads element 0 before comparing, so the array needs at least one entry.
    /// </summary>
    public Transform[] sleepTargets;

    public BossMode currentMode;
    public TargetPreference currentPreference;

    /// <summary>
    /// True while asleep; eatAnimal, findTarget and the mode logic ignore the boss while set, and
    /// only wakeUp clears it.
    /// </summary>
    public bool isResting;
    /// <summary>
    /// Lifetime total across all phases; drives fatness, speed, the health bar and giblet shares.
    /// The three kind totals below are raised only in eatAnimal, so meat added through addMeat
    /// alone counts here but in none of them.
    /// </summary>
    public int meatEaten;
    public int cowMeat;
    public int chickenMeat;
    public int pigMeat;

    /// <summary>
    /// Per-phase counters reset by startNextPhase; numAnimalsEatenThisPhase also drives the sleep
    /// trigger.
    /// </summary>
    public int numAnimalsEatenThisPhase;
    public int meatEatenThisPhase;

    /// <summary>
    /// Mesh the boss is heading for; null outside the path modes makes Update send the boss back to
    /// a base centre.
    /// </summary>
    public CreepMesh creepTarget;
    public CreepPath myPath;
    /// <summary>
    /// Index of the spline being walked; it counts down, and at -1 path following stops with the
    /// boss standing at the start of spline 0.
    /// </summary>
    public int currSpline;
    /// <summary>
    /// Position along the current spline from 1 (end) to 0 (start); the boss walks each spline
    /// backwards.
    /// </summary>
    public float pointOnSpline = 1;
    /// <summary>
    /// Spline point the boss walks to during movingToPath.
    /// </summary>
    public Vector3 targetPosition;

    public bool isMovingToSleep;
    public Transform sleepTarget;
    /// <summary>
    /// Remaining sleep seconds, lowered by frame time and by hitByWater.
    /// </summary>
    public float timeToWakeUp;

    public bool waitingToExplode;
    /// <summary>
    /// Countdown set to 3.5 by startNextPhase; explode runs on the frame it first reaches zero or
    /// below.
    /// </summary>
    public float timeToExplode;

    public EnemyHealthOverlay healthOverlay;
    /// <summary>
    /// Once set by showHealthBar, addMeat keeps the overlay's percentage current.
    /// </summary>
    bool showingHealthBar;

    public GameObject shadow;
    public Transform healthBarPos;

    /// <summary>
    /// Caches the agent, zeroes the meat counters and stops the snooze particles so they emit only
    /// during sleep; the per-kind totals keep their serialized values.
    /// </summary>
    void Awake () {
        agent = GetComponent<NavMeshAgent>();
                meatEaten = 0;
                meatEatenThisPhase = 0;
                numAnimalsEatenThisPhase = 0;
                snoozeParticles.emit = false;
	}

    // hiding the boss health bar until 75%, as the bar used to be up the moment you started the game which blows major spoilers
    public void Update () {
        
        // Share of the final meat level eaten, e.g. 80 of 100 gives 0.8, which shows the bar; this
        // runs every frame, so showHealthBar is called every frame once past 0.75.
        float fatnessRatio = (float)meatEaten / (float)meatLevels[meatLevels.Length - 1].meatAmount;
        if (fatnessRatio > 0.75f)
        {
            showHealthBar();
        }
        

        // At low time scales the boss does nothing and its agent is switched off, see the else
        // branch.
        if (Time.timeScale > 0.3f) {
            // Idle fills any gap between one-shot clips, except while sleeping or in the explosion
            // countdown, where the sleep clip or a stopped animation must stay.
            if (!characterAnim.isPlaying && !isResting && !waitingToExplode) {
                characterAnim.Play("FatCatCEO_IdleV2");
            }
            if (isMovingToSleep) {
                // The agent is off after path following or a pause, so it is turned on here, as
                // the modes below do.
                agent.enabled = true;
                agent.SetDestination(sleepTarget.position);
                float distToSleepTarget = FunkyEx.XZDist(transform.position, sleepTarget.position);
                // Within 0.2 of the sleep spot counts as arrived.
                if (distToSleepTarget < 0.2f) {
                    goToSleep();
                }
            } else if (isResting) {
                timeToWakeUp -= Time.deltaTime;
                if (timeToWakeUp <= 0) {
                    wakeUp();
                }
            } else if (waitingToExplode) {
                // The boss must stay put while it shakes before bursting.
                agent.enabled = false;
                // The positive check makes explode run once, on the frame the timer first crosses
                // zero.
                if (timeToExplode > 0) {
                    timeToExplode -= Time.deltaTime;
                    if (timeToExplode <= 0) {
                        explode();
                    }
                }
            } else {
                // The phase check comes first; after a switch the frame ends so the new mode
                // starts next frame with a cleared target.
                if (isPhaseComplete()) {
                    startNextPhase();
                    return;
                }
                switch (currentMode) {
                    // Retargets when the target is gone and otherwise every 10th frame, so a
                    // nearer or moved corpse is picked up without sorting every frame.
                    case BossMode.eatTheDead:
                        agent.enabled = true;
                        if (creepTarget == null) {
                            findTarget();
                        } else if (Time.frameCount % 10 == 0) {
                            findTarget();
                        }
                        break;
                    case BossMode.followPath:
                        // The agent is off so it does not fight the direct transform writes below.
                        agent.enabled = false;
                        if (myPath != null && currSpline >= 0) {
                            // Converts distance to spline fraction: with a spline 20 units long
                            // and agent.speed 4, one 0.02 s frame takes off 0.02 × 4 × 0.05 =
                            // 0.004, so the spline is crossed in 5 seconds at the speed updateCEO
                            // last set.
                            float splineFractionPerUnit = 1f / myPath.splines[currSpline].Length;
                            float percentageToDec = Time.deltaTime * agent.speed * splineFractionPerUnit;
                            pointOnSpline -= percentageToDec;
                            // At the start of a spline the boss snaps to point 0 and moves on to
                            // the previous spline, beginning at its end.
                            if (pointOnSpline <= 0) {
                                transform.position = myPath.splines[currSpline].GetPositionOnSpline(0);
                                transform.rotation = myPath.splines[currSpline].GetOrientationOnSpline(0);
                                // 180 degrees are added to the spline orientation so the boss
                                // faces the way it walks, and pitch and roll are dropped.
                                transform.eulerAngles = new Vector3(0, 180 + transform.eulerAngles.y, 0);
                                pointOnSpline = 1;
                                currSpline--;
                            } else {
                                transform.position = myPath.splines[currSpline].GetPositionOnSpline(pointOnSpline);
                                transform.rotation = myPath.splines[currSpline].GetOrientationOnSpline(pointOnSpline);
                                transform.eulerAngles = new Vector3(0, 180 + transform.eulerAngles.y, 0);
                            }
                        } else if (myPath == null) {
                            findPath();
                        }
                        break;
                    case BossMode.movingToPath:
                        agent.enabled = true;
                        float dist = FunkyEx.XZDist(transform.position, targetPosition);
                        if (dist < 0.2f) {
                            // Close enough to the path point: the spline walk takes over from the
                            // agent.
                            currentMode = BossMode.followPath;
                        }
                        break;

                    case BossMode.roaming:
                        // Same retarget cadence as eatTheDead, but findTarget takes live animals
                        // sorted by currentPreference.
                        agent.enabled = true;
                        if (creepTarget == null) {
                            findTarget();
                        } else if (Time.frameCount % 10 == 0) {
                            findTarget();
                        }
                        break;
                    case BossMode.waitingToStart:
                        // Keeps the target empty, so the code below sends the boss to a base
                        // centre every frame.
                        creepTarget = null;
                        break;
                    default:
                        break;
                }

                // No target outside the path modes means idle: head for the nearest base centre.
                if (creepTarget == null && currentMode != BossMode.followPath && currentMode != BossMode.movingToPath) {
                    goToNearestBaseOfOperations();
                } else if (creepTarget != null) {
                    float distToTarget = FunkyEx.XZDist(transform.position, creepTarget.transform.position);
                    // Within one unit the boss is also turned by hand to face the target.
                    if (distToTarget < 1) {
                        RotateTowards(creepTarget.transform);
                    }
                }
            }
        } else {
            agent.enabled = false;
        }
    }

    /// <summary>
    /// Multiplier on frame time for the Slerp in RotateTowards.
    /// </summary>
    float rotationSpeed = 100;
    /// <summary>
    /// Turns toward target about the vertical axis. Slerp clamps its factor to 1, so at 60 fps
    /// (0.0167 × 100 ≈ 1.67) the turn completes in one frame and only above 100 fps is it spread
    /// over frames. The last line drops pitch and roll so height differences never tilt the body.
    /// </summary>
    protected void RotateTowards(Transform target) {
        Vector3 direction = (target.position - transform.position).normalized;
        Quaternion targetRotation = Quaternion.LookRotation(direction);

        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * rotationSpeed);
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
    }

    /// <summary>
    /// Credits a creep's meat to the boss and consumes it. The target is cleared before the state
    /// check, so a sleeping or exploding boss still drops a creep passed in; in those states, or
    /// after the last phase, nothing else happens and GetEaten is not called.
    /// </summary>
    public void eatAnimal(Creep creep, bool isDupe = false) {
        if (creep == null) {
            return;
        }
        if (creepTarget != null && creep == creepTarget.myCreep) {
            creepTarget = null;
        }
        
        if (isResting || waitingToExplode || currentPhase >= bossPhases.Length) {
            return;
        }

        JalvazoAudio.PlayAndForget("CEO_Eat", transform.position);
        characterAnim.Play("FatCatCEO_Eating");
        int meatAmount = creep.GetMeatReward();
        // Kinds other than chicken and pig are booked as cow meat.
        if (creep is CreepChicken) {
            chickenMeat += meatAmount;
        } else if (creep is CreepPig) {
            pigMeat += meatAmount;
        } else {
            cowMeat += meatAmount;
        }
        numAnimalsEatenThisPhase++;
        // Meat is booked before creep.GetEaten is called with the same isDupe flag.
        addMeat(meatAmount);
        creep.GetEaten(isDupe);

        // The modulo makes the boss sleep after every numAnimalsToFallAsleep-th animal this phase,
        // e.g. with 3 after the 3rd, 6th and 9th; Update then walks it to the chosen spot.
        if (bossPhases[currentPhase].canFallAsleep && numAnimalsEatenThisPhase % bossPhases[currentPhase].numAnimalsToFallAsleep == 0) {
            isMovingToSleep = true;
            findPlaceToSleep();
        }
    }

    /// <summary>
    /// Adds to the phase and lifetime totals and refreshes size and speed; the kind totals used by
    /// explode are left alone.
    /// </summary>
    public void addMeat(int meatVal) {
        meatEatenThisPhase += meatVal;
        meatEaten += meatVal;
        updateCEO();
        if (showingHealthBar)
            healthOverlay.SetHealthPercentage(getFatPercentage());
    }

    /// <summary>
    /// Finds the band of meatLevels that meatEaten falls in and blends fat and speed linearly
    /// between its ends. Example: levels (0 meat, fat 0, speed 3) and (100, fat 50, speed 2) with
    /// 40 eaten give blend 0.4, fat 20 and speed 2.6. Landing exactly on a band end sets that fat
    /// and goes on, so the next band applies with blend 0; at or past the last amount speed stays
    /// as it was, and fat changes only on an exact match.
    /// </summary>
    public void updateCEO() {
        for (int i = 1; i < meatLevels.Length; i++) {
            int end = meatLevels[i].meatAmount;
            int start = meatLevels[i - 1].meatAmount;
            if (meatEaten < end) {
                float meatIntoBand = meatEaten - start;
                float bandSize = end - start;


                float fatEnd = meatLevels[i].fatValue;
                float fatStart = meatLevels[i - 1].fatValue;

                float speedEnd = meatLevels[i].speed;
                float speedStart = meatLevels[i - 1].speed;

                float blend = meatIntoBand / bandSize;

                float currentFat = fatStart + ((fatEnd - fatStart) * blend);
                float newSpeed = speedStart + ((speedEnd - speedStart) * blend);

                agent.speed = newSpeed;
                setFattness(currentFat);
                return;
            } else if (meatEaten == end) {
                setFattness(meatLevels[i].fatValue);
            }
        }
    }
    
    float currFatness;
    /// <summary>
    /// Applies one value to blend shapes 0, 1 and 3 and scales the shadow between 2.3 and 4, e.g.
    /// 50 gives 3.15. Lerp clamps, so above 100 the shadow stays at 4 while the blend shapes take
    /// the raw value.
    /// </summary>
    public void setFattness(float value) {
        currFatness = value;
        smr.SetBlendShapeWeight(0, value);
        smr.SetBlendShapeWeight(1, value);
        smr.SetBlendShapeWeight(3, value);
        shadow.transform.localScale = Mathf.Lerp(2.3f, 4, (value/100)) * Vector3.one;
    }

    /// <summary>
    /// Bursts the boss into pooled giblets of three kinds and destroys it; OnDestroy then returns
    /// the health overlay and stops the boss's sounds.
    /// </summary>
    public void explode() {
        // Play particle effects
        GameManager.instance.particlePlayer.playParticleEffect("creepDeath", transform.position);
        GameManager.instance.particlePlayer.playParticleEffect("meatsplosion", transform.position);

        // Spawn giblets in proportion to the meat eaten of each kind

        int numGibsToSpawn = numDeathGiblets;
        // Each kind's share of all meat eaten sets its giblet count.
        float chickenPct = (float)chickenMeat / (float)meatEaten;
        float cowPct = (float)cowMeat / (float)meatEaten;
        float pigPct = (float)pigMeat / (float)meatEaten;

        // Rounding up can exceed numDeathGiblets: with 300 meat split 100/150/50 and 100 giblets,
        // the counts are 34, 50 and 17, 101 in all.
        int chickenGibsToSpawn = Mathf.CeilToInt(chickenPct * numDeathGiblets);
        int cowGibsToSpawn = Mathf.CeilToInt(cowPct * numDeathGiblets);
        int pigGibsToSpawn = Mathf.CeilToInt(pigPct * numDeathGiblets);

        for (int i = 0; i < chickenGibsToSpawn; i++) {
            // Chicken giblets start about 2 units up with a 1-unit spread. Every value a giblet
            // uses is set here rather than taken from the pool: meat and murderbux, gravity, zero
            // velocity, collider, start time, outward force from the boss centre and white colour;
            // it is then registered with GameManager.instance.meatBlobs and the pool's tick list.
            MeatBlob newGiblet = PoolManager.p.SpawnPooledObject("meatBlobCEOChicken", transform.position + new Vector3(Random.value * 1, Random.value * 1 + 2, Random.value * 1), Random.rotation) as MeatBlob;
            GameManager.instance.meatBlobs.Add(newGiblet);
            newGiblet.meatValue = bossChickenGibletValue;
            newGiblet.murderbuxValue = bossChickenMurderbuxValue;
            newGiblet.rb.useGravity = true;
            newGiblet.rb.velocity = Vector3.zero;
            newGiblet.boxCollider.enabled = true;
            newGiblet.startTime = Time.time;
            newGiblet.rb.AddExplosionForce(newGiblet.explosiveForce, transform.position, newGiblet.explosionRadius);
            newGiblet.renderer.material.color = Color.white;
            PoolManager.p.tickingObjects.Add(newGiblet);
        }

        for (int i = 0; i < cowGibsToSpawn; i++) {
            // Same setup with the cow values and a 0.8 spread from the boss's height.
            MeatBlob newGiblet = PoolManager.p.SpawnPooledObject("meatBlobCEOCow", transform.position + new Vector3(Random.value * 0.8f, Random.value * 0.8f, Random.value * 0.8f), Random.rotation) as MeatBlob;
            GameManager.instance.meatBlobs.Add(newGiblet);
            newGiblet.meatValue = bossCowGibletValue;
            newGiblet.murderbuxValue = bossCowMurderbuxValue;
            newGiblet.rb.useGravity = true;
            newGiblet.rb.velocity = Vector3.zero;
            newGiblet.boxCollider.enabled = true;
            newGiblet.startTime = Time.time;
            newGiblet.rb.AddExplosionForce(newGiblet.explosiveForce, transform.position, newGiblet.explosionRadius);
            newGiblet.renderer.material.color = Color.white;
            PoolManager.p.tickingObjects.Add(newGiblet);
        }

        for (int i = 0; i < pigGibsToSpawn; i++) {
            // Same setup with the pig values and a 0.8 spread.
            MeatBlob newGiblet = PoolManager.p.SpawnPooledObject("meatBlobCEOPig", transform.position + new Vector3(Random.value * 0.8f, Random.value * 0.8f, Random.value * 0.8f), Random.rotation) as MeatBlob;
            GameManager.instance.meatBlobs.Add(newGiblet);
            newGiblet.meatValue = bossPigGibletValue;
            newGiblet.murderbuxValue = bossPigMurderbuxValue;
            newGiblet.rb.useGravity = true;
            newGiblet.rb.velocity = Vector3.zero;
            newGiblet.boxCollider.enabled = true;
            newGiblet.startTime = Time.time;
            newGiblet.rb.AddExplosionForce(newGiblet.explosiveForce, transform.position, newGiblet.explosionRadius);
            newGiblet.renderer.material.color = Color.white;
            PoolManager.p.tickingObjects.Add(newGiblet);
        }


        JalvazoAudio.PlayAndForget("MeatSplosion", transform.position);
        // Destroying the object ends all per-frame logic, so nothing runs after the burst.
        Destroy(gameObject);
    }

    /// <summary>
    /// Chooses creepTarget for the current mode and points the agent at it; nothing happens while
    /// sleeping, walking to sleep or about to explode. Candidates come only from
    /// allDeadAnimalMeshes or allAnimalMeshes, so anything outside the personal radius and every
    /// base radius is ignored. An empty list clears the target, which makes Update send the boss
    /// home.
    /// </summary>
    public void findTarget() {
        if (waitingToExplode || isResting || isMovingToSleep)
            return;
        switch (currentMode) {
            case BossMode.eatTheDead:
                List<CreepMesh> deadCreeps = allDeadAnimalMeshes();
                if (deadCreeps.Count == 0) {
                    creepTarget = null;
                    return;
                }
                // Nearest corpse first; only element 0 is used.
                deadCreeps.Sort(delegate(CreepMesh c1, CreepMesh c2) {
                    return FunkyEx.XZDist(transform.position, c1.transform.position).CompareTo(FunkyEx.XZDist(transform.position, c2.transform.position));
                });

                creepTarget = deadCreeps[0];
                agent.SetDestination(creepTarget.transform.position);
                break;

            // Path mode steers by the spline, not by targets.
            case BossMode.followPath:
                break;

            case BossMode.roaming:
                List<CreepMesh> creepsInRange = allAnimalMeshes();
                if (creepsInRange.Count == 0) {
                    creepTarget = null;
                    return;
                }
                switch (currentPreference) {
                    // Smallest reward first, nearer first on equal reward.
                    case TargetPreference.leastMeat:
                        creepsInRange.Sort(delegate(CreepMesh c1, CreepMesh c2) {
                            float meat1 = c1.myCreep.GetMeatReward();
                            float meat2 = c2.myCreep.GetMeatReward();
                            if (meat1 == meat2) {
                                return FunkyEx.XZDist(transform.position, c1.transform.position).CompareTo(FunkyEx.XZDist(transform.position, c2.transform.position));
                            } else {
                                return meat1.CompareTo(meat2);
                            }
                        });
                        break;

                    case TargetPreference.leastMeatChicken:
                        // A chicken always ranks ahead of a non-chicken; within each group it is
                        // least meat then nearest, so the rest still form a fallback order.
                        creepsInRange.Sort(delegate(CreepMesh c1, CreepMesh c2) {
                            CreepChicken chick1 = c1.myCreep as CreepChicken;
                            CreepChicken chick2 = c2.myCreep as CreepChicken;
                            if (chick1 == null && chick2 != null) {
                                return 1;
                            } else if (chick1 != null && chick2 == null) {
                                return -1;
                            } else {
                                float meat1 = c1.myCreep.GetMeatReward();
                                float meat2 = c2.myCreep.GetMeatReward();
                                if (meat1 == meat2) {
                                    return FunkyEx.XZDist(transform.position, c1.transform.position).CompareTo(FunkyEx.XZDist(transform.position, c2.transform.position));
                                } else {
                                    return meat1.CompareTo(meat2);
                                }
                            }
                        });

                        break;

                    case TargetPreference.leastMeatCow:
                        // Same pattern as leastMeatChicken with cows first.
                        creepsInRange.Sort(delegate(CreepMesh c1, CreepMesh c2) {
                            CreepCow cow1 = c1.myCreep as CreepCow;
                            CreepCow cow2 = c2.myCreep as CreepCow;
                            if (cow1 == null && cow2 != null) {
                                return 1;
                            } else if (cow1 != null && cow2 == null) {
                                return -1;
                            } else {
                                float meat1 = c1.myCreep.GetMeatReward();
                                float meat2 = c2.myCreep.GetMeatReward();
                                if (meat1 == meat2) {
                                    return FunkyEx.XZDist(transform.position, c1.transform.position).CompareTo(FunkyEx.XZDist(transform.position, c2.transform.position));
                                } else {
                                    return meat1.CompareTo(meat2);
                                }
                            }
                        });

                        break;

                    case TargetPreference.leastMeatPig:
                        // Same pattern as leastMeatChicken with pigs first.
                        creepsInRange.Sort(delegate(CreepMesh c1, CreepMesh c2) {
                            CreepPig pig1 = c1.myCreep as CreepPig;
                            CreepPig pig2 = c2.myCreep as CreepPig;
                            if (pig1 == null && pig2 != null) {
                                return 1;
                            } else if (pig1 != null && pig2 == null) {
                                return -1;
                            } else {
                                float meat1 = c1.myCreep.GetMeatReward();
                                float meat2 = c2.myCreep.GetMeatReward();
                                if (meat1 == meat2) {
                                    return FunkyEx.XZDist(transform.position, c1.transform.position).CompareTo(FunkyEx.XZDist(transform.position, c2.transform.position));
                                } else {
                                    return meat1.CompareTo(meat2);
                                }
                            }
                        });

                        break;

                    case TargetPreference.mostMeat:
                        // The reversed compare puts the largest reward first; ties go to the
                        // nearer mesh.
                        creepsInRange.Sort(delegate(CreepMesh c1, CreepMesh c2) {
                            float meat1 = c1.myCreep.GetMeatReward();
                            float meat2 = c2.myCreep.GetMeatReward();
                            if (meat1 == meat2) {
                                return FunkyEx.XZDist(transform.position, c1.transform.position).CompareTo(FunkyEx.XZDist(transform.position, c2.transform.position));
                            } else {
                                return meat2.CompareTo(meat1);
                            }
                        });
                        break;

                    case TargetPreference.mostMeatChicken:
                        // Chickens first, then each group by most meat and distance.
                        creepsInRange.Sort(delegate(CreepMesh c1, CreepMesh c2) {
                            CreepChicken chick1 = c1.myCreep as CreepChicken;
                            CreepChicken chick2 = c2.myCreep as CreepChicken;
                            if (chick1 == null && chick2 != null) {
                                return 1;
                            } else if (chick1 != null && chick2 == null) {
                                return -1;
                            } else {
                                float meat1 = c1.myCreep.GetMeatReward();
                                float meat2 = c2.myCreep.GetMeatReward();
                                if (meat1 == meat2) {
                                    return FunkyEx.XZDist(transform.position, c1.transform.position).CompareTo(FunkyEx.XZDist(transform.position, c2.transform.position));
                                } else {
                                    return meat2.CompareTo(meat1);
                                }
                            }
                        });

                        break;

                    case TargetPreference.mostMeatCow:
                        // Cows first, then each group by most meat and distance.
                        creepsInRange.Sort(delegate(CreepMesh c1, CreepMesh c2) {
                            CreepCow cow1 = c1.myCreep as CreepCow;
                            CreepCow cow2 = c2.myCreep as CreepCow;
                            if (cow1 == null && cow2 != null) {
                                return 1;
                            } else if (cow1 != null && cow2 == null) {
                                return -1;
                            } else {
                                float meat1 = c1.myCreep.GetMeatReward();
                                float meat2 = c2.myCreep.GetMeatReward();
                                if (meat1 == meat2) {
                                    return FunkyEx.XZDist(transform.position, c1.transform.position).CompareTo(FunkyEx.XZDist(transform.position, c2.transform.position));
                                } else {
                                    return meat2.CompareTo(meat1);
                                }
                            }
                        });

                        break;

                    case TargetPreference.mostMeatPig:
                        // Pigs first, then each group by most meat and distance.
                        creepsInRange.Sort(delegate(CreepMesh c1, CreepMesh c2) {
                            CreepPig pig1 = c1.myCreep as CreepPig;
                            CreepPig pig2 = c2.myCreep as CreepPig;
                            if (pig1 == null && pig2 != null) {
                                return 1;
                            } else if (pig1 != null && pig2 == null) {
                                return -1;
                            } else {
                                float meat1 = c1.myCreep.GetMeatReward();
                                float meat2 = c2.myCreep.GetMeatReward();
                                if (meat1 == meat2) {
                                    return FunkyEx.XZDist(transform.position, c1.transform.position).CompareTo(FunkyEx.XZDist(transform.position, c2.transform.position));
                                } else {
                                    return meat2.CompareTo(meat1);
                                }
                            }
                        });

                        break;

                    case TargetPreference.nearest:
                        // Pure distance order.
                        creepsInRange.Sort(delegate(CreepMesh c1, CreepMesh c2) {
                            return FunkyEx.XZDist(transform.position, c1.transform.position).CompareTo(FunkyEx.XZDist(transform.position, c2.transform.position));
                        });

                        break;

                    case TargetPreference.nearestChicken:
                        // Chickens first by distance, then the rest by distance.
                        creepsInRange.Sort(delegate(CreepMesh c1, CreepMesh c2) {
                            CreepChicken chick1 = c1.myCreep as CreepChicken;
                            CreepChicken chick2 = c2.myCreep as CreepChicken;
                            if (chick1 == null && chick2 != null) {
                                return 1;
                            } else if (chick1 != null && chick2 == null) {
                                return -1;
                            } else {
                                return FunkyEx.XZDist(transform.position, c1.transform.position).CompareTo(FunkyEx.XZDist(transform.position, c2.transform.position));
                            }
                        });

                        break;

                    case TargetPreference.nearestCow:
                        // Cows first by distance, then the rest by distance.
                        creepsInRange.Sort(delegate(CreepMesh c1, CreepMesh c2) {
                            CreepCow cow1 = c1.myCreep as CreepCow;
                            CreepCow cow2 = c2.myCreep as CreepCow;
                            if (cow1 == null && cow2 != null) {
                                return 1;
                            } else if (cow1 != null && cow2 == null) {
                                return -1;
                            } else {
                                return FunkyEx.XZDist(transform.position, c1.transform.position).CompareTo(FunkyEx.XZDist(transform.position, c2.transform.position));
                            }
                        });

                        break;

                    case TargetPreference.nearestPig:
                        // Pigs first by distance, then the rest by distance.
                        creepsInRange.Sort(delegate(CreepMesh c1, CreepMesh c2) {
                            CreepPig pig1 = c1.myCreep as CreepPig;
                            CreepPig pig2 = c2.myCreep as CreepPig;
                            if (pig1 == null && pig2 != null) {
                                return 1;
                            } else if (pig1 != null && pig2 == null) {
                                return -1;
                            } else {
                                return FunkyEx.XZDist(transform.position, c1.transform.position).CompareTo(FunkyEx.XZDist(transform.position, c2.transform.position));
                            }
                        });

                        break;
                }

                if (!isMovingToSleep) {
                    // The front of the sorted list becomes the target; the agent is re-pointed on
                    // each call, which follows a moving animal at the 10-frame cadence set in
                    // Update.
                    creepTarget = creepsInRange[0];
                    agent.SetDestination(creepTarget.transform.position);
                }




                break;

            case BossMode.waitingToStart:
                break;
        }
    }

    /// <summary>
    /// Asks the level manager for the path nearest the boss; currSpline and pointOnSpline are
    /// filled through out parameters, so following starts from that spot. On success the boss walks
    /// there in movingToPath; on null nothing changes and Update asks again next frame.
    /// </summary>
    public void findPath () {

		myPath = GameManager.instance.levelManager.closestPath(transform.position, out currSpline, out pointOnSpline);
        if (myPath != null) {
            targetPosition = myPath.splines[currSpline].GetPositionOnSpline(pointOnSpline);
            currentMode = BossMode.movingToPath;
            agent.enabled = true;
            agent.SetDestination(targetPosition);
        }
	}

    /// <summary>
    /// Picks the sleep target nearest by FunkyEx.XZDist, keeping the earlier one on a tie, and
    /// starts the agent toward it; Update finishes the walk and calls goToSleep on arrival.
    /// </summary>
    public void findPlaceToSleep() {
        Transform closest = sleepTargets[0];
        float closestDist = FunkyEx.XZDist(closest.position, transform.position);
        for (int i = 1; i < sleepTargets.Length; i++) {
            float newDist = FunkyEx.XZDist(sleepTargets[i].position, transform.position);
            if (newDist < closestDist) {
                closestDist = newDist;
                closest = sleepTargets[i];
            }
        }
        sleepTarget = closest;
        agent.SetDestination(closest.position);
    }

    PlaySoundResult snoreSound;
    /// <summary>
    /// Switches to the resting state: particles, a looping snore bound to the transform, a sleep
    /// timer from the current phase, the sleep clip and closed eyes.
    /// </summary>
    public void goToSleep() {
        snoozeParticles.emit = true;
        snoreSound = JalvazoAudio.PlayFollow("CEO_Snores_Loop", transform);
        isMovingToSleep = false;
        isResting = true;
        timeToWakeUp = bossPhases[currentPhase].timeToSleepFor;
        characterAnim.Play("FatCEOSleep");
        // Renderer.materials hands back a copy, so a new array is built with slot 1 replaced by
        // eyesClosed and the other slots carried over, then assigned whole.
        Material[] mats = new Material[smr.materials.Length];
        for (int i = 0; i < mats.Length; i++) {
            if (i == 1) {
                mats[1] = eyesClosed;
            } else {
                mats[i] = smr.materials[i];
            }
        }
        smr.materials = mats;
        LevelTutorials.triggerTutorial(LevelTutorials.TutorialTriggers.bossGoesToSleep, transform);
    }

    /// <summary>
    /// Undoes goToSleep. The snore handle is nulled after stopping so a later call does not stop it
    /// twice, and the eyes go back to eyesOpen through the same array rebuild. Nothing here
    /// retargets; the next normal Update does that.
    /// </summary>
    public void wakeUp() {
        if (snoreSound != null && snoreSound.ActingVariation != null) {
            snoreSound.ActingVariation.Stop(false);
            snoreSound = null;
        }
        isResting = false;
        snoozeParticles.emit = false;
        JalvazoAudio.PlayAndForget("CEO_WakeUp", transform.position);
        characterAnim.Play("FatCEOWakeUp");
        Material[] mats = new Material[smr.materials.Length];
        for (int i = 0; i < mats.Length; i++) {
            if (i == 1) {
                mats[1] = eyesOpen;
            } else {
                mats[i] = smr.materials[i];
            }
        }
        smr.materials = mats;
    }

    /// <summary>
    /// Sends the boss to the closest centre of the current phase and clears its target. With no
    /// centres, or all farther than 999999, the destination is the boss's own spot, so it stands
    /// still.
    /// </summary>
    public void goToNearestBaseOfOperations() {
        Vector3 nearestCenter = transform.position;
        float nearestDist = 999999;
        for (int i = 0; i < bossPhases[currentPhase].baseOfOperationsCenters.Length; i++) {
            float thisDist = FunkyEx.XZDist(transform.position, bossPhases[currentPhase].baseOfOperationsCenters[i].position);
            if (thisDist < nearestDist) {
                nearestDist = thisDist;
                nearestCenter = bossPhases[currentPhase].baseOfOperationsCenters[i].position;
            }
        }
        creepTarget = null;
        agent.SetDestination(nearestCenter);
    }

    /// <summary>
    /// Reach test that filters candidates: true if t is within personalRadius of the boss or within
    /// baseOfOperationsRadius of any current centre, both inclusive. Example: with a base radius of
    /// 5, a creep 4.9 from a centre but 30 from the boss still counts.
    /// </summary>
    public bool isCloseEnoughToTarget(Transform t) {
        float distFromBoss = FunkyEx.XZDist(t.position, transform.position);
        if (distFromBoss <= bossPhases[currentPhase].personalRadius) {
            return true;
        }
        for (int i = 0; i < bossPhases[currentPhase].baseOfOperationsCenters.Length; i++) {
            float distToCenter = FunkyEx.XZDist(bossPhases[currentPhase].baseOfOperationsCenters[i].position, t.position);
            if (distToCenter <= bossPhases[currentPhase].baseOfOperationsRadius) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Collects meshes of dead creeps within reach. A creep with a duplicate gives up to two
    /// meshes, each skipped once dragged; a creep without one gives its main mesh with no drag
    /// check.
    /// </summary>
    public List<CreepMesh> allDeadAnimalMeshes() {
        List<CreepMesh> creepMeshes = new List<CreepMesh>();
        for (int i = 0; i < GameManager.instance.creepsInPlay.Count; i++) {
            Creep c = GameManager.instance.creepsInPlay[i];
            if (c.isDead()) {
                if (GameManager.instance.creepsInPlay[i].hasDuplicate) {
                    if (!GameManager.instance.creepsInPlay[i].dupeDragged && isCloseEnoughToTarget(GameManager.instance.creepsInPlay[i].dupedMesh.transform)) {
                        creepMeshes.Add(GameManager.instance.creepsInPlay[i].dupedMesh);
                    }
                    if (!GameManager.instance.creepsInPlay[i].corpseDragged && isCloseEnoughToTarget(GameManager.instance.creepsInPlay[i].mainMesh.transform)) {
                        creepMeshes.Add(GameManager.instance.creepsInPlay[i].mainMesh);
                    }
                } else if (isCloseEnoughToTarget(GameManager.instance.creepsInPlay[i].mainMesh.transform)) {
                    creepMeshes.Add(GameManager.instance.creepsInPlay[i].mainMesh);
                }
            }
        }
        return creepMeshes;
    }
    /// <summary>
    /// Same collection as allDeadAnimalMeshes, filtered by isTargetable instead of isDead.
    /// </summary>
    public List<CreepMesh> allAnimalMeshes() {
        List<CreepMesh> creepMeshes = new List<CreepMesh>();
        for (int i = 0; i < GameManager.instance.creepsInPlay.Count; i++) {
            if (GameManager.instance.creepsInPlay[i].isTargetable()) {
                if (GameManager.instance.creepsInPlay[i].hasDuplicate) {
                    if (!GameManager.instance.creepsInPlay[i].dupeDragged && isCloseEnoughToTarget(GameManager.instance.creepsInPlay[i].dupedMesh.transform)) {
                        creepMeshes.Add(GameManager.instance.creepsInPlay[i].dupedMesh);
                    }
                    if (!GameManager.instance.creepsInPlay[i].corpseDragged && isCloseEnoughToTarget(GameManager.instance.creepsInPlay[i].mainMesh.transform)) {
                        creepMeshes.Add(GameManager.instance.creepsInPlay[i].mainMesh);
                    }
                } else if (isCloseEnoughToTarget(GameManager.instance.creepsInPlay[i].mainMesh.transform)) {
                    creepMeshes.Add(GameManager.instance.creepsInPlay[i].mainMesh);
                }
            }
        }
        return creepMeshes;
    }

    /// <summary>
    /// Entry point for eating: eatTheDead accepts only dead creeps, the path and roaming modes eat
    /// whatever is passed, and waitingToStart has no case, so nothing is eaten there.
    /// </summary>
    public void tryToEat(Creep creep, bool isDupe = false) {
        switch (currentMode) {
            case BossMode.eatTheDead: {
                    if (creep.isDead()) {
                        eatAnimal(creep, isDupe);
                    }
                    break;
                }
            case BossMode.followPath:
            case BossMode.movingToPath:
            case BossMode.roaming: {

                    eatAnimal(creep, isDupe);
                    break;
                }
        }
    }

    /// <summary>
    /// Water shortens sleep only; e.g. with 5 s of sleep and a reduction of 1, five quick hits wake
    /// the boss at once. Outside sleep, including while walking to a sleep spot, hits are ignored.
    /// </summary>
    public void hitByWater() {
        if (!isResting) return;
        timeToWakeUp -= bossPhases[currentPhase].sleepTimeWaterReduction;
        if (timeToWakeUp <= 0) {
            wakeUp();
        }
    }

    /// <summary>
    /// Same ratio as the health-bar check in Update; it passes 1 once meat exceeds the last level.
    /// </summary>
    public float getFatPercentage() {
        return (float)meatEaten / (float)meatLevels[meatLevels.Length - 1].meatAmount;
    }

    /// <summary>
    /// Spawns the overlay at healthBarPos on first use and reuses it afterwards; each call
    /// refreshes the value and sets showingHealthBar so addMeat keeps it current.
    /// </summary>
    public void showHealthBar() {
        if (healthOverlay == null)
        {
            healthOverlay = OverlayManager.m.SpawnEnemyHealthOverlay(healthBarPos);
        }
        float fatnessRatio = (float)meatEaten / (float)meatLevels[meatLevels.Length - 1].meatAmount;
        healthOverlay.SetHealthPercentage(fatnessRatio);
        healthOverlay.showHealthBar();
        showingHealthBar = true;
    }

    /// <summary>
    /// Hides the overlay if one exists and stops addMeat from updating it.
    /// </summary>
    public virtual void hideHealthBar() {
        if (healthOverlay != null)
            healthOverlay.hideHealthBar();
        showingHealthBar = false;
    }

    /// <summary>
    /// Hands the overlay back to its pool and hides it, and stops every sound attached to this
    /// transform, including a snore loop still playing.
    /// </summary>
    void OnDestroy() {
        if (healthOverlay != null) {
            healthOverlay.GetComponent<PooledObject>().ReturnToPool();
            healthOverlay.gameObject.SetActive(false);
        }
		MasterAudio.StopAllSoundsOfTransform(transform);
    }

    /// <summary>
    /// Reaching endByWave ends a phase whatever its condition. Otherwise the chosen counter is
    /// compared inclusively with endConditionX; e.g. eatenXMeatOverall with 500 ends the phase once
    /// lifetime meat reaches 500, even if most of it was eaten in earlier phases. onlyWaveNumber
    /// falls through to false.
    /// </summary>
    public bool isPhaseComplete() {
        PhaseEndCondition end = bossPhases[currentPhase].endCondition;

        if (GameManager.instance.levelManager.currentWave >= bossPhases[currentPhase].endByWave) {
            return true;
        }

        switch (end) {
            case PhaseEndCondition.eatenXAnimalsThisPhase:
                return numAnimalsEatenThisPhase >= bossPhases[currentPhase].endConditionX;


            case PhaseEndCondition.eatenXMeatOverall:
                return meatEaten >= bossPhases[currentPhase].endConditionX;


            case PhaseEndCondition.eatenXMeatThisPhase:
                return meatEatenThisPhase >= bossPhases[currentPhase].endConditionX;

        }
        return false;
    }

    /// <summary>
    /// Advances currentPhase. Entering phase 1 plays the intro tutorial and voice; phase 0 is never
    /// entered through this method, so its mode and preference come from the serialized currentMode
    /// and currentPreference, not from bossPhases[0].
    /// </summary>
    public void startNextPhase() {
        currentPhase++;
        if (currentPhase == 1) {
            LevelTutorials.triggerTutorial(LevelTutorials.TutorialTriggers.bossIntro, transform);
			JalvazoAudio.PlayFollow("CEO_Intro", transform);
        }
        creepTarget = null;
        // Past the last phase the boss freezes, shakes for 3.3 s and explodes when Update's 3.5 s
        // countdown ends; waitingToExplode also keeps Update from reading bossPhases again.
        if (currentPhase >= bossPhases.Length) {
            agent.enabled = false;
            waitingToExplode = true;
            characterAnim.Stop();
            LevelTutorials.triggerTutorial(LevelTutorials.TutorialTriggers.bossExplosionTriggered, transform);
            iTween.ShakePosition(gameObject, new Vector3(0.3f, 0, 0.3f), 3.3f);
            iTween.ShakeRotation(gameObject, new Vector3(2, 2, 2), 3.3f);
            timeToExplode = 3.5f;
            JalvazoAudio.PlayAndForget("CEO_Dies", transform.position);
        } else {
            // The per-phase counters restart, so the sleep modulo and the this-phase conditions
            // count from zero.
            numAnimalsEatenThisPhase = 0;
            meatEatenThisPhase = 0;
            currentMode = bossPhases[currentPhase].bossMode;
            currentPreference = bossPhases[currentPhase].targetPreference;
        }
    }


}
