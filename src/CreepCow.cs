/*
 * Handles the cow's feeding each call. In pasture it passes food to ApplyDamage, and in water it
 * passes drink, both scaled by frame time, and each case spawns one particle; only pasture fires a
 * tutorial. The second half releases particles that no longer match the environment or belong to a
 * dead cow.
 */
using UnityEngine;

/// <summary>
/// Cow creep.
/// </summary>
public class CreepCow : Creep {
	private GameObject nomParticle;
	private GameObject drinkParticle;
	public float foodPerSecondInPasture = 0.5f;
	
	#region ClassSpecificActions
	public override void ClassSpecificAction() {
		if (currentEnvironment == CreepEnvironment.Pasture) {
			ApplyDamage(foodPerSecondInPasture * Time.deltaTime, DamageTypes.Food);
			
			if (null == nomParticle) {
				nomParticle = GameManager.instance.particlePlayer.playParticleEffect("nomnomCow", transform);
			}
			
			if (LevelTutorials.instance != null) {
				LevelTutorials.triggerTutorial(LevelTutorials.TutorialTriggers.cowEntersFood, this.transform);
			}
		}
		else if (currentEnvironment == CreepEnvironment.Water) {
			ApplyDamage(settings.drinkPerSecondInWater * Time.deltaTime, DamageTypes.Drink);
			
			if (null == drinkParticle) {
				drinkParticle = GameManager.instance.particlePlayer.playParticleEffect("drinkCow", transform);
			}
		}
		
		bool dead = isDead();
		
		if (null != nomParticle) {
			if (currentEnvironment != CreepEnvironment.Pasture || dead) {
				// Deactivating hands the effect back to its pool, and clearing the field lets the
				// next visit spawn a fresh one.
				nomParticle.GetComponent<PooledParticle>().Deactivate();
				nomParticle = null;
			}
		}
		if (null != drinkParticle) {
			if (currentEnvironment != CreepEnvironment.Water || dead) {
				drinkParticle.GetComponent<PooledParticle>().Deactivate();
				drinkParticle = null;
			}
		}
	}
	#endregion
}
