using UnityEngine;

public class CornTower : Tower {

	/// <summary>
	/// Turns the gun's parent toward the last target in the horizontal plane, easing by
	/// Time.deltaTime×6 each call, and attacks once it is within 10 degrees of facing it.
	/// </summary>
	override public void RotateTurretCannon () {
		if (lastTarget == null) {
			return;
		}

		Vector3 tp = lastTarget.projectileTarget.position;
		tp.y = gunModels[0].transform.parent.position.y;

		gunModels[0].transform.parent.rotation = Quaternion.Lerp(gunModels[0].transform.parent.rotation, Quaternion.LookRotation(tp - gunModels[0].transform.parent.position), Time.deltaTime * 6f);
		
		if (Quaternion.Angle(gunModels[0].transform.parent.rotation, Quaternion.LookRotation(tp - gunModels[0].transform.parent.position)) < 10f) {
			AttackCreep();
			shootingTarget = false;
		}
	}
}
