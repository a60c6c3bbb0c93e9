/// <summary>
/// Kinds of damage; a DamageVolume passes its own kind to each creep's ApplyDamage.
/// </summary>
public enum DamageTypes
{
	Regular,
	Food,
	Drink,
	GrowthHormones,
	Antibiotics,
	Geneto,
	Flak,
	FatBomb
}
