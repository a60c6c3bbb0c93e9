/*
 * Runs a security hired hand tied to a tower. Awake sets level 1 stats, and Init sends it to the
 * tower base's right patrol point. Tick, called from outside, moves its projectiles and drives a
 * state machine. In it the guard patrols between the right, back and left points and chases the
 * nearest protester near the tower. From level 2 it shoots flak targets in range. After TowerSold
 * it runs back to the spawn point, where it removes itself. Update only switches the agent with
 * timescale, and Tick does nothing while the agent is off.
 */
using System.Collections.Generic;
using UnityEngine;

public class PaulBlart : HiredHand
{
	private NavMeshAgent agent;
	
	public Animation characterAnim;
	public float walkSpeed;
	public float runSpeed;
	/// <summary>
	/// Measured from the tower, not the guard, when picking protesters to chase.
	/// </summary>
	public float chaseRange = 6;
	public Protester chasingGuy;

	public string shootSound;
	public float shootingRange = 5;
	public float shotInterval = 0.5f;
	public string projectileType;
	public float shotSpeed = 10;
	public float damagePerShot = 0.1f;
	public string projectileImpactEffect;
	/// <summary>
	/// Far in the past, so the first shot is not held back by shotInterval.
	/// </summary>
	protected float lastShotTime = -600f;
	
	public GameObject baton;
	public GameObject shotgun;
	public GameObject segwayMan;
	public GameObject nonSegwayMan;
	public Transform blastLocation;

	public FlakTarget target;
	
	/// <summary>
	/// Patrol leg: 0 heads to the right point, 1 to the back point, 2 to the left point.
	/// </summary>
	private int currPatrolNode = 0;
	
	/// <summary>
	/// Decides where the leg from the back point goes, and flips each time the guard leaves a side
	/// point.
	/// </summary>
	private bool movingLeft = false;
	
	/// <summary>
	/// Shots in flight, moved by Tick and removed on hit or when their target is gone.
	/// </summary>
	public List<Tower.ActiveProjectile> activeProjectiles = new List<Tower.ActiveProjectile>();

	/// <summary>
	/// Setting level 1 and its stats here means walkSpeed is ready before Init uses it.
	/// </summary>
	void Awake()
	{
		agent = GetComponent<NavMeshAgent>();
		level = 1;
		SetUpStats();
	}
	
	void Update()
	{	
		// With the agent off, Tick returns at once, so the guard is frozen too.
		if( Time.timeScale < 0.3f )
		{
			agent.enabled = false;
		}
		else
		{
			agent.enabled = true;
		}
	}
		
	/// <summary>
	/// state starts as MovingToTower, the enum's first value, so Tick keeps steering to the right
	/// point until arrival.
	/// </summary>
	public void Init( Tower theTower )
	{
		myTower = theTower;
		
		agent.speed = walkSpeed;
		
		agent.SetDestination( myTower.myBase.blartPatrolRight.position );
		agent.Resume();
		characterAnim.CrossFade( "Char_NewWalk_Raised" );
	}
	
	public enum PaulBlartState
	{
		MovingToTower,
		Patroling,
		ChasingProtester,
		ArrestingProtester,
		Shooting,
		ReturnToSlaughterhouse
	}
	
    public PaulBlartState state;

    /// <summary>
    /// Time the guard last stopped at a side point; it waits 2 seconds from it before leaving.
    /// </summary>
    private float timeLastPatrolPointReached = -666;

