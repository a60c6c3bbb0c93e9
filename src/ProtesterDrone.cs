/*
 * Flies one protester drone up from its spawn point to hover height, across to a target tower, and
 * holds it there while sound and particles show the hack. Tick runs one step of the DroneState
 * machine and returns true only when the drone has destroyed itself, after a crash reaches the
 * ground or after it flies back to its portal. Damage and StartCrashing switch it to a falling
 * crash whose direction comes from lastPosition. Retarget picks a new tower through the spawn
 * point's ranking, which leaves out flak towers.
 */
using UnityEngine;

public class ProtesterDrone : FlakTarget
{
	public enum DroneState
	{
		Spawning,
		MovingToTower,
		Protesting,
		Dying,
		ReturningToPortal
	}
	
	public float standardSpeed = 6;
	public float spawnSpeed = 3;
	public float hoverHeight = 8;
	public float rotateSpeed = 30;
	public float wobbleAmount = 15;
	public float wobbleSpeed = 5;
	
	public Transform shadow;
	public GameObject hackingParticle;
	
	public string deathParticle;
	
	/// <summary>
	/// Random phase offsets from 0 to wobbleAmount, fed into the sine wobble while crashing so
	/// drones do not tilt in step.
	/// </summary>
	float xWobble;
	float zWobble;
	
	float currActualSpeed;
	
	[System.NonSerialized]
	public Tower myTower;
	
	[System.NonSerialized]
	public ProtesterSpawnPoint mySpawnPoint;
	
	[System.NonSerialized]
	public ProtesterSpawnPoint.ProtesterSpawnType spawnType;
	
	public DroneState state;
	
	/// <summary>
	/// Position from the previous tick; only StartCrashing reads it.
	/// </summary>
	Vector3 lastPosition;
	Vector3 crashVelocity;
	PlaySoundResult steadySound;
	PlaySoundResult hackSound;
	
	public void Init( Tower targetTower, ProtesterSpawnPoint spawnPoint )
	{
		myTower = targetTower;
		mySpawnPoint = spawnPoint;
		xWobble = Random.Range(0, wobbleAmount);
		zWobble = Random.Range(0, wobbleAmount);
		
		lastPosition = transform.position;
		
		health = startingHealth;
		
		JalvazoAudio.PlayAndForget("SpawnDrone", transform.position);
		steadySound = JalvazoAudio.PlayFollow("DroneSteady", this.transform);
	}

