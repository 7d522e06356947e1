/*
 * Describes a material as a serializable record of name, slot, description, bonus ID and rate,
 * sell price, count and several IDs. The constructor copies its optional arguments into fields
 * without checks. The nested enums are declared, but no field in this class uses them.
 */
using System;

[Serializable]
public class MaterialItem
{

	public enum ItemType {EMPTY=0, CONSUMEABLE, MISC, USEABLE, SIZE};

	public enum EffectType	{ EMPTY = 0, INCREASE_MAX_HP, INCREASE_MAX_MP, ADDITIONAL_DAMAGE, REDUCE_DAMAGE, INCREASE_HIT_RATE, INCREASE_CRIT_RATE, INCREASE_CRIT_DAMAGE, 
							  INCREASE_MOVEMENT_SPEED, INCREASE_ATK, INCREASE_ATTACK_SPEED, POISON_EFFECT, BURN_EFFECT, STUN_EFFECT, BLEED_EFFECT, FREEZE_EFFECT, 
							  ELECTRIFIED, MANA_STEAL, SIZE };
	public enum MaterialStatus	{EMPTY = 0, UNEQUIPPED, EQUIPPED, SIZE};
	public enum MaterialGrade	{EMPTY = 0, ONESTAR, TWOSTAR, THREESTAR, FOURSTAR, FIVESTAR, SIXSTAR, SIZE};

	public string materialName;

	public int equipmentSlot;

	public string materialDescription;
	/// <summary>
	/// The bonus is held as an int ID rather than the EffectType enum above, and this class does
	/// not convert between the two.
	/// </summary>
	public int bonus_ID;
	public float bonus_rate;

	public int materialSellPrice;
	/// <summary>
	/// The count is stored as passed, so unlike Item.itemCount a negative value is not clamped.
	/// </summary>
	public int materialCount;

	public int itemID;
	public int materialType_ID;
	public int material_EquipmentID;

	/// <summary>
	/// All ten parameters are optional, so new MaterialItem() gives empty text and zero numbers.
	/// </summary>
	public MaterialItem(string materialName="", int equipmentSlot=0, string materialDescription="", int bonus_ID=0, float bonus_rate= 0f,
						int materialSellPrice=0, int materialCount=0, int itemID=0, int materialType_ID=0, int material_EquipmentID=0)
	{
		this.materialName			= materialName;

		this.equipmentSlot			= equipmentSlot;

		this.materialDescription	= materialDescription;
		this.bonus_ID				= bonus_ID;
		this.bonus_rate				= bonus_rate;

		this.materialSellPrice		= materialSellPrice;
		this.materialCount			= materialCount;

		this.itemID					= itemID;
		this.materialType_ID		= materialType_ID;
		this.material_EquipmentID	= material_EquipmentID;
	}
}
