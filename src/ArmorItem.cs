/*
 * Holds one armor piece's data as a flat, serializable record. It covers identity and price,
 * enum-coded type, grade, status and identification, leveling and experience counters, a defense
 * value, five named bonus stats, four jewel entries and six gemstone socket entries. The
 * constructor is the only method. Its optional parameters mirror most fields, so a caller can set
 * any subset by name and leave the rest at empty strings, zeros or EMPTY enum values. Nothing here
 * checks that related fields agree with each other, such as a socket count against the filled
 * socket entries.
 */
using System;

[Serializable]
public class ArmorItem
{
	/// <summary>
	/// Members start at EMPTY=0, so a default-initialized value reads as empty. SIZE comes last, so
	/// its numeric value counts the entries before it, here 9. The bonus name fields below are
	/// plain strings rather than this enum type.
	/// </summary>
	public enum BonusNames {EMPTY=0, HP, MP, ATK_SPD, MVM_SPD, CRIT_DMG, CRIT_RATE, ADD_DMG, RED_DMG, SIZE};

	public enum GenderType {NONE=0, MAN, WOMAN};
	/// <summary>
	/// The numeric value equals the star count: (int)THREESTAR is 3, and SIZE is 7.
	/// </summary>
	public enum ItemGrade		{EMPTY=0, ONESTAR, TWOSTAR, THREESTAR, FOURSTAR, FIVESTAR, SIXSTAR, SIZE};
	/// <summary>
	/// EMPTY is neither identified nor unidentified; it is what the constructor stores when no
	/// value is passed.
	/// </summary>
	public enum ItemIdentification	{EMPTY=0, IDENTIFIED, UNIDENTIFIED, SIZE};
	/// <summary>
	/// Gem socket count; (int)ONESLOT is 1, so the numeric value equals maxGemstoneSlot.
	/// </summary>
	public enum ItemSlots {EMPTY=0, ONESLOT, TWOSLOT, THREESLOT, FOURSLOT, FIVESLOT, SIXSLOT};
	/// <summary>
	/// This uses the same numbering as Item.ItemStatus, but it is a separate nested type, so a
	/// value from one must be cast to use it as the other.
	/// </summary>
	public enum ItemStatus  {EMPTY=0, UNEQUIPPED, EQUIPPED, SIZE};
	/// <summary>
	/// These are armor categories only; this type is unrelated to Item.ItemType despite the shared
	/// name.
	/// </summary>
	public enum ItemType {EMPTY=0, SHIRT, GAUNTLET, PANTS, SHOES, SIZE};

	public string itemName;
	/// <summary>
	/// The constructor copies itemID verbatim; nothing in this class checks that it is unique.
	/// </summary>
	public int itemPrice, itemID;

	public ItemStatus		itemStatus;
	public ItemGrade		itemGrade;
	public ItemIdentification	itemIdentification;
	public ItemType			itemType;
	/// <summary>
	/// No constructor parameter sets genderType, so a new ArmorItem starts with NONE, the 0 value.
	/// </summary>
	public GenderType		genderType;

	/// <summary>
	/// All seven counters are plain ints with no bounds. The constructor fills every one except
	/// itemMaxUpgradeLevel, which stays 0 unless assigned after construction.
	/// </summary>
	public int requiredLevel, itemLevel, itemUpgradeLevel, itemMaxUpgradeLevel, currentExp, requiredExp, expGiven;

	public int defValue;
	/// <summary>
	/// This is stored alongside defValue but not derived from it; the constructor takes both as
	/// given.
	/// </summary>
	public int nextDefValue;
	/// <summary>
	/// These are five parallel slots in which bonusOneName pairs with bonusOneStat, and so on. An
	/// empty name with stat 0 is the constructor's default for an unused slot.
	/// </summary>
	public string bonusOneName,   bonusTwoName,   bonusThreeName,     bonusFourName,  bonusFiveName;
	public float bonusOneStat,    bonusTwoStat,   bonusThreeStat,     bonusFourStat, bonusFiveStat;

	/// <summary>
	/// Each jewel takes three fields (name, grade as text and effect value) in four numbered
	/// groups. The grade here is a string, not a JewelItem.ItemGrade value.
	/// </summary>
	public string jewelNameOne, jewelGradeOne;
	public float jewelEffectOne;

	public string jewelNameTwo, jewelGradeTwo;
	public float jewelEffectTwo;

	public string jewelNameThree, jewelGradeThree;
	public float jewelEffectThree;

	public string jewelNameFour, jewelGradeFour;
	public float jewelEffectFour;

	//for the new GemStoneSlots
	public int maxGemstoneSlot, currentGemstoneSlot;

