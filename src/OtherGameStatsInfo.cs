using System.Collections.Generic;

/// <summary>
/// Combat stats of another player's character as an arena AI plays it: class, level, HP, MP,
/// defense, dodge, returned damage, equipped skills and companions.
/// </summary>
public class OtherGameStatsInfo
{
	public int CharacterPlayer;
	public int PlayerLevel;
	public float MaxHp;
	public float CurHp;
	public float MaxMp;
	public float CurMp;
	public int Defense;
	public float Dodge;
	public float ReturnDamage;
	public List<SkillsSlot> EquippedSkillsSlotList = new List<SkillsSlot>();
	public List<PetEquipmentSlot> PetEquipSlotList = new List<PetEquipmentSlot>();
}
