/*
 * Holds one tower type's tuning and applies the player's persistent upgrades to it. Each property
 * getter scales a base field by the PersistentData factor for the tower's damage type, and Init
 * writes those results back into the same fields, then applies the perk multipliers. Because Init
 * overwrites the base values, each further call on the same instance compounds the factors: a cost
 * factor of 0.8 turns 20 into 16, then 13.
 */
using UnityEngine;

[System.Serializable]
public class TowerSettings {

	public int buildCost =20;
	public float buildTime = 3f;
	public float removeTime = 1f;
	/// <summary>
	/// saleCost is not scaled by Init or by any getter.
	/// </summary>
	public int saleCost =20;

	public enum TargetingMode
	{
		LockUntilOutOfRange,
		FireAtNearest,
		AreaOfEffect,
		FireAtNeediest

	}

	public TargetingMode targetingMode;

	//SHOT SETTINGS
	public float shotInterval = 1f;
	public float damagePerShot = .5f;


	//PROJECTILE SETTINGS
	public DamageTypes damageType;
	public float shotSpeed = 3f;
	public float range = 3f;

	public float ignoreIfAbovePercent = 95f;
	
	//Geneto only
	public float genetoHitChance;

	//Impact Effects
	public string projectileImpactEffect;
	public string projectileImpactSound;

	/// <summary>
	/// NonSerialized keeps this flag out of serialized and inspector data.
	/// </summary>
	[System.NonSerialized]
	public bool electroWoman;

	public void Init()
	{

		// Each getter reads the current field, so the field ends up scaled once per Init call.
		buildCost = BuildCost;
		buildTime = BuildTime;
		shotInterval = ShotInterval;
		damagePerShot = DamagePerShot; 
		range = Range;
		// Geneto towers get a hit-chance boost rather than a damage change, e.g. 0.5 with a boost
		// of 1.2 gives 0.6.
		if(damageType == DamageTypes.Geneto && PersistentData.data.MadScientist)
		{
			genetoHitChance = genetoHitChance * PersistentData.data.madScientistBoost;
		}
		if(damageType == DamageTypes.Antibiotics && PersistentData.data.DoctorDoogie)
		{
			damagePerShot *= PersistentData.data.doctorDoogieAntibioBoost;
		}
		if(damageType == DamageTypes.GrowthHormones && PersistentData.data.DoctorDoogie)
		{
			damagePerShot *= PersistentData.data.doctorDoogieBulkNerf;
		}

		// Growth hormone damage can take both the DoctorDoogie and the CaptainBulk factor, one
		// after the other, on top of the getter's scaling.
		if(damageType == DamageTypes.GrowthHormones && PersistentData.data.CaptainBulk)
		{
			damagePerShot *= PersistentData.data.captainBulkGrowthBoost;
		}

		if(PersistentData.data.ElectroWoman)
		{
		}
	}
	
	/// <summary>
	/// Cost is rounded to the nearest int, e.g. base 20 with a factor of 0.73 gives 14.6, rounded
	/// to 15; other damage types keep the base.
	/// </summary>
	public int BuildCost
	{
		get
		{
			//check damage type
			switch(damageType)
			{
				case DamageTypes.Food:
					return Mathf.RoundToInt(buildCost*PersistentData.data.CheapoFeed );
				
				case DamageTypes.Drink:
					return Mathf.RoundToInt(buildCost*PersistentData.data.WaterRights);
				
				case DamageTypes.GrowthHormones:
					return Mathf.RoundToInt(buildCost*PersistentData.data.CheapMeds);
				
				case DamageTypes.Antibiotics:
					return Mathf.RoundToInt(buildCost*PersistentData.data.GeneriTech);
				
				case DamageTypes.Flak:
					return Mathf.RoundToInt(buildCost*PersistentData.data.FlakCoupon);
				
				default:
					return buildCost;
				
			} 
		}
	}
	
	/// <summary>
	/// Only Flak towers have a build-time factor.
	/// </summary>
	public float BuildTime
	{
		get
		{
			//check damage type
			switch(damageType)
			{
				
				default:
					return buildTime;
				
				case DamageTypes.Flak:
					return buildTime*PersistentData.data.FastErection;
			} 
		}
	}
	
	/// <summary>
	/// Dividing means a factor above 1 shortens the interval, e.g. 1 s with a factor of 2 fires
	/// every 0.5 s; the factor must be non-zero.
	/// </summary>
	public float ShotInterval
	{
		get
		{
			//check damage type
			switch(damageType)
			{
				
				case DamageTypes.Food:
					return shotInterval/PersistentData.data.Kernelizer;
				
				case DamageTypes.Drink:
					return shotInterval/PersistentData.data.Pumpifier;
				
				case DamageTypes.GrowthHormones:
					return shotInterval/PersistentData.data.AdvancedGasEjection;
				
				case DamageTypes.Antibiotics:
					return shotInterval/PersistentData.data.RapidPillLoader;
				
				case DamageTypes.Geneto:
					return shotInterval/PersistentData.data.QuickBeam;
				
				case DamageTypes.Flak:
					return shotInterval/PersistentData.data.RatATatTat;				
				
				default:
					return shotInterval;
				
			} 
		}
	}

	/// <summary>
	/// Geneto and any other unlisted type keep the base damage.
	/// </summary>
	public float DamagePerShot
	{
		get
		{
			//check damage type
			switch(damageType)
			{
				
				case DamageTypes.Food:
					return damagePerShot*PersistentData.data.ProteinPunch;
				
				case DamageTypes.Drink:
					return damagePerShot*PersistentData.data.Electrolytes;
				
				case DamageTypes.GrowthHormones:
					return damagePerShot*PersistentData.data.BulkuBulkuKawaii;
				
				case DamageTypes.Flak:
					return damagePerShot*PersistentData.data.ExtraPowder;
				
				case DamageTypes.Antibiotics:
					return damagePerShot*PersistentData.data.ExploderRX;
				
				default:
					return damagePerShot;
				
			} 
		}
	}

	/// <summary>
	/// Geneto and any other unlisted type keep the base range.
	/// </summary>
	public float Range
	{
		get
		{
			//check damage type
			switch(damageType)
			{
				
				case DamageTypes.Food:
					return range*PersistentData.data.CobShooter;
				
				case DamageTypes.Drink:
					return range*PersistentData.data.PowerSprayer;
				
				case DamageTypes.GrowthHormones:
					return range*PersistentData.data.HotInjector;
				
				case DamageTypes.Antibiotics:
					return range*PersistentData.data.Extenz;
				
				case DamageTypes.Flak:
					return range*PersistentData.data.TargetingComp;
				
				default:
					return range;
				
			} 
		}
	}
}