	public bool Tick()
	{
		// The health bar hides after 2 seconds of FunkyTimer.funkyTime with no new damage, because
		// Damage resets the counter.
		if(showingHealthBar)
		{
			timeSinceDamage += FunkyTimer.funkyTime;
			if(timeSinceDamage >= 2f)
			{
				hideHealthBar();
			}
		}
		
		// Kept current before each move, so a crash heads on from where the drone last was. A hovering
		// drone keeps the point it flew in from, so its crash still heads on.
		if(state != DroneState.Protesting) lastPosition = transform.position;
		
		if(state == DroneState.Spawning)
		{
			// Rises straight up at spawnSpeed, keeping x and z, and counts as arrived within 1
			// unit of hoverHeight.
			transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, hoverHeight, transform.position.z), Time.deltaTime * spawnSpeed);
			if(Mathf.Abs(transform.position.y - hoverHeight) < 1.0f)
			{
				state = DroneState.MovingToTower;
			}
		}
		else if(state == DroneState.MovingToTower)
		{
			if(myTower == null)
			{
				// Retarget may find nothing, and then the drone heads back to its spawn point;
				// either way, movement starts on the next tick.
				Retarget();
				
				if(myTower == null)
				{
					state = DroneState.ReturningToPortal;
				}
				
				return false;
			}
			
			transform.position = Vector3.MoveTowards(transform.position, new Vector3(myTower.transform.position.x, hoverHeight, myTower.transform.position.z), Time.deltaTime * standardSpeed);
			
			// Arrival means within 1 unit of the point at hover height above the tower. The drone
			// registers in protesterDrones, not in protesters, so it does not change the tower
			// ranking.
			if(Vector3.Distance(transform.position, new Vector3(myTower.transform.position.x, hoverHeight, myTower.transform.position.z)) < 1.0f)
			{
				hackSound = JalvazoAudio.PlayFollow("DroneHack", this.transform);
				state = DroneState.Protesting;
				myTower.protesterDrones.Add(this);
			}
		}
		else if(state == DroneState.Protesting)
		{
			if(myTower == null)
			{
				// Back to MovingToTower, whose null check picks a new tower on the next tick.
				state = DroneState.MovingToTower;
				
				if(hackSound != null && hackSound.ActingVariation != null)
				{
					hackingParticle.SetActive(false);
					hackSound.ActingVariation.Stop();
					hackSound = null;
				}
				
				return false;
			}
			// It still moves toward the point above the tower on every tick, so it follows the
			// tower if the tower moves.
			transform.position = Vector3.MoveTowards(transform.position, new Vector3(myTower.transform.position.x, hoverHeight, myTower.transform.position.z), Time.deltaTime * standardSpeed);
			
			// The particles show only while the tower is not shut down, and the hack sound is
			// stopped and cleared once it is.
			hackingParticle.SetActive(!myTower.isShutdown);
			
			if(myTower.isShutdown && hackSound != null && hackSound.ActingVariation != null)
			{
				hackSound.ActingVariation.Stop();
				hackSound = null;
			}
		}
		else if(state == DroneState.Dying)
		{
			transform.position += crashVelocity * Time.deltaTime;
			
			// Wobble speed and amplitude keep growing during the fall. Tilt on x and z is a sine
			// of up to twice wobbleAmount degrees, and yaw turns rotateSpeed degrees per second.
			wobbleSpeed += Time.deltaTime * 0.1f;
			wobbleAmount += Time.deltaTime * 5f;
			
			transform.eulerAngles = new Vector3(Mathf.Sin((Time.time + xWobble) * wobbleSpeed) * (wobbleAmount * 2f), (transform.eulerAngles.y) + (rotateSpeed * Time.deltaTime), Mathf.Sin((Time.time + zWobble) * wobbleSpeed) * (wobbleAmount * 2f));
			
			
			// The crash ends 0.5 units above the ground plane; the drone counts a stat, leaves the
			// manager's list and is destroyed.
			if(transform.position.y <= 0.5f)
			{
				StatTracker.destroyProtestorDrone();
				Vector3 pos = transform.position;
				pos.y = 0;
				
				GameManager.instance.protesterDrones.Remove(this);
				
				JalvazoAudio.PlayAndForget("UFOExplosion", transform.position);
				
				Destroy(gameObject);
				return true;
			}
		}
		else if(state == DroneState.ReturningToPortal)
		{
			// Flies straight to the spawn point in 3D rather than at hover height.
			transform.position = Vector3.MoveTowards(transform.position, mySpawnPoint.transform.position, Time.deltaTime * standardSpeed);
			
			if(Vector3.Distance(transform.position, mySpawnPoint.transform.position) < 1.0f)
			{
				GameManager.instance.protesterDrones.Remove(this);
				Destroy(gameObject);
				return true;
			}
		}
		
		return false;
	}
	
	public void Retarget()
	{
		if(hackSound != null && hackSound.ActingVariation != null)
		{
			hackSound.ActingVariation.Stop();
			hackSound = null;
		}
		hackingParticle.SetActive(false);
		myTower = mySpawnPoint.GetTower(spawnType, true);
	}
	
	/// <summary>
	/// Health is clamped to 0–9999. A true result means this hit started the crash, so a drone that
	/// is already Dying or ReturningToPortal returns false. Example: 10 health and 15 damage give
	/// -5, clamped to 0, so a MovingToTower drone crashes.
	/// </summary>
	public override bool Damage(float dmg)
	{
		health -= dmg;
		health = Mathf.Clamp(health, 0, 9999);

		showHealthBar();
		timeSinceDamage = 0;
		
		if(health == 0)
		{
			if(state == DroneState.MovingToTower)
			{
				StartCrashing();
				return true;
			}
			else if(state == DroneState.Protesting)
			{
				StartCrashing();
				return true;
			}
			else if(state == DroneState.Spawning)
			{
				StartCrashing();
				return true;
			}
		}
		
		return false;
	}
	
	public void StartCrashing()
	{
		if(hackSound != null && hackSound.ActingVariation != null)
		{
			hackSound.ActingVariation.Stop();
			hackSound = null;
		}
		
		state = DroneState.Dying;
		
		// Raising the old point by 0.65 of the distance moved tilts the direction downward.
		// Example: a drone that moved 1 unit along x at constant height gets its old y raised by
		// 0.65, giving the direction (1, -0.65, 0) normalized ≈ (0.84, -0.55, 0) and a velocity ≈
		// (4.19, -2.72, 0).
		lastPosition.y += (Vector3.Distance(transform.position, lastPosition) * 0.65f);
		
		Vector3 dir = (transform.position - lastPosition).normalized;
		
		// Crash speed is fixed at 5 units per second along that direction. A drone that rose (still
		// spawning) or stood still since then falls straight down instead.
		crashVelocity = dir * 5;
		if(crashVelocity.y >= 0) crashVelocity = Vector3.down * 5;
		
		hackingParticle.SetActive(false);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		// This also stops the DroneSteady sound that Init attached to this transform.
		MasterAudio.StopAllSoundsOfTransform(transform);
	}
}