	public override bool Tick()
	{		
		//bail out if we're not active
		if( agent.enabled == false )
		{
			return false;
		}

		// Each projectile moves toward its target at shotSpeed units per second and deals
		// damagePerShot within 0.3 units. i steps back after each removal so the entry shifted
		// into slot i is not skipped.
		for( int i = 0; i < activeProjectiles.Count; i++ )
		{

			if (activeProjectiles[i].flakTarget != null)
			{
				activeProjectiles[i].projectile.transform.position = Vector3.MoveTowards( activeProjectiles[ i ].projectile.transform.position, activeProjectiles[ i ].flakTarget.transform.position, Time.deltaTime * shotSpeed );
				activeProjectiles[i].projectile.transform.LookAt( activeProjectiles[ i ].flakTarget.transform.position );

				if( Vector3.Distance( activeProjectiles[ i ].projectile.transform.position, activeProjectiles[ i ].flakTarget.transform.position ) < 0.3f )
				{
					
					// The impact effect plays only when Damage returns false and an effect name is
					// set.
					if( !activeProjectiles[ i ].flakTarget.Damage( damagePerShot ) ) //if the enemy doesn't react to damage...
					{
						if( projectileImpactEffect != string.Empty ) //play an effect on the impact point!
						{
							GameManager.instance.particlePlayer.playParticleEffect( projectileImpactEffect, activeProjectiles[ i ].flakTarget.transform, 0 );
						}
					}
					
					activeProjectiles[ i ].projectile.ReturnToPool();
					activeProjectiles.Remove( activeProjectiles[ i ] );
					i--;
					
				}
			}
			else
			{
				activeProjectiles[ i ].projectile.ReturnToPool();
				activeProjectiles.Remove( activeProjectiles[ i ] );
				i--;
			}
		}
		
		if( state == PaulBlartState.MovingToTower )
		{
			// Re-aims at the right point when another destination was set, such as the tower
			// position from TargetGotAway.
			if( agent.destination != myTower.myBase.blartPatrolRight.position )
			{
				agent.SetDestination( myTower.myBase.blartPatrolRight.position );
			}
			
			float distance = FunkyEx.XZDist( transform.position, myTower.myBase.blartPatrolRight.position );
			
			// Arriving starts patrol on the right leg with a fresh 2 second wait.
			if( distance < 1 )
			{
				agent.Stop();
				state = PaulBlartState.Patroling;
				characterAnim.CrossFade( "Char_Protest" );
                timeLastPatrolPointReached = Time.time;
                currPatrolNode = 0;
                movingLeft = false;
			}
		}
        else if (state == PaulBlartState.Patroling)
		{
            //headed toward the back...
            if (currPatrolNode == 1)
            {
                //reached the back, head to the next point.
                if( FunkyEx.XZDist( transform.position, myTower.myBase.blartPatrolBack.position ) < 0.3f )
				{
                    // At the back point the guard goes on to the left point if movingLeft,
                    // otherwise to the right.
                    if (movingLeft)
                    {
					    agent.SetDestination( myTower.myBase.blartPatrolLeft.position );
					    currPatrolNode = 2;
                    }
                    else
                    {
					    agent.SetDestination( myTower.myBase.blartPatrolRight.position );
					    currPatrolNode = 0;
                    }
				}
            }
            //not heading back...
            else
            {
                //but we're still moving!
                if (agent.velocity != Vector3.zero)
                {
                    //headed toward the left
                    if (movingLeft)
                    {
                        //if close to the left node, just stop for a few
                        if (FunkyEx.XZDist(transform.position, myTower.myBase.blartPatrolLeft.position) < 0.3f)
                        {
                            // Stopping at a side point restarts the wait clock.
                            timeLastPatrolPointReached = Time.time;
                            agent.Stop();
                        }
                    }
                    //headed toward the right
                    else
                    {
                        if (FunkyEx.XZDist(transform.position, myTower.myBase.blartPatrolRight.position) < 0.3f)
                        {
                            timeLastPatrolPointReached = Time.time;
                            agent.Stop();
                        }
                    }
                }
                //not moving
                else
                {
                    //need to head back...
                    if (Time.time - timeLastPatrolPointReached > 2f || myTower.protesters.Count > 0
                        || myTower.protesterDrones.Count > 0)
                    {
					    // Leaves a side point after 2 seconds, or at once when the tower has
					    // protesters or drones, always via the back point and flipping the side.
					    // The route runs right, back, left, back, right.
					    agent.SetDestination( myTower.myBase.blartPatrolBack.position );
					    currPatrolNode = 1;
                        movingLeft = !movingLeft;
                    }
                }
            }

			//see if there are any protesters in range
			List<Protester> allProtesters = GameManager.instance.protesters;
			// Skips protesters being arrested or running away; the rest within chaseRange of the
			// tower are kept with their distances at matching indexes.
			List<Protester> possibleProtesters = new List<Protester>();
			List<float> distances = new List<float>();
			for( int i = 0; i < allProtesters.Count; i++ )
			{
				//getting arrested by the paulblart who got them OR running away from the mayor, ignore them.
				if( allProtesters[ i ].state == Protester.ProtesterState.BeingArrested || allProtesters[ i ].state == Protester.ProtesterState.RunningAway )
				{
					continue;
				}
				
				float distance = FunkyEx.XZDist( this.myTower.transform.position, allProtesters[ i ].transform.position );
				if( distance <= chaseRange )
				{
					distances.Add( distance );
					possibleProtesters.Add( allProtesters[ i ] );
				}
			}

			// The calling Tick runs the chase branch in the same frame, so the guard sets off
			// after the protester at once, and this call then returns false.
			if( possibleProtesters.Count == 1 )
			{
				chasingGuy = possibleProtesters[ 0 ];
				state = PaulBlartState.ChasingProtester;
				chasingGuy = possibleProtesters[ 0 ];
				chasingGuy.GetChasedBy( this );
				JalvazoAudio.PlayAndForget( "SecurityWhistle", transform );
				Tick();
				return false;
			}
			else if( possibleProtesters.Count > 1 )
			{
				int index = -1;
				float currClosest = 999999f;
				
				// Finds the smallest distance; on a tie the earlier protester is kept.
				for( int i = 0; i < possibleProtesters.Count; i++ )
				{
					if( distances[ i ] < currClosest )
					{
						index = i;
						currClosest = distances[ i ];
					}
				}

				chasingGuy = possibleProtesters[ index ];
				chasingGuy.GetChasedBy( this );
				state = PaulBlartState.ChasingProtester;
				
				JalvazoAudio.PlayAndForget( "SecurityWhistle", transform );
				Tick();
				return false;
			}
			else if( level >= 2 )
			{
				var targets = GameManager.instance.GetPaulBlartTargetsInRange( transform.position, shootingRange );
				if (targets.Count > 0)
				{
					target = targets[0];
					state = PaulBlartState.Shooting;
				}
				else
				{
					target = null;
				}
			}
		}
		else if (state == PaulBlartState.ChasingProtester)
		{
			//KEEP WALKING!
			characterAnim.CrossFade( "Char_NewWalk_Raised" );
			if( agent.enabled )
			{
				agent.SetDestination( chasingGuy.transform.position );
			}
		}
		else if (state == PaulBlartState.Shooting)
		{
			
			// A target gone or flown out of shooting range is dropped.
			if (target == null || FunkyEx.XZDist(target.transform.position, transform.position) > shootingRange)
			{
				state = PaulBlartState.Patroling;
			}
			else
			{
			var dirToPosition = target.transform.position - transform.position;
			var positionXdiff = dirToPosition.x;
			var positionZdiff = dirToPosition.z;

			// Atan2 of X over Z gives the yaw Unity uses for facing; a target straight along +X
			// gives 90 degrees.
			var angleToFace = Mathf.Atan2(positionXdiff, positionZdiff) * Mathf.Rad2Deg;
				
				// The guard turns only while a shot is ready, easing toward the target at
				// deltaTime times 4 of the remaining angle.
				if( Time.time - lastShotTime >= shotInterval )
				{
					var newYAngle = Mathf.LerpAngle(transform.localEulerAngles.y, angleToFace, Time.deltaTime * 4);
					this.transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, newYAngle, transform.localEulerAngles.z);

					// Wrapping into -180..180 measures the turn the short way. For example, 350
					// against -5 gives 355, which wraps to -5, inside the 10 degree window, so it
					// fires.
					var angleDelta = (newYAngle - angleToFace);

					if (angleDelta > 180.0f)
					{
						angleDelta -= 360.0f;
					}
					else if (angleDelta < -180.0f)
					{
						angleDelta += 360.0f;
					} 

					if (Mathf.Abs(angleDelta) < 10f)
					{
						shootAtTarget();
					}
				}
			}
		}
		else if( state == PaulBlartState.ReturnToSlaughterhouse )
		{
			// On arrival the guard leaves hiredHands and is destroyed; true tells the caller it is
			// gone.
			float distance = FunkyEx.XZDist( transform.position, GameManager.instance.levelManager.slaughterhouse.hiredHandSpawnPoint.position );
			if( distance < 1 )
			{
				GameManager.instance.hiredHands.Remove( this );
				
				Destroy( gameObject );
					
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Spawns a pooled projectile at the guard's position, scaled 60 times, which Tick then carries
	/// to target; lastShotTime restarts the interval.
	/// </summary>
	public void shootAtTarget()
	{
		if (target == null)
		{
			return;
		}

		if (!string.IsNullOrEmpty(shootSound))
		{
			JalvazoAudio.PlayAndForget(shootSound, transform.position);
		}

		lastShotTime = Time.time;
		GameManager.instance.particlePlayer.playParticleEffect( "shotgunBlast", blastLocation, 0 );
		
		Tower.ActiveProjectile newProj = new Tower.ActiveProjectile();
		newProj.damage = damagePerShot;
		newProj.damageType = DamageTypes.Flak;
		newProj.flakTarget = target;
		newProj.projectile = PoolManager.p.SpawnPooledObject( projectileType, getProjectileOrigin(), Quaternion.identity );

		newProj.projectile.transform.localScale = Vector3.one * 60f;
		newProj.attackTime = Time.time;
		
		activeProjectiles.Add( newProj );
	}
	
	/// <summary>
	/// Sends the guard back toward the tower at walking speed, and MovingToTower then redirects it
	/// to the right patrol point.
	/// </summary>
	public void TargetGotAway()
	{
		agent.speed = walkSpeed;
		agent.SetDestination( myTower.transform.position );
		state = PaulBlartState.MovingToTower;
	}
	
	/// <summary>
	/// Runs back to the spawn point, and Tick's ReturnToSlaughterhouse branch removes the guard on
	/// arrival.
	/// </summary>
	public override void TowerSold()
	{
		state = PaulBlartState.ReturnToSlaughterhouse;
		
		agent.speed = runSpeed;
		agent.SetDestination( GameManager.instance.levelManager.slaughterhouse.hiredHandSpawnPoint.position );
	}
	
	/// <summary>
	/// Caps at 3 and reloads stats; level 3 also stores the fully upgraded flag and checks
	/// achievements.
	/// </summary>
	public override void UpgradeLevel()
	{
		if( this.level < 3 )
		{
			this.level++;
			this.SetUpStats();

			if( level > 1 )
			{
				StatTracker.upgradeSecurity();
			}

			if( level == 3 )
			{
				PizzaPrefs.SetInt( "FullyUpgradedSecurity", 1 );
				AchievementManager.checkNewlyUnlockedAchievements();
			}

		}
	}
	
	public void SetUpStats()
	{
		// Levels past the end of copWalkSpeedLevel use its last entry, and the same index reads
		// the run and chase arrays. Both speeds, not chaseRange, are multiplied by FleetFeet and,
		// when DrillSarge is set, drillSargeBoost; for example 2 times 1.1 times 1.5 gives 3.3.
		var levelIndex = this.level - 1;

		if (this.level >= PersistentData.data.copWalkSpeedLevel.Length)
		{
			levelIndex = PersistentData.data.copWalkSpeedLevel.Length - 1;
		}

		walkSpeed = PersistentData.data.copWalkSpeedLevel[ levelIndex ];

		runSpeed = PersistentData.data.copRunSpeedLevel[ levelIndex ];

		chaseRange = PersistentData.data.copChaseRangeLevel[ levelIndex ];

		walkSpeed *= PersistentData.data.FleetFeet * (PersistentData.data.DrillSarge ? PersistentData.data.drillSargeBoost : 1f);
		runSpeed *= PersistentData.data.FleetFeet * (PersistentData.data.DrillSarge ? PersistentData.data.drillSargeBoost : 1f);
		
		// Level 3 swaps to the segway model and leaves baton and shotgun untouched. Level 2 shows
		// the shotgun, and level 1 the baton.
		if( this.level >= 3 )
		{
			segwayMan.SetActive( true );
			nonSegwayMan.SetActive( false );
		}
		else if( this.level > 1 )
		{
			baton.gameObject.SetActive( false );
			shotgun.gameObject.SetActive( true );
		}
		else
		{
			baton.gameObject.SetActive( true );
			shotgun.gameObject.SetActive( false );
		}
	}
	
	public Vector3 getProjectileOrigin()
	{
		return transform.position;
	}
	
	private void TickProjectile( Transform theProjectile, Transform theTarget, float attackTime )
	{
		theProjectile.position = Vector3.MoveTowards( theProjectile.position, theTarget.position, Time.deltaTime * shotSpeed );
		theProjectile.LookAt( theTarget.position ); //aim it right at them!
	}
}
