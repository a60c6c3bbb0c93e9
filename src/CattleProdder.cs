/*
 * A hired hand that walks to its tower's hangout zone with a NavMeshAgent. From there it keeps
 * picking the nearest path-walking creep within range of its origin point, walks to it by moving
 * its transform directly, prods it after a delay, then cools down. Tick drives this state machine
 * and returns true only when the hand has reached the slaughterhouse spawn point after its tower
 * was sold and has destroyed itself. ActualProd runs through Invoke, so it checks the target again
 * before acting. SetUpStats reloads stats from per-level arrays in PersistentData.
 */
using UnityEngine;
using System.Collections.Generic;

public class CattleProdder : HiredHand
{
	public float moveSpeed = 2f;
	public float rangeToProd = 0.75f;
	public float speedBoost = 3f;
	public float speedBoostDuration = 1f;
	public float cooldownLength = 1.5f;
	public float actualProdDelay = 0.5f;

	[System.NonSerialized]
	public Tower assignedTower;

	public float idleTimeBeforeReturningToOrigin = 3f;

	public Animation anim;

	public float sicknessDamage = 0.08f;

	public GameObject[] myModels;
	public GameObject[] myProdModels;
	
	public Light myLight;

	NavMeshAgent agent;

	Creep target;
	public enum CattleProdderState
	{
		LookingForTarget,
		MovingTowardsTarget,
		ProddedCooldown,
		MovingTowardsAssignedTower, // this is when the prodder has been freshly bought and is looking to hang out near its tower
		ReturnToSlaughterhouse,
	}
	/// <summary>
	/// Starting at -600 makes both timers count as long expired, so an idle prodder may walk back
	/// to origin at once.
	/// </summary>
	private float startedIdlingTime = -600f;
	private float proddedTime	 	= -600f;
	
	public CattleProdderState state;
	
	
	void Awake ()
	{
		originPoint = new Vector3(transform.position.x, 0f, transform.position.z);
		anim.CrossFade("Char_NewWalk_Prodder");
		// Unparenting the light lets ActualProd place it over a creep without the light following
		// the prodder.
		myLight.transform.parent = null;

		moveSpeed *= PersistentData.data.FleetFeet * (PersistentData.data.DrillSarge ? PersistentData.data.drillSargeBoost : 1f);
		agent = GetComponent<NavMeshAgent>();
		agent.speed = moveSpeed;
	}
	
	public void Initialize(Tower t)
	{
		assignedTower = t;
		level = 1;
		SetUpStats();
		state = CattleProdderState.MovingTowardsAssignedTower;
		agent.SetDestination(assignedTower.myBase.prodderHangoutZone.position);
		anim.CrossFade("Char_NewWalk_Prodder");
	}

