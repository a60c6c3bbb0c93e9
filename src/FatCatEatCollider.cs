/*
 * Hands each creep mesh entering this trigger to ceo.tryToEat, with its creep and dupe flag.
 */
using UnityEngine;

public class FatCatEatCollider : MonoBehaviour {

	public FatCatCEO ceo;
	
	void OnTriggerEnter( Collider other ) {
		GameObject hitGo = other.gameObject;
		
		if ( hitGo ) {
			CreepMesh hitCreepMesh = hitGo.GetComponent<CreepMesh>();
			
			if ( hitCreepMesh ) {
				ceo.tryToEat( hitCreepMesh.myCreep, hitCreepMesh.isDupe );
			}
		}
	}
}
