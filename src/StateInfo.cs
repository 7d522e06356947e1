/// <summary>
/// Battle stats a battle info label can show (by its tag), the keys of
/// GameInformation.UserStateData; each is named after the GameInformation field it reads.
/// </summary>
public static class StateInfo
{
	public enum StateName
	{
		Strength,
		Intelligence,
		Vitality,
		Dexterity,
		Agility,
		CriticalDamage,
		MaxHp,
		MaxMp,
		AttackMin,
		AttackMax,
		Defense,
		HitRate,
		Dodge
	}
}