	public void moveToNewTowerLocation() {
		state = CattleProdderState.MovingTowardsAssignedTower;
		agent.SetDestination(assignedTower.myBase.prodderHangoutZone.position);
		anim.CrossFade("Char_NewWalk_Prodder");
	}
	
	
	public override bool Tick ()
	{
		bool deleted = false;

		// With the agent disabled the whole state machine pauses.
		if (!agent.enabled)
			return false;

		if (state == CattleProdderState.MovingTowardsAssignedTower) {
			float dist = FunkyEx.XZDist(transform.position, assignedTower.myBase.prodderHangoutZone.position);
			if (dist < 1f) {
				state = CattleProdderState.LookingForTarget;
				// After arrival the agent is stopped, and every later move sets the transform
				// directly; originPoint is reset to this spot with y zeroed, and all range checks
				// use it.
				agent.Stop();

				anim.CrossFade("Char_NewWalk_Prodder");

				originPoint = new Vector3(transform.position.x, 0f, transform.position.z);
			}
		} else if (state == CattleProdderState.LookingForTarget) {
			List<Creep> possibleCreeps = GameManager.instance.creepsInPlay;
			List<Creep> inRangeCreeps = new List<Creep>();
			List<float> inRangeCreepsDist = new List<float>();
			
			for (int i = 0; i < possibleCreeps.Count; i++)
			{				
				// Only creeps walking on the path can be chosen.
				if (possibleCreeps[i].creepState != CreepState.WalkingOnPath)
					continue;
				
				
				// Distance is measured from originPoint, not the prodder's position, so targets
				// must be near its zone.
				float dist = FunkyEx.XZDist(originPoint, possibleCreeps[i].transform.position);
				if (dist <= range)
				{
					inRangeCreepsDist.Add(dist);
					inRangeCreeps.Add(possibleCreeps[i]);
				}
			}
			
			
			if (inRangeCreeps.Count == 1)
			{
				target = inRangeCreeps[0];
				state = CattleProdderState.MovingTowardsTarget;
				// Ticking again starts the approach in the same frame; false means the hand was
				// not deleted.
				Tick();
				return false;
			}
			else if (inRangeCreeps.Count > 1)
			{
				// Picks the smallest distance; for distances 2.1, 0.8, 1.5 the loop ends on index
				// 1.
				int chosenIndex = -1;
				float chosenDist = 9999999f;
				for (int i = 0; i < inRangeCreeps.Count; i++)
				{
					if (inRangeCreepsDist[i] < chosenDist)
					{
						chosenIndex = i;
						chosenDist = inRangeCreepsDist[i];
					}
				}
				
				target = inRangeCreeps[chosenIndex];
				state = CattleProdderState.MovingTowardsTarget;
				Tick();
				return false;
			}
			else {
				// Walks back only after idling longer than idleTimeBeforeReturningToOrigin since
				// the last cooldown and while more than 0.2 units from origin.
				if ((Time.time - startedIdlingTime > idleTimeBeforeReturningToOrigin) && FunkyEx.XZDist(transform.position, originPoint) > 0.2f) {
					// got no one, head back to origin!
					anim.CrossFade("Char_NewWalk_Prodder");
					transform.position = Vector3.MoveTowards(transform.position, originPoint, Time.deltaTime * moveSpeed);
				} else {
					anim.CrossFade("Char_NewWalk_Prodder");
				}
			}
			
			
			
		}
		else if (state == CattleProdderState.MovingTowardsTarget)
		{
			// Drops the target if it is destroyed, off the path, or has left range of the origin
			// point.
			if (target == null || target.creepState != CreepState.WalkingOnPath || FunkyEx.XZDist(originPoint, target.transform.position) > range) {
				anim.CrossFade("Char_NewWalk_Prodder");
				state = CattleProdderState.LookingForTarget;
				target = null;
				return false;
			}
			
			anim.CrossFade("Char_NewWalk_Prodder");
			
			transform.position = Vector3.MoveTowards(transform.position, target.transform.position, Time.deltaTime * moveSpeed);
			transform.eulerAngles = FunkyEx.GetLookEulerAngles(transform, target.transform, Time.deltaTime * 180f, true);
			
			
			if (FunkyEx.XZDist(transform.position, target.transform.position) <= rangeToProd) {
				// The state changes on this same tick, so only one prod is scheduled per approach.
				Invoke("ActualProd", actualProdDelay);
				
				proddedTime = Time.time;
				
				anim.CrossFade("Char_Prodder_Prod", 0.1f);
				anim.CrossFadeQueued("Char_NewWalk_Prodder", 0.3f);
				
				state = CattleProdderState.ProddedCooldown;
			}
		}
		
		else if (state == CattleProdderState.ProddedCooldown)
		{
			// The prodded creep may be gone (slaughtered or killed) before the cooldown ends.
			if (target != null)
				transform.eulerAngles = FunkyEx.GetLookEulerAngles(transform, target.transform, Time.deltaTime * 180f, true);
			
			if (myLight.enabled) {
				// The light shrinks 8 units per second, so from the range of 5 that ActualProd
				// sets it reaches 0 after about 0.625 s.
				myLight.range = myLight.range - Time.deltaTime * 8f;
			}
			
			// The cooldown counts from the moment the prod was scheduled, so it includes
			// actualProdDelay.
			if (Time.time - proddedTime > cooldownLength)
			{
				state = CattleProdderState.LookingForTarget;
				myLight.enabled = false;
				
				startedIdlingTime = Time.time;
			}
		} 
		else if (state == CattleProdderState.ReturnToSlaughterhouse) {
			// Arriving within 1 unit removes the hand from the game's list and destroys it; true
			// tells the caller it is gone.
			if (FunkyEx.XZDist(transform.position, GameManager.instance.levelManager.slaughterhouse.hiredHandSpawnPoint.position) < 1f) {
				GameManager.instance.hiredHands.Remove(this);
				Destroy(gameObject);
				deleted = true;
			}
		}
		
		return deleted;
	}
	
