/*
 * Describes one gemstone as a serializable record. It holds names, description, ID and index, an
 * enum-coded status, grade and usage type, up to two attributes, and a set of effect percentages,
 * amount and duration. The constructor copies each optional argument into its field; nothing is
 * computed or checked.
 */
using System;

[Serializable]
public class GemStoneItem
{
	public enum Attribute       { EMPTY = 0, INCREASE_MAX_HP, INCREASE_MAX_MP, INCREASE_HP_REGEN, INCREASE_MP_REGEN, 
								  INCREASE_ARMOR_POINTS, INCREASE_HIT_RATE, INCREASE_CRIT_RATE, INCREASE_CRIT_DAMAGE, INCREASE_DODGE_RATE,
								  INCREASE_ATK, INCREASE_ATTACK_SPEED, INCREASE_SKILL_BONUS_DAMAGE, BONUS_GOLD_DROP_EFFECT, BONUS_EXP_EFFECT,
								  POISON_EFFECT_CHANCE, STUN_EFFECT_CHANCE, FREEZE_EFFECT_DECREASE_DEF_CHANCE,  RETURN_DAMAGE, SIZE };
	/// <summary>
	/// LOCKED here is the enum counterpart of the "LOCKED" text that ArmorItem stores for each
	/// socket by default.
	/// </summary>
	public enum GemStoneStatus  { EMPTY = 0, FULL, LOCKED, OPENED, SIZE };
	public enum GemStoneGrade	{ EMPTY = 0, ONESTAR, TWOSTAR, THREESTAR, FOURSTAR, FIVESTAR, SIXSTAR, SIZE };
	/// <summary>
	/// Each member names which equipment kinds a gem may go into; a default instance carries EMPTY.
	/// </summary>
	public enum GemStoneType	{ EMPTY = 0, AVAIL_WEAPON_COMPANION_ONLY, AVAIL_ARMOR_COMPANION_ONLY, AVAIL_WEAPON_ARMOR_COMPANION_ONLY, 
								  AVAIL_ARMOR_ONLY, AVAIL_WEAPON_ONLY, SIZE };

	public string gemStoneName;
	public string gemStoneFragmentName;
	
	public string gemStoneDescription;

	public int gemStoneID;

	public GemStoneStatus	gemStoneStatus;
	public GemStoneGrade	gemStoneGrade;
	public GemStoneType		gemStoneType;

	public Attribute	gemStoneAttribute;
	/// <summary>
	/// The constructor has no parameter for this second attribute, so it starts as Attribute.EMPTY.
	/// </summary>
	public Attribute	gemStoneEffectTypeTwo;

	/// <summary>
	/// Min and max are stored independently, and no check keeps min at or below max.
	/// </summary>
	public float minStatEffectPercentage;
	public float maxStatEffectPercentage;

	public float primaryEffectPercentage;
	public float secondaryEffectPercentage;

	public float effectAmount;
	public float effectDuration;

	/// <summary>
	/// This is held separately from gemStoneID; in the constructor it is the fifth argument, right
	/// after the ID.
	/// </summary>
	public int gemStoneIndex;

	public GemStoneItem( string gemStoneName="", string gemStoneFragmentName="", string gemStoneDescription="", int gemStoneID=0, int gemStoneIndex=0,
						 GemStoneStatus gemStoneStatus=GemStoneStatus.EMPTY, GemStoneGrade gemStoneGrade=GemStoneGrade.EMPTY, GemStoneType gemStoneType=GemStoneType.EMPTY,
						 Attribute gemStoneAttribute=Attribute.EMPTY,
						 float minStatEffectPercentage=0f, float maxStatEffectPercentage=0f, float primaryEffectPercentage=0f, float secondaryEffectPercentage=0f,
						 float effectAmount=0f, float effectDuration=0f )
	{
		this.gemStoneName			= gemStoneName;
		this.gemStoneFragmentName	= gemStoneFragmentName;

		this.gemStoneDescription	= gemStoneDescription;
		this.gemStoneID				= gemStoneID;

		this.gemStoneIndex			= gemStoneIndex;

		this.gemStoneStatus			= gemStoneStatus;
		this.gemStoneGrade			= gemStoneGrade;
		this.gemStoneType			= gemStoneType;
		this.gemStoneAttribute		= gemStoneAttribute;

		this.minStatEffectPercentage= minStatEffectPercentage;
		this.maxStatEffectPercentage= maxStatEffectPercentage;

		this.primaryEffectPercentage	= primaryEffectPercentage;
		this.secondaryEffectPercentage	= secondaryEffectPercentage;

		this.effectAmount			= effectAmount;
		this.effectDuration			= effectDuration;
	}
}