	//for Gemstone_One
	public string gemstoneName_One;
	/// <summary>
	/// Each of the six gemstone groups repeats the same nine fields, with a suffix naming its
	/// socket. The slot counts declared above are kept separately, and this class does not tie them
	/// to these groups.
	/// </summary>
	public int gemstoneID_One;
	public string gemstoneDesc_One;
	public string gemstoneAttrb_One;
	public int gemstoneAttrbID_One;
	public float gemstoneAttrbStat_One;
	/// <summary>
	/// Status is text. The constructor default "LOCKED" matches the name of
	/// GemStoneItem.GemStoneStatus.LOCKED, so Enum.Parse on that type would read it back as that
	/// member.
	/// </summary>
	public string gemstoneStatus_One;
	public int gemstoneUpgradeValue_One;
	public int gemstoneUpgradeCount_One;

	//for Gemstone_Two
	public string gemstoneName_Two;
	public int gemstoneID_Two;
	public string gemstoneDesc_Two;
	public string gemstoneAttrb_Two;
	public int gemstoneAttrbID_Two;
	public float gemstoneAttrbStat_Two;
	public string gemstoneStatus_Two;
	public int gemstoneUpgradeValue_Two;
	public int gemstoneUpgradeCount_Two;

	//for Gemstone_Three
	public string gemstoneName_Three;
	public int gemstoneID_Three;
	public string gemstoneDesc_Three;
	public string gemstoneAttrb_Three;
	public int gemstoneAttrbID_Three;
	public float gemstoneAttrbStat_Three;
	public string gemstoneStatus_Three;
	public int gemstoneUpgradeValue_Three;
	public int gemstoneUpgradeCount_Three;

	//for Gemstone_Four
	public string gemstoneName_Four;
	public int gemstoneID_Four;
	public string gemstoneDesc_Four;
	public string gemstoneAttrb_Four;
	public int gemstoneAttrbID_Four;
	public float gemstoneAttrbStat_Four;
	public string gemstoneStatus_Four;
	public int gemstoneUpgradeValue_Four;
	public int gemstoneUpgradeCount_Four;

	//for Gemstone_Five
	public string gemstoneName_Five;
	public int gemstoneID_Five;
	public string gemstoneDesc_Five;
	public string gemstoneAttrb_Five;
	public int gemstoneAttrbID_Five;
	public float gemstoneAttrbStat_Five;
	public string gemstoneStatus_Five;
	public int gemstoneUpgradeValue_Five;
	public int gemstoneUpgradeCount_Five;

	//for Gemstone_Six
	public string gemstoneName_Six;
	public int gemstoneID_Six;
	public string gemstoneDesc_Six;
	public string gemstoneAttrb_Six;
	public int gemstoneAttrbID_Six;
	public float gemstoneAttrbStat_Six;
	public string gemstoneStatus_Six;
	public int gemstoneUpgradeValue_Six;
	public int gemstoneUpgradeCount_Six;

	/// <summary>
	/// These two have no constructor parameter, so they are 0 on every newly constructed object.
	/// </summary>
	public float DamageBonus;
	public float DefenseBonus;

	/// <summary>
	/// These are the last three constructor parameters, so a positional call that sets them must
	/// supply every earlier argument; named arguments avoid that.
	/// </summary>
	public float hitRate, hPBonus, mPBonus;

