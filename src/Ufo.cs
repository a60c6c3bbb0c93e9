/*
 * Drives one flying saucer that picks a cow, flies to hover over it, lifts it with a tractor beam
 * and carries it back to its spawn point, or crashes once its health reaches zero. Init must run
 * first: it claims the cow and seeds the wobble, health and lastPosition. The owner then calls
 * Tick every frame. Tick runs the UfoState machine and returns true once the saucer has removed
 * itself from GameManager.instance.ufos and destroyed its object. Damage is called from outside
 * Tick and, through StartCrashing, turns the saucer's last movement into a falling velocity.
 */
using UnityEngine;

public class Ufo : FlakTarget {

	//////////////////////////////////////////////////////////
	//////	Declarations
	public enum UfoState {MovingToCow, AbductingCow, ReturningToPortal, Dying};

	[Header("References")]
	public Transform shadow;
	public GameObject tractorBeam;
	public GameObject dyingParticle;
	public string deathParticle;
	
	[Header("Settings")]
	public float standardSpeed = 6;
	public float cowSpeed = 2;
	public float abductSpeed = 3;
	public float hoverHeight = 8;
	public float cowHoverHeight = 6;
	public float rotateSpeed = 30;
	public float wobbleAmount = 15;
	public float wobbleSpeed = 5;
	private float xWobble;
	private float zWobble;
	/// <summary>
	/// Ramped speed for flying to and hovering over a cow; it rises 3 units per second each second,
	/// so from 0 it reaches the default standardSpeed of 6 after 2 seconds.
	/// </summary>
	private float currActualSpeed;
	[System.NonSerialized]
	public Creep myCow;
	[System.NonSerialized]
	public UfoSpawnPoint mySpawnPoint;
	[System.NonSerialized]
	public UfoSpawnPoint.UfoSpawnType spawnType;
	private PlaySoundResult beamSound;
	private PlaySoundResult shakeSound;
	private PlaySoundResult flySound;
	private PlaySoundResult alarmSound;

	public UfoState state;
	/// <summary>
	/// Position before the latest move in MovingToCow or ReturningToPortal; it is not updated
	/// during AbductingCow, so a saucer shot mid-abduction falls along the direction it last flew
	/// toward the cow.
	/// </summary>
	private Vector3 lastPosition;
	private Vector3 crashVelocity;

	//////////////////////////////////////////////////////////
	//////	Behaviors
	
