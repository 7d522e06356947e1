/// <summary>
/// Damage text kinds; the names are the colour keys passed to InstantiateDamageText.
/// </summary>
public enum DamageType
{
	SkillDamage,
	CritDamage,
	PetDamage,
	PetCritDamage
}
