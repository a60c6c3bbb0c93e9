/*
 * Base target for flak fire that keeps health and a health overlay spawned on first use; the base
 * Damage ignores the amount and reports false.
 */
using UnityEngine;

public class FlakTarget : MonoBehaviour {

	public float health = 30f;
	public float startingHealth = 30f;
	
	[System.NonSerialized]
	public float sortingRange;
	
	public EnemyHealthOverlay healthOverlay;
	protected float timeSinceDamage;
	protected bool showingHealthBar;
	protected const float timeToHideHealth = 2f;

	public virtual bool Damage( float dmg ) {
		
		return false;
	}
	
	public virtual void showHealthBar() {
		if ( healthOverlay == null ) {
			// The overlay is spawned only on the first show and reused afterwards.
			healthOverlay = OverlayManager.m.SpawnEnemyHealthOverlay( transform );
		}
		
		// Example: health 15 of startingHealth 30 shows 0.5.
		healthOverlay.SetHealthPercentage( health / startingHealth );
		healthOverlay.showHealthBar();
		
		showingHealthBar = true;
	}
	
	public virtual void hideHealthBar() {
		if ( healthOverlay != null ) {
			healthOverlay.hideHealthBar();
		}
		
		showingHealthBar = false;
	}
	
	protected virtual void OnDestroy() {
		if ( healthOverlay != null ) {
			// Hands the overlay back to the pool before deactivating it.
			healthOverlay.GetComponent<PooledObject>().ReturnToPool();
			healthOverlay.gameObject.SetActive( false );
		}
	}
	
}