	void ActualProd ()
	{
		// The target may have died or left the path during actualProdDelay.
		if (target != null && target.creepState == CreepState.WalkingOnPath)
		{
			myLight.transform.position = target.transform.position + new Vector3(0f,2f,0f);
			myLight.enabled = true;
			myLight.range = 5f;
			
			target.addSpeedBoost(speedBoostDuration, speedBoost);
			target.ApplyDamage(-1f * sicknessDamage, DamageTypes.Antibiotics);
			
			if (target is CreepCow) {
				StatTracker.prodCow();

				GameManager.instance.particlePlayer.playParticleEffect("cattleProdCow", target.transform, 0f);
			} else if (target is CreepChicken) {
				StatTracker.prodChicken();

				GameManager.instance.particlePlayer.playParticleEffect("cattleProdChicken", target.transform, 0f);
			} else if (target is CreepPig) {
				StatTracker.prodPig();

				GameManager.instance.particlePlayer.playParticleEffect("cattleProdPig", target.transform, 0f);
			}

			JalvazoAudio.PlayAndForget("ProdSpark", transform.position);
		}
	}

	public override void UpgradeLevel ()
	{
		if (level < 3) {
			level ++;
			SetUpStats();
		
			if (level > 0) {
				StatTracker.upgradeProdder();
			}

			// Reaching the top level stores a preference flag and rechecks achievements.
			if (level == 3)
			{
				PizzaPrefs.SetInt("FullyUpgradedProdder", 1);
				AchievementManager.checkNewlyUnlockedAchievements();
			}
		}
	}

	public void SetUpStats ()
	{
		int levelM1 = level - 1;
		// Clamps the index to the last entry of the cooldown array; with length 3, level 3 or 5
		// both give index 2. The other stat arrays are read with the same index.
		if (level >= PersistentData.data.prodderCooldownLength.Length) {
			levelM1 = PersistentData.data.prodderCooldownLength.Length - 1;
		}
		
		moveSpeed = PersistentData.data.prodderSpeedLevel[levelM1];
		moveSpeed *= PersistentData.data.FleetFeet * (PersistentData.data.DrillSarge ? PersistentData.data.drillSargeBoost : 1f);

		range = PersistentData.data.prodderRangeLevel[levelM1];
		cooldownLength = PersistentData.data.prodderCooldownLength[levelM1];
		speedBoost = PersistentData.data.prodderSpeedBoostLevel[levelM1];
		speedBoostDuration = PersistentData.data.prodderSpeedBoostDurationLevel[levelM1];
		sicknessDamage = PersistentData.data.prodderSicknessDamageLevel[levelM1];

		// Body models show up to and including the current level, while only the current level's
		// prod model is shown.
		for (int i = 0; i < myModels.Length; i ++) {
			myModels[i].SetActive(i <= levelM1);
			myProdModels[i].SetActive(i == levelM1);
		}
	}

	public override void TowerSold ()
	{
		state = CattleProdderState.ReturnToSlaughterhouse;
		// Tick then waits until the hand is within 1 unit of the spawn point before removing it.
		agent.speed = moveSpeed;
		agent.SetDestination(GameManager.instance.levelManager.slaughterhouse.hiredHandSpawnPoint.position);
		anim.CrossFade("Char_NewWalk_Prodder");
	}
}
