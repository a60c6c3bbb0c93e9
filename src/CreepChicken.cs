/*
 * Handles the chicken's feeding each call. In plains it passes food to ApplyDamage, and in water
 * it passes drink, both scaled by frame time; each case starts one particle effect and fires a
 * tutorial trigger. Afterwards it releases any particle that no longer matches the environment or
 * belongs to a dead chicken.
 */
using UnityEngine;

/// <summary>
/// Chicken creep.
/// </summary>
public class CreepChicken : Creep {
	private GameObject nomParticle;
	private GameObject drinkParticle;
	public float foodPerSecondInPlains = 0.5f;
	
	#region ClassSpecificActions
	public override void ClassSpecificAction() {
		if (currentEnvironment == CreepEnvironment.Plains) {
			// The default 0.5 at 60 frames per second gives about 0.0083 per call, so the total
			// tracks seconds rather than frames.
			ApplyDamage(foodPerSecondInPlains * Time.deltaTime, DamageTypes.Food);
			
			if (null == nomParticle) {
				nomParticle = GameManager.instance.particlePlayer.playParticleEffect("nomnomChicken", transform);
			}
			
			if (LevelTutorials.instance != null) {
				LevelTutorials.triggerTutorial(LevelTutorials.TutorialTriggers.chickenEntersFood, this.transform);
			}
		}
		else if (currentEnvironment == CreepEnvironment.Water) {
			ApplyDamage(settings.drinkPerSecondInWater * Time.deltaTime, DamageTypes.Drink);
			
			if (null == drinkParticle) {
				drinkParticle = GameManager.instance.particlePlayer.playParticleEffect("drinkChicken", transform);
			}
			
			if (LevelTutorials.instance != null) {
				LevelTutorials.triggerTutorial(LevelTutorials.TutorialTriggers.chickenEntersWater, this.transform);
			}
		}
		
		// This is checked after the damage above, so a chicken killed during this call loses its
		// effects in the same call.
		bool dead = isDead();
		
		if (null != nomParticle) {
			if (currentEnvironment != CreepEnvironment.Plains || dead) {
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
