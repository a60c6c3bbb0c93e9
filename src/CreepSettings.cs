/*
 * Holds one creep type's tuning values as a serializable plain class with no methods, so Unity can
 * edit and store them inline wherever an instance is a field; nothing here keeps the fields
 * consistent with each other.
 */
using UnityEngine;

[System.Serializable]
public class CreepSettings {

	//SPEEDS
	public float speed = 2f;
	
	public float plainsSpeed = 2f;
	public float pastureSpeed = 2f;
	public float mudSpeed = 2f;
	public float waterSpeed = 2f;

	public float drinkPerSecondInWater = 2f;

	public float maxHealth = 4f;
	public float maxHydration = 4f; // MAX HYDRATION

	public float timeBeforeLoseWeight = 3f;
	public float loseWeightRate = .2f;
	public float anorexicLoseWeightRate = .03f;

	public float dehydrationRate = .3f;

	public float startSize = 1f;

	/// <summary>
	/// startMaxSize and maxMaxSize are independent fields; nothing in this class keeps the start
	/// value at or below the maximum.
	/// </summary>
	public float startMaxSize = 1f;
	public float maxMaxSize = 4f;

	public float explosionBuffer = 0.5f;
	public Vector3 normalSize;
	public Vector3 bloatedSize;

	public float damagePerSecondWhenInfected = .25f;
	public float damagePerSecondWhenHungry = .2f;
	public float damagePerSecondWhenThirsty = .2f;

	public float tooFatDecayRate = .25f;

	public int maximumExtraLimbs = 3;
	public int valuePerExtraLimb = 20;

	/// <summary>
	/// These value fields have no initializer, so they stay 0 unless set in the inspector.
	/// </summary>
	public int skinnyValue;
	public int normalValue;
	public int largeValue;
	public int xlValue;

	public int meatPieceValue = 5;
	public int meatPieceBux = 5;

	public int skinnyValueMeat;
	public int normalValueMeat;
	public int largeValueMeat;
	public int xlValueMeat;

	public AnimationCurve meatPiecesAtPointOnCurve;

	public string meatType;
	public string penOpenSound;
	public string meatsplosionSound;
	
}
