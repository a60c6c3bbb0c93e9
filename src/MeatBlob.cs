/*
 * Pooled meat drop that falls with physics, freezes once it settles, and can be clicked for meat
 * and murderbux until it rots. Tick settles it, blinks and darkens it over stayTime, and on expiry
 * spawns a death cloud and returns it to the pool. OnMouseClick pays out only within rottenTime.
 * Expiry and collection both reset the physics state before ReturnToPool, so a reused blob starts
 * out alike.
 */
using UnityEngine;

public class MeatBlob : PooledObject {
	
	[System.NonSerialized]
	public float startTime;
	public int meatValue;
	public int murderbuxValue;
	
	[System.NonSerialized]
	public Rigidbody rb;
	public BoxCollider boxCollider;
	public SphereCollider pickUpCollider;
	public bool onMeatmobile;
	
	
	public float rottenTime = 5f; //anything picked up past this mark doesn't give murderbux
	public float stayTime = 10f;
	
	public float explosiveForce = 170f;
	public float explosionRadius = 3.5f;
	
	public string rottenParticleEffect = "deathCloud";
	
	private bool physicsOn = true;
	private float timeSinceMoved = 0f;
	
	private float lastY = 0f;
	
	void Awake() {
		rb = rigidbody;
		rb.useGravity = false;
		boxCollider.enabled = false;
		pickUpCollider.enabled = false;
		
		// With DoctorDoogie both timers double, e.g. rottenTime 5 becomes 10 and stayTime 10
		// becomes 20.
		if ( PersistentData.data.DoctorDoogie ) {
			rottenTime *= 2f;
			stayTime *= 2f;
		}
		
		onMeatmobile = false;
		
		lastY = transform.position.y;
	}
	
	public override void Tick() {
		
		float y = transform.position.y;
		
		// Settles at y 0.1 or below, or below 1 once it has moved less than 1 unit per second
		// vertically for a total of 0.5 seconds of funkyTime.
		if ( physicsOn && y <= 0.1f ) {
			stopPhysics();
		} else if ( physicsOn && y <= 1f ) {
			float yDiff = Mathf.Abs( y - lastY );
			
			if ( yDiff > 1f * Time.deltaTime ) {
				lastY = y;
				timeSinceMoved = 0;
			} else {
				timeSinceMoved += FunkyTimer.funkyTime;
				
				if ( timeSinceMoved >= 0.5f ) {
					stopPhysics();
				}
			}
		}
		
		// During the last second the renderer toggles every tick, making the blob blink.
		if ( Time.time - startTime > ( stayTime - 1f ) ) {
			renderer.enabled = !renderer.enabled;
		}
		
		// Darkens linearly: halfway through stayTime the colour is mid grey.
		renderer.material.color = Color.Lerp( Color.white, Color.black, ( Time.time - startTime ) / stayTime );
		
		if ( Time.time - startTime > stayTime ) {
			rb.useGravity = false;
			boxCollider.enabled = false;
			pickUpCollider.enabled = false;
			// Restores physics and collision detection for the next use of this pooled object.
			physicsOn = rb.detectCollisions = true;
			inPlay = false;
			GameManager.instance.meatBlobs.Remove( this );
			
			// The cloud sits at ground level and is ticked by the pool manager from its own
			// startTime.
			DeathCloud foggy = PoolManager.p.SpawnPooledObject( rottenParticleEffect, new Vector3( transform.position.x, 0, transform.position.z ), Quaternion.identity ) as DeathCloud;
			foggy.transform.parent = null;
			foggy.transform.localScale = new Vector3( 3f, 3f, 3f );
			foggy.inPlay = true;
			
			PoolManager.p.tickingObjects.Add( foggy );
			
			foggy.startTime = Time.time;
			
			ReturnToPool();
		}
	}
	
	public void OnMouseClick() {
		// A rotten click gives no meat or murderbux and leaves the blob in play.
		if ( Time.time - startTime > rottenTime ) {
			OverlayManager.m.SpawnMurderbuxPopup( Language.Get("rotten!","General Strings"), transform.position, Color.yellow );
			JalvazoAudio.PlayAndForget( "MeatletCollect", transform.position );
		} else {
			successfulCollect();
		}
	}
	
	public void successfulCollect() {
		GameManager.instance.MeatTransaction( transform.position, meatValue );
		GameManager.instance.MurderbuxTransaction( transform.position + new Vector3( 0, 1, 0 ), murderbuxValue );
		GameManager.instance.meatBlobs.Remove( this );
		
		
		rb.useGravity = false;
		boxCollider.enabled = false;
		pickUpCollider.enabled = false;
		physicsOn = rb.detectCollisions = true;
		inPlay = false;
		
		JalvazoAudio.PlayAndForget( "MeatletCollect", transform.position );
		ReturnToPool();
	}
	
	
	public void stopPhysics() {
		physicsOn = false;
	    rb.detectCollisions = false;
		rb.useGravity = false;
		boxCollider.enabled = false;
		
		// After settling, only the pick-up collider stays enabled.
		pickUpCollider.enabled = true;
		
		rb.velocity = Vector3.zero;
		rb.angularVelocity = Vector3.zero;
	}
	
	void OnCollisionEnter( Collision collisionInfo ) {
		if ( physicsOn && collisionInfo.collider.gameObject.layer == LayerMasks.groundLayer ) {
			stopPhysics();
		}
	}
}
