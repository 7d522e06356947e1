/*
 * Describes one jewel as a serializable record. It holds name, description, ID, an enum status and
 * grade, two effect types, a min/max stat range, primary and secondary percentages, and an effect
 * amount and duration. The constructor stores each optional argument unchanged.
 */
using System;
using UnityEngine;

[Serializable]
public class JewelItem
{
	public enum EffectType 	{ EMPTY = 0, INCREASE_MAX_HP, INCREASE_MAX_MP, ADDITIONAL_DAMAGE, REDUCE_DAMAGE, INCREASE_CRIT_RATE, INCREASE_CRIT_DAMAGE, 
							  INCREASE_MOVEMENT_SPEED, INCREASE_ATTACK_SPEED, POISON_EFFECT, BURN_EFFECT, STUN_EFFECT, FREEZE_EFFECT, ELECTRIFIED, 
							  MANA_STEAL, SIZE };
	/// <summary>
	/// Apart from EMPTY, FULL is the only real state, and a default instance is EMPTY.
	/// </summary>
	public enum ItemStatus	{ EMPTY = 0, FULL, SIZE };
	public enum ItemGrade	{ EMPTY=0, ONESTAR, TWOSTAR, THREESTAR, FOURSTAR, FIVESTAR, SIXSTAR, SIZE };

	public string itemName;
	public string itemDescription;

	public int itemID;

	public ItemStatus	itemStatus;
	public ItemGrade	itemGrade;

	/// <summary>
	/// Both effect slots default to EMPTY, and nothing requires the two to differ.
	/// </summary>
	public EffectType	itemEffectTypeOne;
	public EffectType	itemEffectTypeTwo;

	/// <summary>
	/// Min and max are set independently; no check orders them.
	/// </summary>
	public float minStatEffectPercentage;
	public float maxStatEffectPercentage;

	public float primaryEffectPercentage;
	public float secondaryEffectPercentage;

	public float effectAmount;
	public float effectDuration;

	/// <summary>
	/// Unlike ArmorItem, which holds jewel data as text and numbers, this type keeps the grade as
	/// an ItemGrade enum value.
	/// </summary>
	public JewelItem( string itemName="", string itemDescription="", int itemID=0,
					  ItemStatus itemStatus=ItemStatus.EMPTY,  ItemGrade itemGrade=ItemGrade.EMPTY,
					  EffectType itemEffectTypeOne=EffectType.EMPTY, EffectType itemEffectTypeTwo=EffectType.EMPTY,
					  float minStatEffectPercentage=0f, float maxStatEffectPercentage=0f,
					  float primaryEffectPercentage=0f, float secondaryEffectPercentage=0f, 
					  float effectAmount=0f, float effectDuration=0f )
	{
		this.itemName = itemName;
		this.itemDescription = itemDescription;
		this.itemID = itemID;

		this.itemStatus	= itemStatus;
		this.itemGrade	= itemGrade;

		this.itemEffectTypeOne = itemEffectTypeOne;
		this.itemEffectTypeTwo = itemEffectTypeTwo;

		this.minStatEffectPercentage = minStatEffectPercentage;
		this.maxStatEffectPercentage = maxStatEffectPercentage;

		this.primaryEffectPercentage	= primaryEffectPercentage;
		this.secondaryEffectPercentage	= secondaryEffectPercentage;

		this.effectAmount	= effectAmount;
		this.effectDuration = effectDuration;

	}
}
