/*
 * Tower whose gun turns in yaw toward its creep target and fires once it faces within 10 degrees.
 */
using UnityEngine;

public class HormonesTower : Tower {
	
	public override void RotateTurretCannon() {
		if ( lastTarget == null ) {
			return;
		}
		
		Vector3 target = lastTarget.projectileTarget.position;
		// Flattening the target to the gun's height keeps the turn horizontal.
		target.y = gunModels[0].transform.parent.position.y;
		
		gunModels[0].transform.parent.rotation = Quaternion.Lerp( gunModels[0].transform.parent.rotation,
																 Quaternion.LookRotation( target - gunModels[0].transform.parent.position ),
																 Time.deltaTime * 6f );
		
		if ( Quaternion.Angle( gunModels[0].transform.parent.rotation, Quaternion.LookRotation( target - gunModels[0].transform.parent.position ) ) < 10f ) {
			AttackCreep();
			shootingTarget = false;
		}
	}
	
}
