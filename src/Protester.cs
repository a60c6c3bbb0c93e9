/*
 * Drives one ground protester with a NavMeshAgent. Init ties it to a tower and walks it there.
 * Tick is not a Unity message, so something outside the class has to call it; each call moves the
 * protester through walking, protesting and fleeing. The tower's protesters list is shared state:
 * a protester adds itself on Init or when it retargets, and removes itself when it changes tower
 * or is chased, and GetTower ranks towers by that list's length. GetChasedBy and goHome both send
 * it to the nearest spawn point, where Tick removes it from GameManager.instance.protesters and
 * destroys it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Protester : MonoBehaviour
{
	public enum ProtesterState
	{
		MovingToTower,
		Protesting,
		RunningAway,
		BeingArrested
	}
	
	NavMeshAgent agent;
	
	public Animation characterAnim;
	
	public float walkSpeed;
	public float runSpeed;
	
	/// <summary>
	/// Paired with placementArea so that Tick can tell when this tower is gone or now sits on a
	/// different base.
	/// </summary>
	public Tower myTower;
	
	[System.NonSerialized]
	public PaulBlart chaser;
	
	[System.NonSerialized]
	public ProtesterSpawnPoint escapePoint;
	
	[System.NonSerialized]
	public ProtesterSpawnPoint.ProtesterSpawnType spawnType;

	public float debugDist;
	
	public ProtesterState state;

	/// <summary>
	/// The base that myTower had when this protester took it as its target.
	/// </summary>
	public TowerPlacementArea placementArea;
	
	void Awake()
	{
		agent = GetComponent<NavMeshAgent>();
	}
	
	/// <summary>
	/// The agent is fetched again here if Awake has not set it yet.
	/// </summary>
	public void Init( Tower theTower )
	{
		myTower = theTower;
		
		if(!agent)
		{
			agent = GetComponent<NavMeshAgent>();
		}

		agent.speed = walkSpeed;
		
		// With no tower the agent gets no destination; the next Tick then finds myTower null and
		// looks for a tower itself.
		if(myTower)
		{
			placementArea = myTower.myBase;
			
			agent.SetDestination(myTower.transform.position);
			agent.Resume();
			characterAnim.CrossFade("Char_NewWalk");
			
			if(myTower.protesters == null)
			{
				myTower.protesters = new List<Protester>();
			}
			
			myTower.protesters.Add(this);
		}
	}
	
	
	
	public void Tick()
	{
		// Retargeting starts when the tower is destroyed or stands on another base, but a fleeing
		// protester ignores both and keeps running.
		if(myTower == null || myTower.myBase != placementArea)
		{
			if(state != ProtesterState.RunningAway)
			{
				// This branch returns early, so the state checks below wait until the next Tick. A moved
				// tower's list is left first, so it never holds this protester twice.
				if(myTower) myTower.protesters.Remove(this);
				// spawnType was copied from the spawn entry, so the new target is ranked the same
				// way the spawn point ranked the first one.
				myTower = GetTower();
				if(myTower)
				{
					state = ProtesterState.MovingToTower;
					agent.SetDestination(myTower.transform.position);
					agent.Resume();
					characterAnim.CrossFade("Char_NewWalk");
					
					// add self to their protester list
					if(myTower.protesters == null)
					{
						myTower.protesters = new List<Protester>();
					}
					
					myTower.protesters.Add(this);
					
					placementArea = myTower.myBase;
				}
				else
				{//close down, go home 
					// No tower qualifies, so it flees with no chaser; on arrival no stat is
					// counted and no chaser is told.
					goHome();
				}
				
				return;
			}
		}
		
	
		if(state == ProtesterState.MovingToTower)
		{
			float dist = FunkyEx.XZDist(transform.position, myTower.transform.position);

			debugDist = dist;
			
			// Distance is measured on the XZ plane only, so tower height does not matter; 5.5
			// units is the stop radius.
			if(dist < 5.5f)
			{
				agent.Stop();
				state = ProtesterState.Protesting;
				characterAnim.CrossFade("Char_Protest");
			}
		}
		else if(state == ProtesterState.Protesting)
		{
			// GetLookEulerAngles is given the tower and a step of Time.deltaTime * 10 on every
			// tick, and its result replaces the current rotation.
			transform.eulerAngles = FunkyEx.GetLookEulerAngles(transform, myTower.transform, Time.deltaTime * 10);
		}
		else if(state == ProtesterState.RunningAway)
		{
			// The escape radius is 4 XZ units around the spawn point chosen when the run began.
			if( FunkyEx.XZDist(transform.position, escapePoint.transform.position) < 4f )
			{
				// protestor escapes!
				
				// AND if we have a chaser... well, they got away, haha
				if(chaser != null)
				{
					StatTracker.runOffProtestor ();
					chaser.TargetGotAway();
				}

				// It is removed from the manager's list before Destroy, so that list never keeps a
				// destroyed protester.
				GameManager.instance.protesters.Remove(this);
				Destroy(gameObject);
			}
		}
	}
	
	/// <summary>
	/// Switches to fleeing at runSpeed toward the nearest spawn point and stores the chaser so the
	/// escape in Tick can notify it. The tower list is left first, so the tower's count drops at
	/// once.
	/// </summary>
	public void GetChasedBy(PaulBlart chaser)
	{
		// remove self from tower list
		myTower.protesters.Remove(this);
		
		this.chaser = chaser;
		state = ProtesterState.RunningAway;
		
		escapePoint = GameManager.instance.levelManager.FindNearestProtesterSpawnPoint(transform.position);
		
		agent.speed = runSpeed;
		
		agent.SetDestination(escapePoint.transform.position);
		agent.Resume();
		characterAnim.CrossFade("Char_NewWalk");
	}

	/// <summary>
	/// The same flight as GetChasedBy, but with no chaser stored and no tower list touched; in Tick
	/// the old tower's list has already been left.
	/// </summary>
	public void goHome ()
	{
		state = ProtesterState.RunningAway;
		escapePoint = GameManager.instance.levelManager.FindNearestProtesterSpawnPoint(transform.position);
		agent.speed = runSpeed;
		agent.SetDestination(escapePoint.transform.position);
		agent.Resume();
		characterAnim.CrossFade("Char_NewWalk");
	}
	
	/// <summary>
	/// Collects towers on placements that are Building or TowerPlaced, sorts them and returns the
	/// first one, or null if none qualify. Every ranking puts towers with fewer protesters first,
	/// and each "Unprotested" type ranks exactly like its plain counterpart.
	/// </summary>
	public Tower GetTower()
	{
		List<Tower> towerList = new List<Tower>();
		for(int i = 0; i < GameManager.instance.towerPlacements.Count; i++)
		{
			if(GameManager.instance.towerPlacements[i].myTower != null)
			{
				TowerState towerState = GameManager.instance.towerPlacements[i].towerState;
				if(towerState == TowerState.TowerPlaced || towerState == TowerState.Building)
				{
					towerList.Add(GameManager.instance.towerPlacements[i].myTower);
				}
			}
		}
		
		if(towerList.Count == 0)
		{
			return null;
		}
		
		towerList.Sort(delegate(Tower t1, Tower t2) {
			
			switch(spawnType)
			{
			case ProtesterSpawnPoint.ProtesterSpawnType.HighestValueUnprotestedTower:
			case ProtesterSpawnPoint.ProtesterSpawnType.HighestValueTower:
				
				// Example: A has 0 protesters and value 100, B has 0 and value 300, C has 1 and
				// value 500; the order is B, A, C.
				if(t1.protesters.Count != t2.protesters.Count)
				{
					return t1.protesters.Count.CompareTo(t2.protesters.Count);
				}
				else if(t1.monetaryValue == t2.monetaryValue)
				{
					// When both count and value are equal, the nearer tower comes first.
					return FunkyEx.XZDist(transform.position, t1.transform.position).CompareTo(FunkyEx.XZDist(transform.position, t2.transform.position));
				}
				else
				{
					// Descending money value, so when protester counts tie the dearer tower comes
					// first.
					return t2.monetaryValue.CompareTo(t1.monetaryValue);
				}
		
			case ProtesterSpawnPoint.ProtesterSpawnType.LowestValueUnprotestedTower:
			case ProtesterSpawnPoint.ProtesterSpawnType.LowestValueTower:
				
				if(t1.protesters.Count != t2.protesters.Count)
				{
					return t1.protesters.Count.CompareTo(t2.protesters.Count);
				}
				else if(t1.monetaryValue == t2.monetaryValue)
				{
					return FunkyEx.XZDist(transform.position, t1.transform.position).CompareTo(FunkyEx.XZDist(transform.position, t2.transform.position));
				}
				else
				{
					// Ascending value, so when counts are equal the cheaper tower comes first.
					return t1.monetaryValue.CompareTo(t2.monetaryValue);
				}
				
			case ProtesterSpawnPoint.ProtesterSpawnType.NearestUnprotestedTower:
			case ProtesterSpawnPoint.ProtesterSpawnType.NearestTower:
				if(t1.protesters.Count != t2.protesters.Count)
				{
					return t1.protesters.Count.CompareTo(t2.protesters.Count);
				}
				
				return FunkyEx.XZDist(transform.position, t1.transform.position).CompareTo(FunkyEx.XZDist(transform.position, t2.transform.position));
				
			case ProtesterSpawnPoint.ProtesterSpawnType.FurthestUnprotestedTower:
			
				if(t1.protesters.Count != t2.protesters.Count)
				{
					return t1.protesters.Count.CompareTo(t2.protesters.Count);
				}
				
				// The arguments are swapped against the nearest case, so the farthest tower comes
				// first.
				return FunkyEx.XZDist(transform.position, t2.transform.position).CompareTo(FunkyEx.XZDist(transform.position, t1.transform.position));
				
			case ProtesterSpawnPoint.ProtesterSpawnType.FurthestAntibioticsTower:
				
				AntibioticsTower at1 = t1 as AntibioticsTower;
				AntibioticsTower at2 = t2 as AntibioticsTower;
				
				// Antibiotics towers always rank ahead of other towers. Among towers of the same
				// kind, the fewest protesters win, then the farthest.
				if(at1 == null && at2 != null)
				{
					return 1;
				}
				else if(at1 != null && at2 == null)
				{
					return -1;
				}
				
				if(t1.protesters.Count != t2.protesters.Count)
				{
					return t1.protesters.Count.CompareTo(t2.protesters.Count);
				}
				
				return FunkyEx.XZDist(transform.position, t2.transform.position).CompareTo(FunkyEx.XZDist(transform.position, t1.transform.position));

			case ProtesterSpawnPoint.ProtesterSpawnType.NearestAntibioticsTower:
				
				AntibioticsTower at3 = t1 as AntibioticsTower;
				AntibioticsTower at4 = t2 as AntibioticsTower;
				
				// As in the furthest case, but the nearest tower wins once counts tie.
				if(at3 == null && at4 != null)
				{
					return 1;
				}
				else if(at3 != null && at4 == null)
				{
					return -1;
				}
				
				if(t1.protesters.Count != t2.protesters.Count)
				{
					return t1.protesters.Count.CompareTo(t2.protesters.Count);
				}
				
				return FunkyEx.XZDist(transform.position, t1.transform.position).CompareTo(FunkyEx.XZDist(transform.position, t2.transform.position));
			}

			// Any type not listed above ranks by distance alone, nearest first.
			return FunkyEx.XZDist(transform.position, t1.transform.position).CompareTo(FunkyEx.XZDist(transform.position, t2.transform.position));
		});
		return towerList[0];
	}
}
