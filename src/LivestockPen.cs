/*
 * Pen that captures creeps of its own path, lets them wander inside its collider bounds for a
 * fixed time, and then puts them back on the path at the spline point nearest exitPoint.
 * Initialize must run first: it creates the lists, finds that exit point and starts the lifetime,
 * and Update does nothing until it has. OnTriggerEnter admits creeps, and TickCreep takes one
 * creep per call, moving it or releasing it. gotMyCreps and entryTimes are parallel lists kept at
 * matching indexes.
 */
using UnityEngine;
using System.Collections.Generic;

public class LivestockPen : MonoBehaviour {

	public float timeToStayInPen = 10f;
	public List<Creep> gotMyCreps;
	public List<float> entryTimes;
	
	public Vector3 exitPoint;
	private int exitSplineIndex;
	private float exitSplinePoint;
	
	public CreepPath myPath;
	
	/// <summary>
	/// Never cleared, so a creep can enter this pen only once.
	/// </summary>
	private List<Creep> wasAlreadyInPen;
	
	private float lifetime;
	private bool isInit = false;
	
	public void Initialize() {
		gotMyCreps = new List<Creep>();
		entryTimes = new List<float>();
		
		wasAlreadyInPen = new List<Creep>();
		
		int foundIndex = -1;
		float foundDist = 10000000000f;
		
		// Picks the spline whose closest sampled point lies nearest exitPoint; the parameter is
		// then recomputed for that spline.
		for ( int s = 0; s < myPath.splines.Length; s++ ) {
			float fp1 = myPath.splines[s].GetClosestPointParam( exitPoint, 5, 0f, 1f, 0.01f );
			Vector3 testPoint = myPath.splines[s].GetPositionOnSpline( fp1 );
			
			float dist = Vector3.Distance( exitPoint, testPoint );
			
			if ( dist < foundDist ) {
				foundDist = dist;
				foundIndex = s;
			}
		}
		
		exitSplineIndex = foundIndex;
		exitSplinePoint = myPath.splines[foundIndex].GetClosestPointParam( exitPoint, 5, 0f, 1f, 0.01f );
		
		lifetime = PersistentData.data.penLifetime;
		
		isInit = true;
	}

	void OnTriggerEnter( Collider collider ) {
		CreepMesh hitCreepMesh = collider.GetComponent<CreepMesh>();
		
		if ( hitCreepMesh ) {
			Creep hitCreep = hitCreepMesh.myCreep;
			
			if ( hitCreep && !wasAlreadyInPen.Contains( hitCreep ) && hitCreep.myPath == myPath ) {
				gotMyCreps.Add( hitCreep );
				entryTimes.Add( Time.time );
				wasAlreadyInPen.Add( hitCreep );
				
				hitCreep.creepState = CreepState.InOuterPen;
				
				hitCreep.myPen = this;
			}
		}
	}
	
	private float maxAngleChange = 60f;
	private float lastRandomChange = 0;
	void Update() {
		// Lifetime counts down only while the time scale is above 0.3.
		if ( isInit && Time.timeScale > 0.3f ) {
			lifetime -= Time.deltaTime;
			
			// An expired pen stays until its last creep has left.
			if ( lifetime <= 0f && gotMyCreps.Count == 0 ) {
				JalvazoAudio.PlayAndForget( "HUDRemoveHoldingPen" );
				JalvazoAudio.PlayAndForget( "RemoveHoldingPen", transform.position );
				
				Destroy( gameObject );
			}
		}
	}
	
	public void TickCreep( Creep c ) {
		int foundIndex = gotMyCreps.IndexOf( c );
		
		// Example: entering at 5.0 with timeToStayInPen 10, the creep is released on the first
		// call after 15.0.
		if ( Time.time - entryTimes[foundIndex] > timeToStayInPen ) {
			c.currSpline = exitSplineIndex;
			// Setting the exit spline and parameter is what returns the creep to the path nearest
			// exitPoint.
			c.pointOnSpline = exitSplinePoint;
			
			c.creepState = CreepState.BeingReturnedToPathFromPen;
			
			gotMyCreps.Remove( c );
			// Removing by the same index keeps both lists aligned.
			entryTimes.RemoveAt( foundIndex );
			return;
		}
		
		float spd = c.GetSpeed();
		float speedMod = c.getSpeedMod();
		float sp = spd * speedMod;
		
		float currAngle = c.transform.eulerAngles.y;
		
		// The next turn lies within maxAngleChange of the previous one, clamped to plus or minus
		// maxAngleChange; lastRandomChange is shared by every creep this pen ticks.
		float lowLim = lastRandomChange - maxAngleChange;
		float highLim = lastRandomChange + maxAngleChange;
		
		if ( highLim > maxAngleChange ) {
			highLim = maxAngleChange;
		}
		if ( lowLim < ( -1f * maxAngleChange ) ) {
			lowLim = -1f * maxAngleChange;
		}
		
		// Scaled by frame time before it is stored, so with a delta of 0.02 a turn is at most 1.2
		// degrees per tick.
		float newRandom = Random.Range( lowLim, highLim ) * Time.deltaTime;
		lastRandomChange = newRandom;
		
		currAngle += newRandom; 
		
		float prevDist = Vector3.Distance( c.transform.position, transform.position );
		
		float r=currAngle*Mathf.Deg2Rad;
		// Probes a distance of twice the speed ahead to see whether this heading stays inside the
		// pen.
		Vector3 movePos = new Vector3( Mathf.Sin(r), 0, Mathf.Cos(r) ) * sp * 2;
		Vector3 projectedPos = c.transform.position + movePos;
		
		float currDist = Vector3.Distance( projectedPos, transform.position );
		
		// Leaving the bounds: undo the random turn, probe 90 degrees to one side, turn at 150
		// degrees per second toward that side if it is closer to the centre or still inside,
		// otherwise the other way, and let speed decay.
		if ( !collider.bounds.Contains( projectedPos ) ) { 
			currAngle -= newRandom;
			
			r=( currAngle - 90) * Mathf.Deg2Rad;
			movePos = new Vector3( Mathf.Sin(r), 0, Mathf.Cos(r) ) * sp * 2;
			projectedPos = c.transform.position + movePos;
			
			float outerDist = Vector3.Distance( projectedPos, transform.position );
			
			bool whichDir = (  outerDist < currDist || collider.bounds.Contains( projectedPos ) );
			
			if ( whichDir ) {
				currAngle -= Time.deltaTime * 150;
			} else {
				currAngle += Time.deltaTime * 150;
			}
			
			speedMod -= Time.deltaTime * speedMod;
		} else {
			// Inside the bounds speed recovers by one per second up to a cap of 0.8.
			if ( speedMod < 0.8f ) {
				speedMod += Time.deltaTime;
			} else {
				speedMod = 0.8f;
			}
		}
		
		c.setSpeedMod( speedMod );
		spd *= speedMod;
		
		c.transform.eulerAngles = new Vector3( c.transform.eulerAngles.x, currAngle, c.transform.eulerAngles.z );
		
		r=currAngle * Mathf.Deg2Rad;
		Vector3 move = new Vector3( Mathf.Sin(r), 0, Mathf.Cos(r) ) * spd * Time.deltaTime;
		
		Vector3 newPos = c.transform.position + move;
		float newDist = Vector3.Distance( newPos, transform.position );
		
		// A step is taken only if it nears the pen centre or stays within bounds, so a creep
		// outside never drifts further out.
		if ( newDist < prevDist || collider.bounds.Contains( newPos ) ) {
			c.transform.position = newPos;
		}
		
	}
}
