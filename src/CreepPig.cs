/*
 * Handles the pig's feeding each call. In mud it passes food to ApplyDamage, and in water it
 * passes drink, both scaled by frame time, and each case has one particle effect; only mud fires a
 * tutorial. Particles are then released once the pig leaves their environment or is dead.
 */
using UnityEngine;

/// <summary>
/// Pig creep.
/// </summary>
public class CreepPig : Creep {
	private GameObject nomParticle;
	private GameObject drinkParticle;
	public float foodPerSecondInMud = 0.5f;
	
	#region ClassSpecificActions
	public override void ClassSpecificAction() {
		if (currentEnvironment == CreepEnvironment.Mud) {
			ApplyDamage(foodPerSecondInMud * Time.deltaTime, DamageTypes.Food);
			
			// The null check keeps a single effect alive for the whole stay instead of spawning
			// one per frame.
			if (null == nomParticle) {
				nomParticle = GameManager.instance.particlePlayer.playParticleEffect("nomnomPig", transform);
			}
			
			if (LevelTutorials.instance != null) {
				LevelTutorials.triggerTutorial(LevelTutorials.TutorialTriggers.pigEntersFood, this.transform);
			}
		}
		else if (currentEnvironment == CreepEnvironment.Water) {
			ApplyDamage(settings.drinkPerSecondInWater * Time.deltaTime, DamageTypes.Drink);
			
			if (null == drinkParticle) {
				drinkParticle = GameManager.instance.particlePlayer.playParticleEffect("drinkPig", transform);
			}
		}
		
		bool dead = isDead();
		
		if (null != nomParticle) {
			if (currentEnvironment != CreepEnvironment.Mud || dead) {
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
