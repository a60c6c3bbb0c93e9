/*
 * Drives a collector vehicle on a NavMeshAgent that gathers loose MeatBlobs and delivers them to
 * the level's slaughterhouse. Update runs a state machine. While looking, the vehicle targets the
 * nearest blob at about its own height. OnTriggerEnter stores and hides touched blobs and adds up
 * their meatValue. With meat carried and no target, or once full, the vehicle drives to the drop
 * point, turns to face the building and calls successfulCollect on every stored blob. The static
 * upgradeLevel reaches the live vehicle through the slaughterhouse reference that Start registers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Meatmobile : MonoBehaviour
{
	
	/// <summary>
	/// FlingingMeats is left in the next Update, which sets LookinForMeats; while it is set,
	/// OnTriggerEnter ignores blobs.
	/// </summary>
	public enum MeatmobileState
	{
		LookinForMeats,
		ReturningToSlaughterhouse,
		FlingingMeats
	}

	public MeatmobileState state;
		
	private Slaughterhouse slaughterhouse;
	
	public MeatBlob target;
	public bool waitingForTarget = true;
	
	private NavMeshAgent agent;
	
	public GameObject[] vehicleModels;

	public Transform idleSpot;

	/// <summary>
	/// Carried blobs stay inactive until delivery calls successfulCollect on them or
	/// RedeemFirstMeat puts the first one back into the world.
	/// </summary>
	[NonSerialized]
	public List<MeatBlob> myBlobs = new List<MeatBlob>();
	
	private int currMeat;
	/// <summary>
	/// Static, so every Meatmobile shares one upgrade level; at 0 Update returns at once and
	/// getSpeed gives 0.
	/// </summary>
	public static int level;
	public static int maxMeat = 30;

	private PlaySoundResult driveSound;
	private PlaySoundResult idleSound;
	
	// Use this for initialization
	void Start () 
	{
	    agent = GetComponent<NavMeshAgent>();
	    slaughterhouse = GameManager.instance.levelManager.slaughterhouse;
		// The level comes from the level setup, while capacity is taken from the first entry of
		// meatletCrewCapacity whatever that level is.
		if( GameManager.instance.levelManager.startWithMeatletCrew ) 
		{
			level = 1;
		}
		else
		{
	    	level = 0;
		}
	    
	    agent.speed = getSpeed();
	    maxMeat = PersistentData.data.meatletCrewCapacity[0];
		
		// upgradeLevel finds the vehicle through this reference, so it needs Start to have run.
		slaughterhouse.meatMobile = this;
		
		vehicleModels[ 0 ].SetActive( true );
		for( int i = 1; i < vehicleModels.Length; i++ )
		{
			vehicleModels[ i ].SetActive( false );
		}
		isIdle = true;
	}

	/// <summary>
	/// Far in the past, so the 1.5 second check in OnTriggerEnter does not block pickups at
	/// startup.
	/// </summary>
	private float lastMeatFlingTime = -666;
	private float meatFlingRate = 0.2f;

	public bool isIdle = true;
	
	void Update ()
	{
		if( level < 1 )
		{
			return;
		}

		// Below 0.3 timescale the agent is switched off so the vehicle freezes, and it is switched
		// back on once time runs again.
		if( Time.timeScale < 0.3f )
		{
			agent.enabled = false;
			return;
		}
		else
		{
			agent.enabled = true;
		}
		
		if( Application.isEditor )
		{
			if( Input.GetKeyDown( KeyCode.J ) )
			{
				SpawnMeatBlob();
			}
		}
		
		// Recomputed each frame so upgrades and speed bonuses take effect at once.
		agent.speed = getSpeed();
	    switch (state) 
		{
			case MeatmobileState.LookinForMeats:

				//if they have room for more, go towards the closest one laying around
				//if you can't find one, guard the little spot

				if( waitingForTarget && Time.frameCount % 30 == 0 )
				{
					// Scanning only every 30th frame limits how often all blobs are filtered and
					// sorted.
					FindMeatBlob();
				}

				// A held target is dropped when it is gone, out of play, hidden or 2 or more units
				// off in height. Either way the frame ends here.
				if( !waitingForTarget )
				{
					
					if( target == null || !target.inPlay || target.gameObject.activeSelf == false )
					{
						waitingForTarget = true;
					}
					else
					{
						float yDist = target.transform.position.y - transform.position.y;			
						if (Mathf.Abs(yDist) >= 2)
						{
							waitingForTarget = true;
						}
					}
					return;
				}
				
				// Reached with no usable target: any carried meat, even one blob, is taken back
				// rather than waiting for a full load.
				if( currMeat > 0 )
				{
					isIdle = false;
					state = MeatmobileState.ReturningToSlaughterhouse;
					agent.SetDestination( slaughterhouse.murdermobileGoto.position );
					goDrive();
				}
				else
				{
					if( idleSpot != null )
					{
						float idleDist = FunkyEx.XZDist( transform.position, idleSpot.position );
						// The 0.3 unit tolerance stops the vehicle being sent to a spot it already
						// stands on.
						if( idleDist < 0.3f )
						{
							goIdle();
						}
						else
						{
							agent.SetDestination( idleSpot.position );
							goDrive();
						}
					}
				}
				break;
			case MeatmobileState.ReturningToSlaughterhouse:
				float slaughterDist = FunkyEx.XZDist( transform.position, slaughterhouse.murdermobileGoto.position );
				
				// Within 1 unit it turns toward the building and unloads only once it faces it
				// within 5 degrees. The direction is flattened to XZ so height does not change the
				// angle.
				if( slaughterDist < 1 )
				{
					transform.eulerAngles = FunkyEx.GetLookEulerAngles(transform, slaughterhouse.transform,Time.deltaTime * 4, true);

					var dirToSlaughterhouse = new Vector3(slaughterhouse.transform.position.x - transform.position.x, 0.0f, slaughterhouse.transform.position.z - transform.position.z);
					
                	float angleToTarget = Vector3.Angle(dirToSlaughterhouse, transform.forward);
					
					if (angleToTarget < 5)
                    {
						isIdle = true;
						for( int i = 0; i < myBlobs.Count; i++ )
						{
							myBlobs[ i ].successfulCollect();
						}
						myBlobs.Clear();
						
						currMeat = 0;
						state = MeatmobileState.LookinForMeats;
					}
				}
				else
				{
					// While more than 3 units out and not full, it keeps searching and goes back
					// to collecting if a blob turns up.
					if( slaughterDist > 3 && currMeat < maxMeat )
					{
						FindMeatBlob();
						if (target != null)
						{
							state = MeatmobileState.LookinForMeats;
						}
					}
				}
				break;
			case MeatmobileState.FlingingMeats:

			    state = MeatmobileState.LookinForMeats;
				break;
		}
	}
	
	/// <summary>
	/// Needs at least one carried blob, since an empty list throws at index 0. Stamping startTime
	/// makes OnTriggerEnter skip the blob in the frame it reappears. It lands up to 5 units off in
	/// X and Z from the hired hand spawn point.
	/// </summary>
	private void RedeemFirstMeat()
	{
        myBlobs[ 0 ].startTime = Time.time;
        myBlobs[ 0 ].transform.position = slaughterhouse.hiredHandSpawnPoint.position + new Vector3( UnityEngine.Random.Range( -5f, 5f ), 0, UnityEngine.Random.Range( -5f, 5f ) );
        myBlobs[ 0 ].gameObject.SetActive( true );
		myBlobs[ 0 ].OnMouseClick();
        myBlobs.RemoveAt( 0 );
	}
	
	/// <summary>
	/// Reached from the editor J key. Registering the blob in GameManager.meatBlobs lets
	/// FindMeatBlob see it, and the explosion force pushes it away from the vehicle.
	/// </summary>
	private void SpawnMeatBlob()
	{
		var newMeatBlob = PoolManager.p.SpawnPooledObject( "meatBlobChicken", new Vector3( UnityEngine.Random.Range( -6.8f, 16 ), 2f, UnityEngine.Random.Range( -26f, 38f ) ), UnityEngine.Random.rotation ) as MeatBlob;

        GameManager.instance.meatBlobs.Add( newMeatBlob );
		
		
		GameManager.instance.particlePlayer.playParticleEffect( "meatsplosion", this.transform.position );
		
		newMeatBlob.meatValue = 10;		

		newMeatBlob.murderbuxValue = 10;

		newMeatBlob.rb.useGravity = true;
		newMeatBlob.rb.velocity = Vector3.zero;
		
		newMeatBlob.boxCollider.enabled = true;

		newMeatBlob.startTime = Time.time;

		newMeatBlob.rb.AddExplosionForce( newMeatBlob.explosiveForce, this.transform.position, newMeatBlob.explosionRadius );
		
		newMeatBlob.renderer.material.color = Color.white;
		
		PoolManager.p.tickingObjects.Add( newMeatBlob );
	}
	
	private void OnTriggerEnter( Collider col )
	{
		// Pickups are ignored while flinging and for 1.5 seconds after lastMeatFlingTime.
		if( state == MeatmobileState.FlingingMeats || Time.time - lastMeatFlingTime < 1.5f)
		{
			return;
		}

		MeatBlob meatBlob = col.GetComponent<MeatBlob>();
		
		if( meatBlob )
		{

			// The flag is set before the spawn check, so a blob created this frame is marked but
			// not taken.
			meatBlob.onMeatmobile = true;
			if( meatBlob.startTime == Time.time ) //have to make sure this wasn't just created/spawned
			{
				return;
			}
			myBlobs.Add( meatBlob );
			
			meatBlob.gameObject.SetActive( false );
			
			
			currMeat += meatBlob.meatValue;
			
			// Clearing the target forces a fresh search, since the blob just taken may have been
			// it.
			target = null;
			waitingForTarget = true;
			
			// For example, with maxMeat at 30 and blobs worth 10 each, the third pickup sends it
			// back.
			if( currMeat >= maxMeat )
			{
				state = MeatmobileState.ReturningToSlaughterhouse;
				agent.SetDestination( slaughterhouse.murdermobileGoto.position );
			}
		}
	}
	
	/// <summary>
	/// Keeps active, in-play blobs within 2 units of height and sorts them by XZ distance, so index
	/// 0 is the nearest. With none, target stays null and waitingForTarget is unchanged.
	/// </summary>
	private void FindMeatBlob()
	{
		target = null;
		
		List<MeatBlob> meatsInRange = new List<MeatBlob>();

        for (var i = 0; i < GameManager.instance.meatBlobs.Count; i++)
        {
            var m = GameManager.instance.meatBlobs[i];
		    if( m.gameObject.activeSelf && m.inPlay )
			{
			    var yDist = m.transform.position.y - transform.position.y;			
				if (Mathf.Abs(yDist) < 2)
				{
					meatsInRange.Add( GameManager.instance.meatBlobs[i] );
				}
			}
		}
		
		meatsInRange.Sort( ( m1, m2 ) => FunkyEx.XZDist( transform.position, m1.transform.position ).CompareTo( FunkyEx.XZDist( transform.position, m2.transform.position ) ) );

		if( meatsInRange.Count > 0 )
		{
			// The spawn sound plays only on leaving idle, not on each retarget.
			if( isIdle )
			{
				JalvazoAudio.PlayAndForget( "MeatletCrewSpawn", transform.position );
				isIdle = false;
			}
			target = meatsInRange[ 0 ];
			waitingForTarget = false;
			agent.SetDestination( target.transform.position );
			goDrive();
		}
	}
	
	/// <summary>
	/// Raises the shared level up to 3 and reads maxMeat from meatletCrewCapacity[level - 1], or
	/// from the last entry once level reaches the array length; with length 2, level 3 reads index
	/// 1. Level 1 counts as the hire, and level 3 stores the fully upgraded flag.
	/// </summary>
	public static void upgradeLevel()
	{
		if( level < 3 )
		{
			level++;

            if (level >= PersistentData.data.meatletCrewCapacity.Length)
            {
                maxMeat = PersistentData.data.meatletCrewCapacity[ PersistentData.data.meatletCrewCapacity.Length - 1 ];
            }
            else
            {
                maxMeat = PersistentData.data.meatletCrewCapacity[ level - 1 ];
            }

            GameManager.instance.levelManager.slaughterhouse.meatMobile.updateModels();

			if( level == 1 )
			{
				StatTracker.hireMeatletCrew();
				JalvazoAudio.PlayAndForget( "MeatletCrewTruckStart", GameManager.instance.levelManager.slaughterhouse.meatMobile.transform.position );
			}
			else
			{
				StatTracker.upgradeMeatletCrew();
			}

			if( level == 3 )
			{
				PizzaPrefs.SetInt( "FullyUpgradedMeatletCrew", 1 );
				AchievementManager.checkNewlyUnlockedAchievements();
			}
		}
	}
	
	/// <summary>
	/// Shows only the model at index level - 1; at level 0 no index matches, so all are hidden.
	/// </summary>
	public void updateModels()
	{
		for( int i = 0; i < vehicleModels.Length; i++ )
		{
			if( i == level - 1 )
			{
				vehicleModels[ i ].SetActive( true );
			}
			else
			{
				vehicleModels[ i ].SetActive( false );
			}
		}
	}
	
	/// <summary>
	/// Multiplies the base speed for the level, clamped to the last array entry, by FleetFeet and,
	/// when DrillSarge is set, drillSargeBoost. For example, level 1 with FleetFeet 1.2 and no
	/// boost gives 1.2 times the first entry.
	/// </summary>
	public float getSpeed()
	{
		if( level == 0 )
		{
			return 0f;
		}

		float driveJams = PersistentData.data.FleetFeet * (PersistentData.data.DrillSarge ? PersistentData.data.drillSargeBoost : 1f);
		
		//if the level is above the total length of available items...
		if( level >= PersistentData.data.meatletCrewSpeedLevel.Length )
		{
			//just use the current top level
			return driveJams * PersistentData.data.meatletCrewSpeedLevel[ PersistentData.data.meatletCrewSpeedLevel.Length - 1 ];
		}
		
		return driveJams * PersistentData.data.meatletCrewSpeedLevel[ level - 1 ];
	}
	
	private void OnDestroy()
	{
		MasterAudio.StopAllSoundsOfTransform( transform );
	}


	/// <summary>
	/// goIdle and goDrive each start their loop only if no handle is held and stop the other one
	/// gently. Clearing the stopped handle lets that sound restart later; a handle with no
	/// ActingVariation is kept.
	/// </summary>
	private void goIdle()
	{
		isIdle = true;
		
		if( idleSound == null )
		{
			idleSound = JalvazoAudio.PlayFollow( "MeatletCrewTruckIdle", transform );
		}
		
		if( driveSound != null && driveSound.ActingVariation != null )
		{
			driveSound.ActingVariation.Stop( /*immediate :*/false );
			driveSound = null;
		}
	}
	
	private void goDrive()
	{
		isIdle = false;
		
		if( driveSound == null )
		{
			driveSound = JalvazoAudio.PlayFollow( "MeatletCrewDrive", transform );
		}
		
		if( idleSound != null && idleSound.ActingVariation != null )
		{
			idleSound.ActingVariation.Stop( /*immediate :*/false );
			idleSound = null;
		}
	}
}
