/*
 * Plain records for companion stats, skills and evolution requirements. Each is all public fields
 * with an empty constructor, so it can be filled field by field.
 */
using UnityEngine;

public class DictionaryCompanionInfo {
	public int Companion_ID;
	public int Companion_Grade_ID;
	/// <summary>
	/// Stats come as min and max pairs; nothing here checks that a min is not above its max.
	/// </summary>
	public int Attack_Min_Min;
	public int Attack_Min_Max;
	public int HP_Min;
	public int HP_Max;
	public int DEF_Min;
	public int DEF_Max;
	public float CRIT_Rate_Min;
	public float CRIT_Rate_Max;
	public int MaxStrengthen_UpgradeLevel;
	public string Companion_Name;
	public int Skill_ID;
	public string Skill_Name;
	public string Skill_Desc;
	public int Navigation_ID;
    public int Companion_Type_ID;
    public int Companion_KindID;

    public DictionaryCompanionInfo() { }

}

public class DictionaryCompanionSkillInfo
{
    public int Skill_ID;
    public string Skill_Name;
    public string Skill_Desc;

    public DictionaryCompanionSkillInfo() { }

}

public class DictionaryCompanionEvolveInfo
{
    /// <summary>
    /// Pairs an evolve id and grade with the required companion id and grade.
    /// </summary>
    public int Pet_Evolve_ID;
    public int Pet_Evolve_Grade;
    public int Pet_Evolve_ReqPetID;
    public int Pet_Evolve_ReqPet_Grade;
    public DictionaryCompanionEvolveInfo() { }
}