	public 
void Init
(Creep targetCow, UfoSpawnPoint spawnPoint) {
		myCow = targetCow;
		if (myCow) {
			myCow.targetedBy = this;
		}
		
		mySpawnPoint = spawnPoint;

		// Random phase offsets for the two tilt axes, so saucers spawned together wobble out of
		// step.
		xWobble = Random.Range(0, wobbleAmount);
		zWobble = Random.Range(0, wobbleAmount);
		
		// Seeds lastPosition; a saucer shot before it has moved falls straight down (StartCrashing).
		lastPosition = transform.position;
		
		health = startingHealth;

		flySound = JalvazoAudio.PlayFollow("UFOFlying", transform);
	}

public bool
Tick
() {
		
		// Damage resets timeSinceDamage, so two units of FunkyTimer.funkyTime without a hit hide
		// the bar.
		if (showingHealthBar) {
			timeSinceDamage += FunkyTimer.funkyTime;
			if (timeSinceDamage >= 2f) {
				hideHealthBar();
			}
		}
		//	Behave according to current state
		if (state == UfoState.MovingToCow) {
			// If the cow dies or becomes untargetable en route, the saucer looks for another and
			// restarts from speed zero, or heads home if none is free.
			if (myCow == null || myCow.isDead() || !myCow.isTargetable()) {
				FindAlternateTarget();
				currActualSpeed = 0;
			}
			else {
				Vector3 targetPos = myCow.transform.position;
				targetPos.y = hoverHeight;
				lastPosition = transform.position;

				currActualSpeed = Mathf.MoveTowards(currActualSpeed, standardSpeed, Time.deltaTime*3);
				transform.position = Vector3.MoveTowards(transform.position, targetPos, currActualSpeed*Time.deltaTime);

				//	If we got close enough to the cow, start abduction
				if (FunkyEx.XZDist(transform.position, myCow.transform.position) < 2f) {
					if (flySound != null && flySound.ActingVariation != null) {
						flySound.ActingVariation.Stop();
						flySound = null;
					}
					JalvazoAudio.PlayAndForget("CowUFO", myCow.transform);
					myCow.creepState = CreepState.BeingAbducted;
					myCow.stopAnim();
					state = UfoState.AbductingCow;
					beamSound = JalvazoAudio.PlayFollow("TractorBeam", transform);
					tractorBeam.SetActive(true);
					// The beam is detached and given identity rotation so it stands upright over
					// the cow at height 4 while the saucer keeps tilting.
					tractorBeam.transform.parent = null;
					tractorBeam.transform.rotation = Quaternion.identity;
					tractorBeam.transform.position = new Vector3(myCow.transform.position.x, 
						4, myCow.transform.position.z);
					currActualSpeed = 0;
				}
			}
		}
		else if (state == UfoState.AbductingCow) {
			//	If somehow our target cow is destroyed, stop the abduction and move back to Portal
			if (myCow == null) { 
				// Returning false here also skips the wobble at the bottom of Tick for this frame.
				state = UfoState.ReturningToPortal;
				tractorBeam.SetActive(false);
				tractorBeam.transform.parent = transform;
				if (beamSound != null && beamSound.ActingVariation != null) {
					beamSound.ActingVariation.Stop();
					beamSound = null;
				}
				return false;
			}
			
			//	Otherwise, hover above the cow to let it get pulled up
			Vector3 targetPos = myCow.transform.position;
			targetPos.y = hoverHeight;
			currActualSpeed = Mathf.MoveTowards(currActualSpeed, standardSpeed, Time.deltaTime*3);
			transform.position = Vector3.MoveTowards(transform.position, targetPos, currActualSpeed*Time.deltaTime);
			
			//	Make the tractor beam ripple
			tractorBeam.renderer.material.SetTextureOffset("_MainTex", new Vector2(Random.value,0));
			
			//	Since cows technically have physics, once they're pulled off the ground they'll start to fall.
			//	Here, we move them toward the target position
			myCow.blobShadow.gameObject.SetActive(false);
			// The cow is pulled at abductSpeed toward a point hoverHeight - cowHoverHeight below
			// the saucer, which is 2 units with the defaults.
			myCow.transform.position = Vector3.MoveTowards(myCow.transform.position, 
				transform.position - new Vector3(0, hoverHeight-cowHoverHeight, 0),				
				Time.deltaTime * abductSpeed);

			//	Once we've reached our target height, start returning to spawn point
			if (Mathf.Abs(transform.position.y - myCow.transform.position.y - (hoverHeight - cowHoverHeight)) < 0.2f) {
				// Reached when the vertical gap is within 0.2 of that offset: a saucer at y 8 and
				// a cow at 6.1 give |8 - 6.1 - 2| = 0.1, which ends the abduction.
				state = UfoState.ReturningToPortal;
				tractorBeam.SetActive(false);
				tractorBeam.transform.parent = transform;
				if (beamSound != null && beamSound.ActingVariation != null) {
					beamSound.ActingVariation.Stop();
					beamSound = null;
				}
			}
		}
		else if (state == UfoState.ReturningToPortal) {
			if (flySound == null) {
				flySound = JalvazoAudio.PlayFollow("UFOFlying", transform);
			}
			lastPosition = transform.position;
			// The move home uses abductSpeed directly; currActualSpeed still ramps, so MovingToCow
			// resumes from that speed if a new cow turns up on the way.
			currActualSpeed = Mathf.MoveTowards(currActualSpeed, abductSpeed, Time.deltaTime*3);
			transform.position = Vector3.MoveTowards(transform.position, 
				mySpawnPoint.transform.position, 
				abductSpeed*Time.deltaTime);

			if (myCow != null) {
				myCow.transform.position = transform.position - new Vector3(0, hoverHeight-cowHoverHeight, 0);
			}
			else {
				// Without a cow the saucer retries every frame on the way home and turns back as
				// soon as one is free.
				FindAlternateTarget();
				if (myCow != null) {
					state = UfoState.MovingToCow;
				}
			}

			// Within 1 unit of the spawn point the carried cow, if any, is abducted, and the
			// saucer removes itself and returns true.
			if (Vector3.Distance(transform.position, mySpawnPoint.transform.position) < 1) {
				if (flySound != null && flySound.ActingVariation != null) {
					flySound.ActingVariation.Stop();
					flySound = null;
				}

				if (myCow != null) {
					myCow.GetAbducted();
				}
				GameManager.instance.ufos.Remove(this);

				Destroy(gameObject);
				return true;				
			}
		}

		//	If we're dying from flak etc.
		if (state == UfoState.Dying) {
			// The flight and beam loops are stopped and nulled, so on later frames these checks do
			// nothing.
			if (flySound != null && flySound.ActingVariation != null) {
					flySound.ActingVariation.Stop();
					flySound = null;
				}
				if (beamSound != null && beamSound.ActingVariation != null) {
					beamSound.ActingVariation.Stop();
					beamSound = null;
				}
			transform.position += crashVelocity*Time.deltaTime;

			// The wobble grows while falling, by 0.1 speed and 5 amplitude per second; the tilt is
			// twice wobbleAmount, so the default 30 degrees becomes 50 after two seconds.
			wobbleSpeed += Time.deltaTime*0.1f;
			wobbleAmount += Time.deltaTime*5f;
			transform.eulerAngles = 
				new Vector3( Mathf.Sin((Time.time + xWobble) * wobbleSpeed) * wobbleAmount*2 ,
						    	transform.eulerAngles.y + rotateSpeed*Time.deltaTime,
						     Mathf.Sin((Time.time + zWobble) * wobbleSpeed) * wobbleAmount*2 );
			
			if (transform.position.y <= 0.5f) {
				StatTracker.destroyUFO();
				
				Vector3 end = transform.position;
			    end.y = 0;	    	
		    	GameManager.instance.particlePlayer.playParticleEffect(deathParticle, end);

				GameManager.instance.ufos.Remove(this);

				// Reparenting the beam, which may still be detached, makes Destroy remove it along
				// with the saucer.
				tractorBeam.transform.parent = transform;
				tractorBeam.SetActive(false);
				if (beamSound != null && beamSound.ActingVariation != null) {
					beamSound.ActingVariation.Stop();
					beamSound = null;
				}
				if (alarmSound != null && alarmSound.ActingVariation != null) {
					alarmSound.ActingVariation.Stop();
					alarmSound = null;
				}
				if (shakeSound != null && shakeSound.ActingVariation != null) {
					shakeSound.ActingVariation.Stop();
					shakeSound = null;
				}
				JalvazoAudio.PlayAndForget("UFOCrashIntoGround", transform.position);
				JalvazoAudio.PlayAndForget("UFOExplosion", transform.position);
				Destroy(gameObject);
				return true;
			}
		}
		else {
			// Normal flight tilts around x and z on sine waves with the random phases and spins
			// around y at rotateSpeed degrees per second.
			transform.eulerAngles = 
				new Vector3( Mathf.Sin((Time.time + xWobble) * wobbleSpeed) * wobbleAmount*2 ,
						    	transform.eulerAngles.y + rotateSpeed*Time.deltaTime,
						     Mathf.Sin((Time.time + zWobble) * wobbleSpeed) * wobbleAmount*2 );
		}
		return false;
	}

private void
FindAlternateTarget
() {
		//	If our target got destroyed while we're en route, find a new one
		myCow = mySpawnPoint.GetCow(spawnType);
		// When no cow is free myCow stays null, and ReturningToPortal keeps calling this method
		// every frame.
		if (myCow == null) { //No available cows, go back
			state = UfoState.ReturningToPortal;
		}
		else {
			myCow.targetedBy = this;
		}
	}

public override bool
Damage
(float dmg) {
		health -= dmg;
		// The clamp makes the exact zero test below reliable. Once at zero, every further hit also
		// returns true, but no branch matches Dying, so the crash does not start again.
		health = Mathf.Clamp(health, 0, 9999f);
		showHealthBar();
		timeSinceDamage = 0.0f;
		//	If our shields run out, crash
		if (health == 0) {
			//	Go into dying behavior
			if (state == UfoState.MovingToCow) {
				StartCrashing();
			}
			//	Classic drop-behavior
			else if (state == UfoState.AbductingCow) {
				// A cow still being lifted goes back to its path, and the beam is hidden and
				// reparented before the fall.
				myCow.creepState = CreepState.BeingReturnedToPath;
				tractorBeam.SetActive(false);
				tractorBeam.transform.parent = transform;
				StartCrashing();
			}
			//	The cow is already pulled up, drop it
			else if (state == UfoState.ReturningToPortal) {
				if (myCow != null) {
					myCow.creepState = CreepState.BeingDropped;
				}
				StartCrashing();
			}
			return true;
		}
		return false;
	}

private void
StartCrashing
() {
		// Releasing the cow lets GetCow pick it for another saucer.
		if (myCow != null) {
			myCow.targetedBy = null;
		}

		// Raising lastPosition by 0.65 of the distance moved tilts the fall downward: after a 1
		// unit move along x, vel is (1, -0.65, 0), which is normalized and scaled to about (4.19,
		// -2.72, 0).
		lastPosition.y+= Vector3.Distance(transform.position, lastPosition) * 0.65f;
		Vector3 vel = transform.position - lastPosition;
		crashVelocity = vel.normalized;
		crashVelocity *= 5f;
		// A saucer that climbed or stood still since lastPosition falls straight down instead.
		if (crashVelocity.y >= 0) crashVelocity = Vector3.down*5f;

		state = UfoState.Dying;
		dyingParticle.SetActive(true);
		// Alarm and shake loops run until Tick stops them on impact; OnDestroy stops anything
		// still playing on the transform.
		alarmSound = JalvazoAudio.PlayFollow("UFOAlarm", transform);
		shakeSound = JalvazoAudio.PlayFollow("UFOShaking", transform);
	}

override protected void
OnDestroy
() {
		base.OnDestroy();
		MasterAudio.StopAllSoundsOfTransform(transform);
	}

}
