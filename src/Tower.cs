/*
 * Runs one defensive tower: each call to Tick picks a creep by the current level's targeting mode,
 * aims, and fires through AttackCreep, which adds an ActiveProjectile record that later Ticks move
 * and resolve into damage. Unity does not call Tick on its own, so it runs only when another
 * object calls it. Protesters attached to the tower raise percShutdown, and reaching 1 stops new
 * targeting until the value decays back to 0. Hired hands, sale value, click selection and range
 * rings share the per-level settings chosen through currentLevel.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// Subclasses are told apart with "is" checks in Tick (WaterTower) and OnMouseClick, and
/// OnMouseClick overrides the MouseoverPiece click handler.
/// </summary>
public class Tower : MouseoverPiece 
{
	//Inspector	vars
	public float moveSpeed = 5;

	/// <summary>
	/// Supplies the towerState that gates selection, the shutdown particle effect, and the world
	/// position where hired-hand money transactions are shown.
	/// </summary>
	public TowerPlacementArea myBase;
	public Transform projectileOrigin;
	public string projectileType;
	public string projectileImpactEffect;

	public Transform genetoGun;
	/// <summary>
	/// A non-empty list switches the tower from pooled flying projectiles to the beam mode handled
	/// in AttackCreep and Tick.
	/// </summary>
	public List<Transform> genetoBeams;
	/// <summary>
	/// The number of beam segments allowed to show. Each shot resets it to 0, and each beam frame
	/// raises it.
	/// </summary>
	int beamsToActivate;
	public ParticleSystem genetoIdle;
	public ParticleSystem genetoChargeUp;

	public Transform chevronOrigin;
	[NonSerialized]
	public PooledObject chevronLv2;
	[NonSerialized]
	public PooledObject chevronLv3;

	/// <summary>
	/// One settings object per level; CurrSettings and UpgradeSettings choose among these three by
	/// currentLevel.
	/// </summary>
	public TowerSettings settings;
	public TowerSettings settingsLv2;
	public TowerSettings settingsLv3;
	public int currentLevel = 1;

	public List<GameObject> towerModels;
	public List<GameObject> gunModels;

	public CircleLineRenderer myCircleLineRenderer;
    public CircleLineRenderer potentialRing;

	public Transform cannonParent;
	public MegaBulge cannon;
	public MegaBulge cannonPrefab;

	/// <summary>
	/// Per-level firing sounds; AttackCreep skips an empty or null name.
	/// </summary>
	public string shootSound1;
	public string shootSound2;
	public string shootSound3;
	
	//prevate vars
	public bool shootingTarget = false;
	/// <summary>
	/// Starts far in the past, so the first interval check passes at once: at Time.time 0 with a
	/// shotInterval of 2, 0 - (-666) = 666 &gt;= 2.
	/// </summary>
	protected float lastShotTime = -666;

	[NonSerialized]
	public List<Protester> protesters = new List<Protester>();
    [NonSerialized]
    public List<ProtesterDrone> protesterDrones = new List<ProtesterDrone>();
	[NonSerialized]
    public PaulBlart myPaulBlart;
	[NonSerialized]
	public CattleProdder prodder;
	[NonSerialized]
	public float monetaryValue = 0;

	/// <summary>
	/// percShutdown stays within 0 to 1. isShutdown turns true when it reaches 1 and false when it
	/// decays back to 0.
	/// </summary>
	public bool isShutdown = false;
    public float percShutdown = 0;
    public ShutdownClockOverlay shutdownClock;

	//trackers
	public class ActiveProjectile
	{
		public PooledObject projectile;
		public Creep target;
		public FlakTarget flakTarget;
		public float damage;
		public DamageTypes damageType;
		public float attackTime;
		public FatCatCEO bossTarget = null;
	}
	protected Creep lastTarget;
	public FatCatCEO ceoTarget = null;
	public List<ActiveProjectile> activeProjectiles = new List<ActiveProjectile>();

	/// <summary>
	/// Any level other than 1 or 2 maps to settingsLv3: level 2 gives settingsLv2, and level 0 or 4
	/// gives settingsLv3.
	/// </summary>
	public TowerSettings CurrSettings
	{
		get { 
			if (currentLevel == 1)
				return settings;
			else if(currentLevel == 2)
				return settingsLv2;
			else
				return settingsLv3;
		}
	}
	/// <summary>
	/// At level 3 this returns settingsLv3 itself, and it returns null only for levels outside 1 to
	/// 3.
	/// </summary>
	public TowerSettings UpgradeSettings
	{
		get { 
			if (currentLevel == 1)
				return settingsLv2;
			else if(currentLevel == 2 || currentLevel == 3)
				return settingsLv3;
			else
				return null;
		}
	}

	/// <summary>
	/// Sums the build cost of every level reached, so a level 3 tower returns settings.buildCost +
	/// settingsLv2.buildCost + settingsLv3.buildCost.
	/// </summary>
	public int investedMoney()
	{
		int investment = 0;
		if (currentLevel >= 1)
			investment += settings.buildCost;
		if (currentLevel >= 2)
			investment += settingsLv2.buildCost;
		if (currentLevel >= 3)
			investment += settingsLv3.buildCost;
		return investment;
	}

	/// <summary>
	/// Before the first wave starts (waiting, wave 0) the player gets back everything spent. After
	/// that only the current level's saleCost plus each hired hand's SellValue is returned.
	/// </summary>
	public int CashMoneyValU
	{
		get {
			if (GameManager.instance.gameState == GameState.WaitingForWaveStart && GameManager.instance.levelManager.currentWave == 0)
			{	
				int investment = investedMoney();
				if (myPaulBlart)
				{
					// Adds the cost of each level bought, indices 0 to level-1. At level 2 that is
					// SecurityCost(0) + SecurityCost(1), the same amounts BuyPaulBlart and
					// UpgradePaulBlart charged.
					for (int i = 0; i < myPaulBlart.level; i++)
					{
						investment += PersistentData.data.SecurityCost(i);
					}

				}
				if (prodder)
				{
					for (int i = 0; i < prodder.level; i++)
					{
						investment += PersistentData.data.ProdderCost(i);
					}
				}
				return investment;
			}
			else 
			{
				int value = CurrSettings.saleCost;
				if (myPaulBlart)
					value += myPaulBlart.SellValue;
				if (prodder)
					value += prodder.SellValue;
				
				return value;
			}
		
		}
	}

	/// <summary>
	/// Creates the shutdown clock once and hides it; Tick shows it only while percShutdown is above
	/// 0.
	/// </summary>
	void Start()
	{
		if (shutdownClock == null)
		{
			shutdownClock = OverlayManager.m.SpawnShutdownClockOverlay (transform);
			shutdownClock.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Gives the clock overlay back to its pool so it outlives neither this tower nor gets lost.
	/// </summary>
	void OnDestroy()
	{
		if (shutdownClock != null)
		{
			shutdownClock.GetComponent<PooledObject>().ReturnToPool();
		}
		// A tower still building has no base yet.
		if (myBase != null)
			myBase.towerShutdownEffect.Stop();
	}

	public virtual void Tick()
	{
		// LookAt points the chevrons at the camera. Then only the yaw is kept, turned a further 90
		// degrees, so they spin to face the camera but stay upright.
		if (chevronOrigin)
		{
			chevronOrigin.LookAt(GameManager.instance.gameCamera.transform.position);
			chevronOrigin.transform.localEulerAngles = new Vector3(0, chevronOrigin.transform.localEulerAngles.y + 90, 0);
		}

		// While shut down, no new aiming or target search happens, but shutdown timers and shots
		// already in flight still tick below.
		if (!isShutdown)
		{
			//shootingTarget logic
			if (shootingTarget && lastTarget == null && ceoTarget != null)
			{
				//do nothing keep shooting at ceoTarget
			}
			else if (shootingTarget && lastTarget != null && !lastTarget.isTargetable())
			{
				//target is no longer valid, aim do doesn't matter
				shootingTarget = false;
				lastTarget = null;
			}
			else if (shootingTarget && lastTarget == null)
			{
				//other reasons for target no longer being valid? visual aim does matter?
				shootingTarget = false;
			}

	        // With a cannon the tower fires without turning. Otherwise RotateTurretCannon fires
	        // once aimed, and in this class it returns at once when there is no creep target.
	        if (shootingTarget)
			{
				//are we done shooting
				if (cannon)
				{
					if (lastTarget)
					{
						AttackCreep ();
						shootingTarget = false;
					}
					else
						shootingTarget = false;
				}
				else if(ceoTarget)
				{
					RotateTurretCannon();
				}
				else if(!lastTarget)
					shootingTarget = false;
				else
					RotateTurretCannon();
			}
			else if (Time.time - lastShotTime >= CurrSettings.shotInterval)
			{			
				List<Creep> creeps = GameManager.instance.GetCreepsInRange (transform.position, CurrSettings.range);

				//by mode, get a candidate
				if (CurrSettings.targetingMode == TowerSettings.TargetingMode.LockUntilOutOfRange)
				{
					// LockUntilOutOfRange keeps its current target while that target is still in range,
					// and only otherwise takes the first creep in the list.
					if (creeps.Contains(lastTarget)) {
					} else if(creeps.Count > 0) {
						lastTarget = creeps [0];
						ceoTarget = null;
					}
					else
						lastTarget = null;
				}
				else if (CurrSettings.targetingMode == TowerSettings.TargetingMode.FireAtNearest)
				{
					//Ignore dudes who are too far gone for this to work on
					lastTarget = null;
					for (int i = 0; i < creeps.Count; i++) {
						if (creeps [i].GetDamagePercentage (CurrSettings.damageType) <= CurrSettings.ignoreIfAbovePercent) {
							if (genetoBeams.Count == 0 || creeps[i].extraLimbs < creeps[i].settings.maximumExtraLimbs) {
								lastTarget = creeps [i];
								break;
							}
						}
					}
				}
				else if (CurrSettings.targetingMode == TowerSettings.TargetingMode.FireAtNeediest)
				{
					lastTarget = null;
					for(int i = 0; i < creeps.Count; i++)
					{
						if(genetoBeams.Count == 0 || creeps[i].extraLimbs < creeps[i].settings.maximumExtraLimbs)
						{
							float newPerc = creeps [i].GetDamagePercentage (CurrSettings.damageType);
							if (lastTarget == null)
								lastTarget = creeps [i];
							else {
								float currPerc = lastTarget.GetDamagePercentage (CurrSettings.damageType);
								if (currPerc > newPerc)
									lastTarget = creeps [i];
							}
						}
					}
				}

				//decide if this one is ok
				if(lastTarget) {
					shootingTarget = true;
					ceoTarget = null;
				}
				else
				{
					//try for a FatCatCEO
					if(this is WaterTower
						&& GameManager.instance.levelManager.bossMan != null && GameManager.instance.levelManager.bossMan.isResting)
					{
						if(FunkyEx.XZDist(transform.position, GameManager.instance.levelManager.bossMan.transform.position) <= CurrSettings.range)
						{
							shootingTarget = true;
							ceoTarget = GameManager.instance.levelManager.bossMan;
						}
						else
							ceoTarget = null;
					}
					else
						ceoTarget = null;

				}
			}
		}

		//tick shutdown timers
		var numProtestors = 0;
        // Counts the ground protesters and drones that are actively protesting; the total is
        // numProtestors.
        for (int i = 0; i < protesters.Count; i++)
        {
            if (protesters[i].state == Protester.ProtesterState.Protesting)
            {
                numProtestors++;
            }
        }
        for (int i = 0; i < protesterDrones.Count; i++)
        {
            if (protesterDrones[i].state == ProtesterDrone.DroneState.Protesting)
            {
                numProtestors++;
            }
        }
		if (numProtestors == 0)
		{
	        // With no protesters, the shutdown decays at towerReopenRate per second. At a rate of
	        // 0.5, a full shutdown clears in 2 seconds, and the tower reopens when the value
	        // reaches 0.
	        if (percShutdown > 0)
	        {
	            percShutdown -= Time.deltaTime * PersistentData.data.towerReopenRate;
	            if (percShutdown <= 0)
	            {
	                shutdownClock.gameObject.SetActive(false);
	                percShutdown = 0;
	                if (isShutdown)
	                {
		                reopen();
	                }
	            }
	            else if (shutdownClock != null)
	            {
	                shutdownClock.setFill(percShutdown);
	                shutdownClock.gameObject.SetActive(true);
	            }
	        }
		}
		else if (numProtestors > 0  && percShutdown < 1)
		{
            if (shutdownClock != null)
            {
                shutdownClock.gameObject.SetActive(true);
            }
            // The rise scales with the protester count. With towerShutdownRate 0.1 and 3
            // protesters it rises 0.3 per second, reaching 1 from 0 in about 3.3 seconds.
            percShutdown += Time.deltaTime * PersistentData.data.towerShutdownRate * numProtestors;
		    if (percShutdown >= 1)
		    {
		        percShutdown = 1;
		        if (!isShutdown)
		        {
		            becomeShutdown();
		        }
		    }
            if (shutdownClock != null)
            {
                shutdownClock.setFill(percShutdown);
                shutdownClock.gameObject.SetActive(true);
            }
		}

		//now tick fireterd projectiles
		for (int i = 0; i < activeProjectiles.Count; i++)
		{
			// A record whose creep and boss are both gone falls to the final else and is discarded
			// without effect.
			if (activeProjectiles[i].target != null || activeProjectiles[i].bossTarget != null)
			{
				if(genetoBeams.Count == 0) {
					if(activeProjectiles[i].bossTarget != null) {
						//ok get to em
						TickProjectile(activeProjectiles[i].projectile.transform, activeProjectiles[i].bossTarget.projectileTarget, activeProjectiles[i].attackTime);
						// A shot counts as landed once it is within 0.3 units of the target point.
						if(Vector3.Distance (activeProjectiles[i].projectile.transform.position, activeProjectiles[i].bossTarget.projectileTarget.position) < .3f)
						{	
							//wheee ouch!
							
							if (CurrSettings.projectileImpactEffect != string.Empty)
							{
								// On the boss, an "_alt" variant of the impact effect is used
								// whenever one is registered.
								if (GameManager.instance.particlePlayer.hasParticle (CurrSettings.projectileImpactEffect + "_alt"))
								{
									GameManager.instance.particlePlayer.playParticleEffect(CurrSettings.projectileImpactEffect + "_alt", activeProjectiles[i].bossTarget.projectileTarget, 0);
								}
								else
									GameManager.instance.particlePlayer.playParticleEffect(CurrSettings.projectileImpactEffect, activeProjectiles[i].bossTarget.projectileTarget, 0);
							}
							if (CurrSettings.projectileImpactSound != string.Empty)
								JalvazoAudio.PlayAndForget(CurrSettings.projectileImpactSound, activeProjectiles[i].bossTarget.projectileTarget);
							
							// A boss hit calls hitByWater and applies no numeric damage.
							activeProjectiles[i].bossTarget.hitByWater();
							
							activeProjectiles[i].projectile.ReturnToPool();
							activeProjectiles.Remove(activeProjectiles[i]);
							i--;	
						}
					}
					else {
						//Tick the projectile
						TickProjectile(activeProjectiles[i].projectile.transform, activeProjectiles[i].target.projectileTarget, activeProjectiles[i].attackTime);
						if(Vector3.Distance (activeProjectiles[i].projectile.transform.position, activeProjectiles[i].target.projectileTarget.position) < .3f)
						{	
							//wheee ouch!
							
							if (CurrSettings.projectileImpactEffect != string.Empty)
							{
								// The first impact effect is stored on the creep. While the creep
								// holds one, later hits play the "_alt" variant if it is
								// registered and otherwise play another copy of the normal effect.
								if (activeProjectiles[i].target.currParticleEffect == null)
								{
									activeProjectiles[i].target.currParticleEffect = GameManager.instance.particlePlayer.playParticleEffect(CurrSettings.projectileImpactEffect, activeProjectiles[i].target.projectileTarget, 0);
								}
								else if (GameManager.instance.particlePlayer.hasParticle (CurrSettings.projectileImpactEffect + "_alt"))
								{
									GameManager.instance.particlePlayer.playParticleEffect(CurrSettings.projectileImpactEffect + "_alt", activeProjectiles[i].target.projectileTarget, 0);
								}
								else
									GameManager.instance.particlePlayer.playParticleEffect(CurrSettings.projectileImpactEffect, activeProjectiles[i].target.projectileTarget, 0);
							}
							if (CurrSettings.projectileImpactSound != string.Empty)
								JalvazoAudio.PlayAndForget(CurrSettings.projectileImpactSound, activeProjectiles[i].target.projectileTarget);
							
							Zap(activeProjectiles[i].target);
							activeProjectiles[i].target.ApplyDamage(activeProjectiles[i].damage, activeProjectiles[i].damageType);
							
							activeProjectiles[i].projectile.ReturnToPool();
							activeProjectiles.Remove(activeProjectiles[i]);
							i--;
						}
					}
				} else {
					// Beam mode keeps the record alive for 0.75 seconds while the beam grows
					// toward the target.
					genetoGun.transform.LookAt(activeProjectiles[i].target.projectileTarget);
					float dist =Vector3.Distance(genetoBeams[0].parent.position, activeProjectiles[i].target.projectileTarget.position);

					// Grows by about 90 segments per second and at least 1 per frame. At 60 fps,
					// 0.0167 × 90 ≈ 1.5 rounds to 2.
					beamsToActivate += Mathf.Max(1, Mathf.RoundToInt(Time.deltaTime * 90));

					genetoBeams[0].parent.gameObject.SetActive(true);

					for (int j = 0; j < genetoBeams.Count; j++)
						genetoBeams[j].gameObject.SetActive(false);

					// Each segment uses 0.09 units of the distance, and segments stop once less
					// than 0.05 would remain. At a distance of 0.3: 0.21 turns one on, 0.12 turns
					// a second on, 0.03 stops.
					for (int j = 0; j < Mathf.Min(beamsToActivate, genetoBeams.Count); j++)
					{
						dist -= .09f;
						if(dist < .05f)
							break;
						genetoBeams[j].gameObject.SetActive(true);
					}
					// The first segment is forced on even when the target is too close for the
					// loop to enable it.
					genetoBeams[0].gameObject.SetActive(true);
					genetoBeams[0].parent.LookAt(activeProjectiles[i].target.projectileTarget);

					for(int j = 0; j < genetoBeams.Count; j++)
						genetoBeams[j].Rotate(0, 0, 360*Time.deltaTime, Space.Self);

					// After 0.75 seconds the beam resolves. The damage is a fixed 420 Geneto
					// rather than the record's damage, and it lands only if genetoHitChance beats
					// a uniform roll in [0,1], so 0.25 hits about a quarter of the time.
					if(Time.time - activeProjectiles[i].attackTime > .75f)
					{
						if (CurrSettings.projectileImpactEffect != string.Empty)
						{
							if (activeProjectiles[i].target.currParticleEffect == null)
							{
								activeProjectiles[i].target.currParticleEffect = GameManager.instance.particlePlayer.playParticleEffect(CurrSettings.projectileImpactEffect, activeProjectiles[i].target.projectileTarget, 0);
							}
							else if (GameManager.instance.particlePlayer.hasParticle (CurrSettings.projectileImpactEffect + "_alt"))
							{
								GameManager.instance.particlePlayer.playParticleEffect(CurrSettings.projectileImpactEffect + "_alt", activeProjectiles[i].target.projectileTarget, 0);
							}
							else
								GameManager.instance.particlePlayer.playParticleEffect(CurrSettings.projectileImpactEffect, activeProjectiles[i].target.projectileTarget, 0);
						}
						if (CurrSettings.projectileImpactSound != string.Empty)
							JalvazoAudio.PlayAndForget(CurrSettings.projectileImpactSound, activeProjectiles[i].target.projectileTarget);
						
						GameManager.instance.particlePlayer.playParticleEffect ("genetoBurst", genetoBeams[0].parent.position,0);
						if (CurrSettings.genetoHitChance > UnityEngine.Random.Range(0f,1f))
						{
							activeProjectiles[i].target.ApplyDamage(420, DamageTypes.Geneto);
						}
						JalvazoAudio.PlayAndForget("GenetoImpact", activeProjectiles[i].target.transform.position);
						
						genetoBeams[0].parent.gameObject.SetActive(false);
						genetoIdle.gameObject.SetActive(true);
						
						activeProjectiles.Remove(activeProjectiles[i]);
						i--;
					}
				}
			}
			else
			{
				// When the target is gone, the pooled projectile goes back to its pool, or in beam
				// mode the beam is hidden.
				if(genetoBeams.Count == 0) {
					activeProjectiles[i].projectile.ReturnToPool();
					activeProjectiles.Remove(activeProjectiles[i]);
					i--;
				} else {
					genetoBeams[0].parent.gameObject.SetActive(false);
				
					activeProjectiles.Remove(activeProjectiles[i]);
					i--;
				}
			}
		}

		// The tower's radial menu is ticked only from here.
		if (radialMenu != null)
		{
			radialMenu.Tick ();
		}

		if (cannon)
		{
            // Raises the cannon offset by 180 per second until it reaches 90, which takes 0.5
            // seconds from 0. The last step can pass 90 because the value is not clamped.
            if (cannon.Offset.z <90)
            {
                cannon.Offset = new Vector3(0, 0, cannon.Offset.z + Time.deltaTime * 180);
            }
		}
	}

	/// <summary>
	/// Each frame this turns the aim transform a fraction deltaTime × 4 of the way toward the
	/// target. Once the angle left is under 10 degrees it fires, and clearing shootingTarget makes
	/// the next shot wait for shotInterval.
	/// </summary>
	public virtual void RotateTurretCannon()
	{
		//is this target valid anyomre?
		if (lastTarget == null)
		{
			return;
		}
		
		Transform aimWorker;
		
		if (genetoBeams.Count == 0)
			aimWorker = cannon.transform;
		else
			aimWorker = genetoGun;
		
		aimWorker.rotation = Quaternion.Lerp (aimWorker.rotation, Quaternion.LookRotation (lastTarget.projectileTarget.position - aimWorker.position), Time.deltaTime * 4);
		
		if (Quaternion.Angle (aimWorker.rotation, Quaternion.LookRotation (lastTarget.projectileTarget.position - aimWorker.position)) < 10)
		{
			AttackCreep ();
			shootingTarget = false;
		}
	}
	/// <summary>
	/// Most shots fly straight at shotSpeed. Antibiotic shots follow a 1-second arc whose height is
	/// sin(lerp(180, 0, t)) × 2, peaking at 2 units at t = 0.5. After that second they home
	/// straight in.
	/// </summary>
	private void TickProjectile(Transform theProjectile, Transform theTarget, float attackTime)
	{
		if(CurrSettings.damageType != DamageTypes.Antibiotics)
		{
			theProjectile.position = Vector3.MoveTowards(theProjectile.position, theTarget.position, Time.deltaTime * CurrSettings.shotSpeed);
			theProjectile.LookAt(theTarget.position);
		}
		else
		{
		    var myTime = (Time.time - attackTime) * 1f;
			if(myTime < 1)
			{
				float height = Mathf.Sin (Mathf.Lerp (180, 0, myTime) * Mathf.Deg2Rad) * 2;
				// The arc uses the origin and the target's current position each frame, so it
				// bends toward a moving target.
				Vector3 smoothPos = Vector3.Lerp(projectileOrigin.position, theTarget.position, myTime);
				smoothPos.y = Mathf.Lerp(projectileOrigin.position.y, theTarget.position.y, myTime) + height;
				theProjectile.transform.position = smoothPos;
				theProjectile.Rotate(Vector3.right * Time.deltaTime * 250);
			}
			else
			{
				theProjectile.position = Vector3.MoveTowards(theProjectile.position, theTarget.position, Time.deltaTime * CurrSettings.shotSpeed);
				theProjectile.LookAt(theTarget.position);
			}
		}
	}

	public void InitializeRadialMenu()
	{
		radialMenu = OverlayManager.m.SpawnTowerRadialMenu(transform);
		radialMenu.Initialize(this);
	}

	/// <summary>
	/// Does nothing without a creep or boss target. Otherwise it plays the level's sound, stamps
	/// lastShotTime, and queues a record that Tick resolves.
	/// </summary>
	public void AttackCreep()
	{
		if ( lastTarget == null && ceoTarget == null )
		{
			return;
		}

		if (currentLevel == 1)
		{
			if (!String.IsNullOrEmpty(shootSound1))
			{
				JalvazoAudio.PlayAndForget(shootSound1, transform.position);
			}
		}
		else if (currentLevel == 2)
		{
			if (!String.IsNullOrEmpty(shootSound2))
			{
				JalvazoAudio.PlayAndForget(shootSound2, transform.position);
			}
		}
		else if (currentLevel == 3)
		{
			if (!String.IsNullOrEmpty(shootSound3))
			{
				JalvazoAudio.PlayAndForget(shootSound3, transform.position);
			}
		}

		lastShotTime = Time.time;

		ActiveProjectile newProjectile = new ActiveProjectile(){
			damage = CurrSettings.damagePerShot,
			damageType = CurrSettings.damageType,
			target = lastTarget,
            bossTarget = ceoTarget
		};

		if (genetoBeams.Count == 0) {
			newProjectile.projectile = PoolManager.p.SpawnPooledObject(projectileType, projectileOrigin.position, Quaternion.identity);
			// Each pooled projectile is set to 60 times unit scale when spawned.
			newProjectile.projectile.transform.localScale = Vector3.one * 60;
		} else {
			// Beam mode spawns nothing. It hides the old beam and idle effect, plays the
			// charge-up, and restarts segment growth from 0.
			genetoBeams[0].parent.gameObject.SetActive(false);
			genetoIdle.gameObject.SetActive(false);
			genetoChargeUp.Play(true);
			beamsToActivate = 0;
		}

		// attackTime drives both the antibiotic arc and the 0.75-second beam timer in Tick.
		newProjectile.attackTime = Time.time;

		activeProjectiles.Add(newProjectile);
	}

	public void Zap(Creep c)
	{
		if(!PersistentData.data.ElectroWoman)
			return;
	}
	
	/// <summary>
	/// Buy and Upgrade call each other on opposite null checks, so either one acts as "buy or
	/// upgrade" without looping. The cost is passed as a negative amount at the base's position.
	/// </summary>
	public void BuyPaulBlart()
	{
		if (myPaulBlart != null)
		{
			UpgradePaulBlart();
		}
		else
		{
			StatTracker.hireSecurity();
			GameManager.instance.MurderbuxTransaction(myBase.transform.position, -PersistentData.data.SecurityCost(0), true);
			myPaulBlart = GameManager.instance.levelManager.slaughterhouse.SpawnPaulBlart(this);
			GameManager.instance.hiredHandsBought++;

		}
	}

	public void UpgradePaulBlart()
	{
		if (myPaulBlart == null)
		{
			BuyPaulBlart();
		}
		else if (myPaulBlart.level < PersistentData.data.paulBlartUpgradeCost.Length)
		{
			GameManager.instance.MurderbuxTransaction(myBase.transform.position, -PersistentData.data.SecurityCost(myPaulBlart.level), true);
			myPaulBlart.UpgradeLevel();
		}
	}

	public void BuyProdder()
	{
		if (prodder != null)
		{
			UpgradeProdder();
		}
		else
		{
			StatTracker.hireProdder();
			GameManager.instance.MurderbuxTransaction(myBase.transform.position, -PersistentData.data.ProdderCost(0), true);
			prodder = GameManager.instance.levelManager.slaughterhouse.SpawnProdder(this);
			GameManager.instance.hiredHandsBought++;
		}
	}

	public void UpgradeProdder()
	{
		if (prodder == null)
		{
			BuyProdder();
		}
		else if (prodder.level < 3)
		{
			GameManager.instance.MurderbuxTransaction(myBase.transform.position, -PersistentData.data.ProdderCost(prodder.level), true);
			prodder.UpgradeLevel();
		}
	}


	//Editor methods
	void OnDrawGizmosSelected()
	{
		//shot range
		Gizmos.color = Color.red;
		FunkyEx.DrawCircle(transform.position + new Vector3(0, 2, 0), CurrSettings.range);
	}

	//MouseoverPiece methods
	[NonSerialized]
	public TowerRadialMenu radialMenu;
	public bool isShowingInfo = false;
	/// <summary>
	/// Checks run in order, and each rejection plays "HUDNull" and returns. Any subclass not listed
	/// by name is treated as the geneto type for tutorial checks.
	/// </summary>
	public override void OnMouseClick()
	{
		//can't select in UI
		if (GameUIManager.isPaused)
		{
			return;
		}

		TowerSelectionPanel thePanel = GameManager.instance.uiManager.towerSelectionPanel;
		// A click cancels a pending move-placement selection even when the tower is then rejected.
		if (thePanel.selectingPlacementForMove)
		{
			thePanel.selectingPlacementForMove = false;
			GameManager.instance.uiManager.clearHelperLabel();
		}
		//can't select this one
		if (myBase == null//this tower isn't valid
			|| myBase.towerState == TowerState.Building //this tower is building
	        || myBase.towerState == TowerState.Removing) //this tower is removing
		{
			JalvazoAudio.PlayAndForget("HUDNull");
			return;
		}
		//can't select anything if we haven't bought a prodder
        if (prodder == null && !LevelTutorials.canSelectTowerWithoutProdder())
		{
			JalvazoAudio.PlayAndForget("HUDNull");
			return;
		}

        if (myPaulBlart == null && !LevelTutorials.canSelectTowerWithoutSecurity())
		{
			JalvazoAudio.PlayAndForget("HUDNull");
			return;
		}

		if (this is AntibioticsTower) {
			if(!LevelTutorials.canSelectTower(LevelTutorials.TowerType.antibiotics))
			{
				JalvazoAudio.PlayAndForget("HUDNull");
				return;
			}
			JalvazoAudio.PlayAndForget("HUDTowerPadSelection");
			LevelTutorials.completeTutorial(LevelTutorials.TutorialType.tapSpecificTowerType, LevelTutorials.TowerType.antibiotics);
		}
		else if (this is CornTower) {
			if(!LevelTutorials.canSelectTower(LevelTutorials.TowerType.corn))
			{
				JalvazoAudio.PlayAndForget("HUDNull");
				return;
			}
			JalvazoAudio.PlayAndForget("HUDTowerPadSelection");
			LevelTutorials.completeTutorial(LevelTutorials.TutorialType.tapSpecificTowerType, LevelTutorials.TowerType.corn);
		}
		else if (this is FlakTower) {
			if(!LevelTutorials.canSelectTower(LevelTutorials.TowerType.flak))
			{
				JalvazoAudio.PlayAndForget("HUDNull");
				return;
			}
			JalvazoAudio.PlayAndForget("HUDTowerPadSelection");
			LevelTutorials.completeTutorial(LevelTutorials.TutorialType.tapSpecificTowerType, LevelTutorials.TowerType.flak);
		}
		else if (this is HormonesTower) {
			if(!LevelTutorials.canSelectTower(LevelTutorials.TowerType.hormone))
			{
				JalvazoAudio.PlayAndForget("HUDNull");
				return;
			}
			JalvazoAudio.PlayAndForget("HUDTowerPadSelection");
			LevelTutorials.completeTutorial(LevelTutorials.TutorialType.tapSpecificTowerType, LevelTutorials.TowerType.hormone);
		}
		else if (this is WaterTower) {
			if(!LevelTutorials.canSelectTower(LevelTutorials.TowerType.water))
			{
				JalvazoAudio.PlayAndForget("HUDNull");
				return;
			}
			JalvazoAudio.PlayAndForget("HUDTowerPadSelection");
			LevelTutorials.completeTutorial(LevelTutorials.TutorialType.tapSpecificTowerType, LevelTutorials.TowerType.water);
		}
		else {
			if(!LevelTutorials.canSelectTower(LevelTutorials.TowerType.geneto))
			{
				JalvazoAudio.PlayAndForget("HUDNull");
				return;
			}
			JalvazoAudio.PlayAndForget("HUDTowerPadSelection");
			LevelTutorials.completeTutorial(LevelTutorials.TutorialType.tapSpecificTowerType, LevelTutorials.TowerType.geneto);
		}

		//some extra any/random tower selections have occurred
		if (myPaulBlart != null)
		{
            // Both of these tutorial completions pass the antibiotics tower type whatever the
            // tower is.
            LevelTutorials.completeTutorial(LevelTutorials.TutorialType.tapTowerWithSecurity, LevelTutorials.TowerType.antibiotics);
		}
		if (prodder != null)
		{
            LevelTutorials.completeTutorial(LevelTutorials.TutorialType.tapTowerWithProdder, LevelTutorials.TowerType.antibiotics);
		}

		//good, close any other overlays
		if (GameManager.instance.levelManager.slaughterhouse.radialMenu != null)
		{
			GameManager.instance.levelManager.slaughterhouse.radialMenu.StartHide();
		}

		// The static selectedTower is shared by all towers, so selecting this one replaces any
		// earlier selection.
		selectedTower = this;

		TowerUpgradeSelectionPanel.slideOut(this);
		GameCamera.isBeingUsed = true;
	}
	
	/// <summary>
	/// A setting of 1 to 3 activates model index setting-1 and hides the others. Lists with zero or
	/// one entry are left untouched.
	/// </summary>
	public virtual void SetVisualMode(int setting)
	{
		if (gunModels.Count > 1)
		{
			for (int i = 0; i < 3; i++)
			{
				gunModels[i].SetActive(setting-1 == i);
			}
		}
		if (towerModels.Count > 1)
		{
			for (int i = 0; i < 3; i++)
			{
				towerModels[i].SetActive(setting-1 == i);
			}
		}
	}
		
	public static Tower selectedTower;

	/// <summary>
	/// True only at level 2 with the unlock flag for this tower's damage type set. Any other damage
	/// type gives false.
	/// </summary>
	public bool CanBuildLevel3()
	{
		if (currentLevel != 2)
			return false;

		if (CurrSettings.damageType == DamageTypes.Food)
			return PersistentData.data.Feederator;
		if (CurrSettings.damageType == DamageTypes.Drink)
			return PersistentData.data.MassPumper;
		if (CurrSettings.damageType == DamageTypes.GrowthHormones)
			return PersistentData.data.MegaGrowth;
		if (CurrSettings.damageType == DamageTypes.Antibiotics)
			return PersistentData.data.DeSicker2000;
		if (CurrSettings.damageType == DamageTypes.Geneto)
			return PersistentData.data.MutatorBFG;
		if (CurrSettings.damageType == DamageTypes.Flak)
			return PersistentData.data.HomingMissiles;

		return false;
	}

	/// <summary>
	/// The same unlock lookup as CanBuildLevel3, but the current level is not checked.
	/// </summary>
	public bool CouldBuildLevel3()
	{
		if (CurrSettings.damageType == DamageTypes.Food)
			return PersistentData.data.Feederator;
		if (CurrSettings.damageType == DamageTypes.Drink)
			return PersistentData.data.MassPumper;
		if (CurrSettings.damageType == DamageTypes.GrowthHormones)
			return PersistentData.data.MegaGrowth;
		if (CurrSettings.damageType == DamageTypes.Antibiotics)
			return PersistentData.data.DeSicker2000;
		if (CurrSettings.damageType == DamageTypes.Geneto)
			return PersistentData.data.MutatorBFG;
		if (CurrSettings.damageType == DamageTypes.Flak)
			return PersistentData.data.HomingMissiles;
		
		return false;
	}

    public void becomeShutdown()
    {
		JalvazoAudio.PlayAndForget("TowerPowerDown", transform.position);

        isShutdown = true;

		myBase.towerShutdownEffect.Play();

		// Reading Renderer.materials gives this renderer its own material instances, so the dark
		// grey tint does not change the shared materials.
		Renderer[] allRenderers = GetComponentsInChildren<Renderer>();
		for (int i = 0; i < allRenderers.Length; i++)
		{
			Material[] mats = allRenderers[i].materials;
			if (mats != null)
			{
				for (int j = 0; j < mats.Length; j++)
				{
					if (mats[j] != null)
					{
						mats[j].color = new Color(0.2f, 0.2f, 0.2f);
					}
				}
			}
		}
	}

    /// <summary>
    /// Resets every material to plain white rather than to a stored earlier color.
    /// </summary>
    public void reopen()
    {
		myBase.towerShutdownEffect.Stop();

        if (shutdownClock != null)
        {
            shutdownClock.gameObject.SetActive(false);
        }
		isShutdown = false;

		Renderer[] allRenderers = GetComponentsInChildren<Renderer>();
		for (int i = 0; i < allRenderers.Length; i++)
		{
			Material[] mats = allRenderers[i].materials;
			if (mats != null)
			{
				for (int j = 0; j < mats.Length; j++)
				{
					if (mats[j] != null)
					{
						mats[j].color = Color.white;
					}
				}
			}
		}
	}

    public bool ableToReach(CreepPath cp)
    {
        int i;
        float f;
        // The closest path point is moved to the tower's height, so the check is horizontal. A
        // tower at the origin and a path point at (3, 0, 4) are 5 apart and reachable when the
        // range is at least 5.
        Vector3 p = cp.closestPointOnPath(this.transform.position, out i, out f);
        p = new Vector3(p.x, this.transform.position.y, p.z);
        float d = Vector3.Distance(p, this.transform.position);

        return (d <= this.CurrSettings.range);
    }

    public List<CreepPath> pathsCanReach()
    {
        List<CreepPath> list = new List<CreepPath>();

        for (int i = 0; i < GameManager.instance.levelManager.paths.Count; i++)
        {
            if (ableToReach(GameManager.instance.levelManager.paths[i]))
            {
                list.Add(GameManager.instance.levelManager.paths[i]);
            }
        }

        return list;
    }

    /// <summary>
    /// The upgrade ring is shown only below level 3. At level 2 it also needs level 3 to be
    /// unlocked, and at level 1 it shows settingsLv2's range whenever requested.
    /// </summary>
    public void showInfo(bool showUpgradeRing = false)
    {
        isShowingInfo = true;
        myCircleLineRenderer.setRadius(CurrSettings.range);
        myCircleLineRenderer.Show();
		
		if (currentLevel > 1 && !CanBuildLevel3())
			showUpgradeRing = false;

        if (showUpgradeRing && currentLevel < 3)
        {
            if (currentLevel == 1)
            {
                potentialRing.setRadius(settingsLv2.range);
            }
            else
            {
                potentialRing.setRadius(settingsLv3.range);
            }
            potentialRing.Show();
        }
		if (chevronLv2 != null)
		{
			chevronLv2.gameObject.SetActive(true);
		}
		if (chevronLv3 != null)
		{
			chevronLv3.gameObject.SetActive(true);
		}
    }

    public void hideInfo()
    {
        isShowingInfo = false;
        myCircleLineRenderer.Hide();
        potentialRing.Hide();
		if (chevronLv2 != null)
		{
			chevronLv2.gameObject.SetActive(false);
		}
		if (chevronLv3 != null)
		{
			chevronLv3.gameObject.SetActive(false);
		}

	}

    /// <summary>
    /// Clears the shutdown at once rather than letting it decay, then detaches every protester from
    /// this tower.
    /// </summary>
    public void clearShutdown()
    {
		if (myBase != null)
			myBase.towerShutdownEffect.Stop();

        shutdownClock.gameObject.SetActive(false);
        percShutdown = 0;
        if (isShutdown)
        {
            reopen();
        }
        clearProtestors();
	}

	/// <summary>
	/// Only back-references that point at this tower are cleared, and then both lists are emptied.
	/// </summary>
	public void clearProtestors()
	{
		for (int i = 0; i < protesterDrones.Count; i++)
		{
			if (protesterDrones[i].myTower == this)
				protesterDrones[i].myTower = null;
		}
		protesterDrones.Clear();
		for (int i = 0; i < protesters.Count; i++)
		{
			if (protesters[i].myTower == this)
				protesters[i].myTower = null;
		}
		protesters.Clear();
	}
}
