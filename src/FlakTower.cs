/*
 * Tower that fires at flak targets, turning a two-axis turret toward the current one and steering
 * its own pooled projectiles each tick. Tick drives everything: it aims the chevron and turret,
 * then runs a two-step firing cycle in which one tick sets shootingTarget and a later tick calls
 * AttackFlakTarget, and then moves every active projectile toward its target and applies damage on
 * arrival. AttackFlakTarget plays the shot sound for the current level, stamps lastShotTime and
 * asks GetProjectileOrigin for the next muzzle, which cycles through that level's origin list.
 * lastFlakTarget is the state shared by aiming, firing and projectile creation.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlakTower : Tower {

	/// <summary>
	/// Held across ticks until reselected, so it may refer to a destroyed object, which the
	/// implicit bool checks catch.
	/// </summary>
	private FlakTarget lastFlakTarget;
	
	public List<Transform> projectileOrigins1;
	public List<Transform> projectileOrigins2;
	public List<Transform> projectileOrigins3;
	
	public Transform yRotator;
	public Transform xRotator;
	
	public string muzzleFlashGunParticle;
	public string muzzleFlashMissileParticle;
	
	public string missileProjectileType;
	
	/// <summary>
	/// Shared by all three levels; starting at -1 makes the first increment land on index 0.
	/// </summary>
	private int lastProjectileOriginIndex = -1;
	
	public override void Tick() {
		if ( chevronOrigin ) {
			// Faces the camera, then the next line keeps only the yaw, turned by 90 degrees, so
			// the chevron stays upright.
			chevronOrigin.LookAt( GameManager.instance.gameCamera.transform.position );
			chevronOrigin.transform.localEulerAngles = new Vector3( 0, chevronOrigin.transform.localEulerAngles.y + 90, 0 );
		}
		
		// The is test still passes for a destroyed Unity object, so the bool check that follows is
		// what rules it out; a Dying ufo is no longer tracked.
		if ( lastFlakTarget is Ufo && lastFlakTarget && ( lastFlakTarget as Ufo ).state != Ufo.UfoState.Dying ) {
			// Eases toward the target at a rate of 4 per second of frame time; the next line then
			// drops every local angle but z, so this part turns about one axis only.
			yRotator.rotation = Quaternion.Lerp( yRotator.rotation,
						   						 Quaternion.LookRotation( lastFlakTarget.transform.position - yRotator.position ),
						   						 Time.deltaTime * 4f );
			yRotator.localEulerAngles = new Vector3( 0, 0, yRotator.localEulerAngles.z );
			
			xRotator.rotation = Quaternion.Lerp( xRotator.rotation,
						   						 Quaternion.LookRotation( lastFlakTarget.transform.position - xRotator.position ),
						   						 Time.deltaTime * 4f );
			// Keeps only the local x angle, so this part supplies the pitch.
			xRotator.localEulerAngles = new Vector3( xRotator.localEulerAngles.x, 0, 0 );
		}
		
		// Same tracking for drones, stopped once a drone is Dying.
		if ( lastFlakTarget is ProtesterDrone && lastFlakTarget && ( lastFlakTarget as ProtesterDrone ).state != ProtesterDrone.DroneState.Dying ) {
			yRotator.rotation = Quaternion.Lerp( yRotator.rotation,
						   						 Quaternion.LookRotation( lastFlakTarget.transform.position - yRotator.position ),
						   						 Time.deltaTime * 4f );
			yRotator.localEulerAngles = new Vector3( 0, 0, yRotator.localEulerAngles.z );
			
			xRotator.rotation = Quaternion.Lerp( xRotator.rotation,
						   						 Quaternion.LookRotation( lastFlakTarget.transform.position - xRotator.position ),
						   						 Time.deltaTime * 4f );
			xRotator.localEulerAngles = new Vector3( xRotator.localEulerAngles.x, 0, 0 );
		}
		
		
		if ( !isShutdown ) {
			if ( shootingTarget ) { // if we're already shooting a target, ignore new orders and proceed to shoot the target
				if ( lastFlakTarget ) {
					AttackFlakTarget();
					shootingTarget = false;
				} else {
					shootingTarget = false; // interrupt in middle of rotating toward target; start over on next cycle
				}
			} else if ( Time.time - lastShotTime >= CurrSettings.shotInterval ) {
				List<FlakTarget> targetsInRange = GameManager.instance.GetFlakTargetsInRange( transform.position, CurrSettings.range );
				
				// The target is only reselected in LockUntilOutOfRange mode. In any other mode lastFlakTarget
				// keeps whatever it last held.
				if ( CurrSettings.targetingMode == TowerSettings.TargetingMode.LockUntilOutOfRange ) {
					if ( targetsInRange.Contains(lastFlakTarget) ) {
						// target is already locked, keep it
					} else if ( targetsInRange.Count > 0 ) {
						// Index 0 is whatever order GetFlakTargetsInRange returns; nothing is
						// sorted here.
						lastFlakTarget = targetsInRange[0];
					} else {
						lastFlakTarget = null;
					}
				}
				
				if ( lastFlakTarget ) {
					shootingTarget = true; // begin the firing protocol
				}
			}
		}
		
		
		// Walks by index because hits remove entries; each removal is followed by p-- so the
		// element that slid into slot p is not skipped.
		for ( int p = 0; p < activeProjectiles.Count; p++ ) {
			// A destroyed target compares equal to null under Unity's overloaded equality, which
			// sends its projectile to the else branch.
			if ( activeProjectiles[p].flakTarget != null ) {
				// Homes on the target's current position at shotSpeed units per second, so a
				// moving target is followed rather than led.
				activeProjectiles[p].projectile.transform.position = Vector3.MoveTowards( activeProjectiles[p].projectile.transform.position, activeProjectiles[p].flakTarget.transform.position, Time.deltaTime * CurrSettings.shotSpeed);
				activeProjectiles[p].projectile.transform.LookAt( activeProjectiles[p].flakTarget.transform.position );
				
				// A projectile counts as arrived within 0.3 units.
				if ( Vector3.Distance( activeProjectiles[p].projectile.transform.position, activeProjectiles[p].flakTarget.transform.position ) < 0.3f ) {
					// when projectiles hit the destination, play the relevant effect and damage the target
					bool downed = activeProjectiles[p].flakTarget.Damage( CurrSettings.damagePerShot );
					// Impact effect and sound play only when Damage reports the target as not
					// downed.
					if ( !downed && CurrSettings.projectileImpactEffect != string.Empty ) {
						GameManager.instance.particlePlayer.playParticleEffect( CurrSettings.projectileImpactEffect, activeProjectiles[p].flakTarget.transform, 0 );
					}
					
					if ( !downed && CurrSettings.projectileImpactSound != string.Empty ) {
						JalvazoAudio.PlayAndForget( CurrSettings.projectileImpactSound, activeProjectiles[p].flakTarget.transform );
					}
					
					activeProjectiles[p].projectile.ReturnToPool();
					activeProjectiles.Remove( activeProjectiles[p] );
					p--;
				}
			} else { // creep disappeared while projectile was in flight, nothing to do but remove it
				activeProjectiles[p].projectile.ReturnToPool();
				activeProjectiles.Remove( activeProjectiles[p] );
				p--;
			}
		}
		
		if ( radialMenu != null ) {
			radialMenu.Tick();
		}
	}
	
	private void AttackFlakTarget() {
		if ( lastFlakTarget == null ) {
			return;
		}
		
		// Only levels 1 to 3 have a shot sound; any other level fires silently.
		if ( currentLevel == 1 ) {
			if ( !string.IsNullOrEmpty( shootSound1 ) ) {
				JalvazoAudio.PlayAndForget( shootSound1, transform.position );
			}
		} else if ( currentLevel == 2 ) {
			if ( !string.IsNullOrEmpty( shootSound2 ) ) {
				JalvazoAudio.PlayAndForget( shootSound2, transform.position );
			}
		} else if ( currentLevel == 3 ) {
			if ( !string.IsNullOrEmpty( shootSound3 ) ) {
				JalvazoAudio.PlayAndForget( shootSound3, transform.position );
			}
		}
		
		// The shot interval checked in Tick is measured from this moment, not from when the target
		// was chosen.
		lastShotTime = Time.time;
		
		ActiveProjectile newProj = new ActiveProjectile() {
			damage = CurrSettings.damagePerShot,
			damageType = CurrSettings.damageType,
			flakTarget = lastFlakTarget
		};
		
		// Level 3 fires missileProjectileType, other levels projectileType; GetProjectileOrigin
		// also plays the muzzle flash as a side effect.
		newProj.projectile = PoolManager.p.SpawnPooledObject( ( currentLevel == 3 ? missileProjectileType : projectileType ), GetProjectileOrigin(), Quaternion.identity );
		newProj.projectile.transform.localScale = Vector3.one * 60;
		
		newProj.attackTime = Time.time;
		
		activeProjectiles.Add( newProj );
	}
	
	private Vector3 GetProjectileOrigin() {
		// Advances before the bounds check, so it wraps: with 2 origins the sequence is 0, 1, 0,
		// 1, and an index left over from another level's longer list resets to 0.
		lastProjectileOriginIndex++;
		
		if ( currentLevel == 1 ) { // wood tower
			if ( lastProjectileOriginIndex >= projectileOrigins1.Count ) {
				lastProjectileOriginIndex = 0;
			}
			
			// Expects the muzzle's great-grandparent to carry an Animation component.
			projectileOrigins1[lastProjectileOriginIndex].parent.parent.parent.animation.Play();
			
			GameManager.instance.particlePlayer.playParticleEffect( muzzleFlashGunParticle, projectileOrigins1[lastProjectileOriginIndex], 0 );
			
			return projectileOrigins1[lastProjectileOriginIndex].position;
		} else if ( currentLevel == 2 ) { // stone tower
			if ( lastProjectileOriginIndex >= projectileOrigins2.Count ) {
				lastProjectileOriginIndex = 0;
			}
			
			projectileOrigins2[lastProjectileOriginIndex].parent.parent.parent.animation.Play();
			
			GameManager.instance.particlePlayer.playParticleEffect( muzzleFlashGunParticle, projectileOrigins2[lastProjectileOriginIndex], 0 );
			
			return projectileOrigins2[lastProjectileOriginIndex].position;
		}
					  
		// else we're going to assume level 3
		if ( lastProjectileOriginIndex >= projectileOrigins3.Count ) {
			lastProjectileOriginIndex = 0;
		}
		
		// Level 3 plays only the missile flash, with no animation call.
		GameManager.instance.particlePlayer.playParticleEffect( muzzleFlashMissileParticle, projectileOrigins3[lastProjectileOriginIndex], 0 );
		
		return projectileOrigins3[lastProjectileOriginIndex].position;
	}
	
	/// <summary>
	/// Adds nothing to the base behaviour.
	/// </summary>
	public override void SetVisualMode( int setting ) {
		base.SetVisualMode( setting );
	}
}