	/// <summary>
	/// Every parameter is optional and is copied straight into the field of the same name. So new
	/// ArmorItem() yields an empty item, except that requiredLevel defaults to 1 and each gemstone
	/// status defaults to "LOCKED". The parameters are grouped in a different order from the field
	/// declarations, with the enums first, so positional calls must follow the order below and
	/// named arguments are the safer form.
	/// </summary>
	public ArmorItem(
		ItemType itemType=ItemType.EMPTY,
		ItemStatus itemStatus=ItemStatus.EMPTY,
		ItemGrade itemGrade=ItemGrade.EMPTY,
		ItemIdentification itemIdentification=ItemIdentification.EMPTY,
		string itemName="", int itemPrice=0, int itemID=0,
		int requiredLevel=1, int itemLevel=0, int itemUpgradeLevel=0,
		int currentExp=0, int requiredExp=0, int expGiven=0,
		int defValue=0, int nextDefValue=0,
		string bonusOneName="",   string bonusTwoName="",   string bonusThreeName="",  string bonusFourName="", string bonusFiveName="",
		float bonusOneStat=0f,    float bonusTwoStat=0f,    float bonusThreeStat=0f,   float bonusFourStat=0f,  float bonusFiveStat=0f,
		string jewelNameOne="",   string jewelGradeOne="",   float jewelEffectOne=0f,
		string jewelNameTwo="",   string jewelGradeTwo="",   float jewelEffectTwo=0f,
		string jewelNameThree="", string jewelGradeThree="", float jewelEffectThree=0f,
		string jewelNameFour="",  string jewelGradeFour="",  float jewelEffectFour=0f,

		//GemStone Slots
		int maxGemstoneSlot = 0, int currentGemstoneSlot = 0,

		//Gemstone Values

		//Gemstone_One
		string gemstoneName_One = "", int gemstoneID_One = 0,  string gemstoneDesc_One = "", string gemstoneAttrb_One = "",
		int gemstoneAttrbID_One = 0, float gemstoneAttrbStat_One = 0f, string gemstoneStatus_One = "LOCKED", 
		int gemstoneUpgradeValue_One = 0, int gemstoneUpgradeCount_One = 0,

		//Gemstone_Two
		string gemstoneName_Two="",   int gemstoneID_Two = 0,  string gemstoneDesc_Two = "",   string gemstoneAttrb_Two = "",
		int gemstoneAttrbID_Two = 0,   float gemstoneAttrbStat_Two = 0f, string gemstoneStatus_Two = "LOCKED", 
		int gemstoneUpgradeValue_Two = 0, int gemstoneUpgradeCount_Two = 0,

		//Gemstone_Three
		string gemstoneName_Three="", int gemstoneID_Three = 0,  string gemstoneDesc_Three = "", string gemstoneAttrb_Three = "",
		int gemstoneAttrbID_Three = 0, float gemstoneAttrbStat_Three = 0f, string gemstoneStatus_Three = "LOCKED", 
		int gemstoneUpgradeValue_Three = 0, int gemstoneUpgradeCount_Three = 0,

		//Gemstone_Four
		string gemstoneName_Four="",  int gemstoneID_Four = 0,  string gemstoneDesc_Four = "",  string gemstoneAttrb_Four = "",
		int gemstoneAttrbID_Four = 0,  float gemstoneAttrbStat_Four = 0f, string gemstoneStatus_Four = "LOCKED", 
		int gemstoneUpgradeValue_Four = 0, int gemstoneUpgradeCount_Four = 0,

		//Gemstone_Five
		string gemstoneName_Five = "", int gemstoneID_Five = 0, string gemstoneDesc_Five = "", string gemstoneAttrb_Five="",
		int gemstoneAttrbID_Five = 0, float gemstoneAttrbStat_Five = 0f, string gemstoneStatus_Five = "LOCKED",
		int gemstoneUpgradeValue_Five = 0, int gemstoneUpgradeCount_Five = 0,

		//Gemstone_Six
		string gemstoneName_Six = "", int gemstoneID_Six = 0,   string gemstoneDesc_Six = "", string gemstoneAttrb_Six = "",
		int gemstoneAttrbID_Six = 0, float gemstoneAttrbStat_Six = 0f,   string gemstoneStatus_Six = "LOCKED",
		int gemstoneUpgradeValue_Six = 0, int gemstoneUpgradeCount_Six = 0,

		//Hit Rate
		float hitRate=0f, float hPBonus=0f, float mPBonus=0f )
	{
		// The this. qualifier is required throughout because each parameter hides the field it
		// fills.
		this.itemName			= itemName;
		this.itemPrice			= itemPrice;
		this.itemID				= itemID;

		this.requiredLevel		= requiredLevel;
		this.itemLevel			= itemLevel;
		this.itemUpgradeLevel	= itemUpgradeLevel;
		this.currentExp			= currentExp;
		this.requiredExp		= requiredExp;
		this.expGiven			= expGiven;

		this.defValue			= defValue;
		this.nextDefValue		= nextDefValue;

		this.itemType			= itemType;
		this.itemStatus			= itemStatus;
		this.itemGrade			= itemGrade;
		this.itemIdentification	= itemIdentification;

		this.bonusOneName		= bonusOneName;
		this.bonusTwoName		= bonusTwoName;
		this.bonusThreeName		= bonusThreeName;
		this.bonusFourName		= bonusFourName;
		this.bonusFiveName		= bonusFiveName;

		this.bonusOneStat		= bonusOneStat;
		this.bonusTwoStat		= bonusTwoStat;
		this.bonusThreeStat		= bonusThreeStat;
		this.bonusFourStat		= bonusFourStat;
		this.bonusFiveStat		= bonusFiveStat;

		this.jewelNameOne		= jewelNameOne;
		this.jewelGradeOne		= jewelGradeOne;
		this.jewelEffectOne		= jewelEffectOne;

		this.jewelNameTwo		= jewelNameTwo;
		this.jewelGradeTwo		= jewelGradeTwo;
		this.jewelEffectTwo		= jewelEffectTwo;

		this.jewelNameThree		= jewelNameThree;
		this.jewelGradeThree	= jewelGradeThree;
		this.jewelEffectThree	= jewelEffectThree;

		this.jewelNameFour		= jewelNameFour;
		this.jewelGradeFour		= jewelGradeFour;
		this.jewelEffectFour	= jewelEffectFour;

		//when creating an Object, catch these vars
		this.maxGemstoneSlot = maxGemstoneSlot;
		// No check keeps currentGemstoneSlot within maxGemstoneSlot; for example, a current value
		// of 5 with a maximum of 2 is stored as is.
		this.currentGemstoneSlot = currentGemstoneSlot;

		this.gemstoneName_One = gemstoneName_One;
		this.gemstoneID_One = gemstoneID_One;
		this.gemstoneDesc_One = gemstoneDesc_One;
		this.gemstoneAttrb_One = gemstoneAttrb_One;
		this.gemstoneAttrbID_One = gemstoneAttrbID_One;
		this.gemstoneAttrbStat_One = gemstoneAttrbStat_One;
		// Any string passed in is kept unchanged, since the value is not parsed or validated
		// against an enum.
		this.gemstoneStatus_One = gemstoneStatus_One;
		this.gemstoneUpgradeValue_One = gemstoneUpgradeValue_One;
		this.gemstoneUpgradeCount_One = gemstoneUpgradeCount_One;

		this.gemstoneName_Two = gemstoneName_Two;
		this.gemstoneID_Two = gemstoneID_Two;
		this.gemstoneDesc_Two = gemstoneDesc_Two;
		this.gemstoneAttrb_Two = gemstoneAttrb_Two;
		this.gemstoneAttrbID_Two = gemstoneAttrbID_Two;
		this.gemstoneAttrbStat_Two = gemstoneAttrbStat_Two;
		this.gemstoneStatus_Two = gemstoneStatus_Two;
		this.gemstoneUpgradeValue_Two = gemstoneUpgradeValue_Two;
		this.gemstoneUpgradeCount_Two = gemstoneUpgradeCount_Two;

		this.gemstoneName_Three = gemstoneName_Three;
		this.gemstoneID_Three = gemstoneID_Three;
		this.gemstoneDesc_Three = gemstoneDesc_Three;
		this.gemstoneAttrb_Three = gemstoneAttrb_Three;
		this.gemstoneAttrbID_Three = gemstoneAttrbID_Three;
		this.gemstoneAttrbStat_Three = gemstoneAttrbStat_Three;
		this.gemstoneStatus_Three = gemstoneStatus_Three;
		this.gemstoneUpgradeValue_Three = gemstoneUpgradeValue_Three;
		this.gemstoneUpgradeCount_Three = gemstoneUpgradeCount_Three;

		this.gemstoneName_Four = gemstoneName_Four;
		this.gemstoneID_Four = gemstoneID_Four;
		this.gemstoneDesc_Four = gemstoneDesc_Four;
		this.gemstoneAttrb_Four = gemstoneAttrb_Four;
		this.gemstoneAttrbID_Four = gemstoneAttrbID_Four;
		this.gemstoneAttrbStat_Four = gemstoneAttrbStat_Four;
		this.gemstoneStatus_Four = gemstoneStatus_Four;
		this.gemstoneUpgradeValue_Four = gemstoneUpgradeValue_Four;
		this.gemstoneUpgradeCount_Four = gemstoneUpgradeCount_Four;

		this.gemstoneName_Five = gemstoneName_Five;
		this.gemstoneID_Five = gemstoneID_Five;
		this.gemstoneDesc_Five = gemstoneDesc_Five;
		this.gemstoneAttrb_Five = gemstoneAttrb_Five;
		this.gemstoneAttrbID_Five = gemstoneAttrbID_Five;
		this.gemstoneAttrbStat_Five = gemstoneAttrbStat_Five;
		this.gemstoneStatus_Five = gemstoneStatus_Five;
		this.gemstoneUpgradeValue_Five = gemstoneUpgradeValue_Five;
		this.gemstoneUpgradeCount_Five = gemstoneUpgradeCount_Five;

		this.gemstoneName_Six = gemstoneName_Six;
		this.gemstoneID_Six = gemstoneID_Six;
		this.gemstoneDesc_Six = gemstoneDesc_Six;
		this.gemstoneAttrb_Six = gemstoneAttrb_Six;
		this.gemstoneAttrbID_Six = gemstoneAttrbID_Six;
		this.gemstoneAttrbStat_Six = gemstoneAttrbStat_Six;
		this.gemstoneStatus_Six = gemstoneStatus_Six;
		this.gemstoneUpgradeValue_Six = gemstoneUpgradeValue_Six;
		this.gemstoneUpgradeCount_Six = gemstoneUpgradeCount_Six;

		//for Hit Rate
		this.hitRate = hitRate;
		this.hPBonus = hPBonus;
		this.mPBonus = mPBonus;
	}
}
