/*
 * Drops a bomb under its own gravity while time runs above 0.3 timescale. Once it reaches height
 * 0, it gives FatBomb damage to each creep within 10 units, plays the explosion effect and sound,
 * and destroys itself. waitingToExplode keeps explode from running a second time.
 */
using System.Collections.Generic;
using UnityEngine;

public class FatBomb : MonoBehaviour
{
	
	private float velocity;
	public float gravity = -2f;
	
	private bool waitingToExplode = true;
	
	
	private void Awake()
	{
		this.velocity = 0f; //0 start!
		this.waitingToExplode = true;
	}
	
	private void Update()
	{
		if( waitingToExplode && Time.timeScale > 0.3f )
		{
			float yPos = this.transform.position.y;
			
			velocity += ( this.gravity ) * Time.deltaTime;

			yPos += velocity;
			this.transform.position = new Vector3( transform.position.x, yPos, transform.position.z );
			
			if( yPos <= 0 )
			{
				explode();
			}
		}
	}
	
	private void explode()
	{
		waitingToExplode = false;
		
		
		List<Creep> creepsInRange = new List<Creep>();
		for (var i = 0; i < GameManager.instance.creepsInPlay.Count; i++)
        {
            var theCreep = GameManager.instance.creepsInPlay[ i ];
			
			float distance = FunkyEx.XZDist( transform.position, theCreep.transform.position );
			// Distance ignores height, so a creep above or below the blast point still counts if
			// it is within 10 units horizontally.
			if( distance <= 10f )
			{
				
				creepsInRange.Add( theCreep );
			}
		}
		
		for (var i = 0; i < creepsInRange.Count; i++)
        {
		    var theCreep = creepsInRange[ i ];
			theCreep.ApplyDamage( 0, DamageTypes.FatBomb );
		}
		
		GameManager.instance.particlePlayer.playParticleEffect( "bombExplosion", transform.position );

		JalvazoAudio.PlayAndForget( "CornBombExplosion", transform.position );
		
		Destroy( gameObject );
	}
}
