/*
 * Holds one weapon's data as public fields: base stats, five bonus name/value pairs and six gem
 * sockets. Each socket is a fixed group of fields suffixed _One through _Six. The class is
 * [Serializable], so serializers such as JsonUtility write its public fields. The constructor
 * takes every value as an optional parameter and copies it into the matching field, so callers use
 * named arguments for the values they need. The constructor does no validation or clamping.
 */
using System;

[Serializable]
public class WeaponItem
{
    /// <summary>
    /// A new item defaults to EMPTY. SIZE is 3, the count of the values before it, so it can size
    /// arrays or bound loops over the statuses.
    /// </summary>
    public enum ItemStatus
    {
        EMPTY = 0,
        UNEQUIPPED,
        EQUIPPED,
        SIZE
    }
    /// <summary>
    /// Each star grade's value equals its star count, from ONESTAR 1 to SIXSTAR 6, and EMPTY 0
    /// means no grade. SIZE is 7.
    /// </summary>
    public enum ItemGrade
    {
        EMPTY = 0,
        ONESTAR,
        TWOSTAR,
        THREESTAR,
        FOURSTAR,
        FIVESTAR,
        SIXSTAR,
        SIZE
    }
    /// <summary>
    /// Gem socket count; ONESLOT is 1, so the numeric value equals maxGemstoneSlot.
    /// </summary>
    public enum ItemSlots
    {
        /// <summary>
        /// SIXSLOT is 6, which matches the six socket field groups. Unlike the other enums, this
        /// one has no SIZE member.
        /// </summary>
        EMPTY = 0,
        ONESLOT,
        TWOSLOT,
        THREESLOT,
        FOURSLOT,
        FIVESLOT,
        SIXSLOT
    }
    /// <summary>
    /// EMPTY 0 is the default, so a new item is neither IDENTIFIED nor UNIDENTIFIED until one of
    /// them is set. SIZE is 3.
    /// </summary>
    public enum ItemIdentification
    {
        EMPTY = 0,
        IDENTIFIED,
        UNIDENTIFIED,
        SIZE
    }
    /// <summary>
    /// The values run from HP 1 to RED_DMG 8, and SIZE is 9. The bonus name fields are plain
    /// strings, and this class never converts them to or from this enum.
    /// </summary>
    public enum BonusNames
    {
        EMPTY = 0,
        HP,
        MP,
        ATK_SPD,
       MVM_SPD,
       CRIT_DMG,
       CRIT_RATE,
       ADD_DMG,
       RED_DMG,

        SIZE
    }

    public string itemName; //아이템이름
    public int itemPrice; //아이템 가격
    public int itemID; //아이템 ID
    /// <summary>
    /// The constructor sets this from its first parameter, which defaults to EMPTY.
    /// </summary>
    public ItemStatus itemStatus; //아이템 착용 여부
    public ItemGrade itemGrade; //아이템 등급
    public ItemIdentification itemIdentification;
    /// <summary>
    /// The constructor defaults requiredLevel to 1; it is the only int parameter whose default is
    /// not 0.
    /// </summary>
    public int requiredLevel; //요구 레벨
    public int itemLevel; //아이템 레벨
    /// <summary>
    /// Nothing keeps itemUpgradeLevel at or below itemMaxUpgradeLevel, and both default to 0.
    /// </summary>
    public int itemUpgradeLevel; //아이템 강화 단계
    public int itemMaxUpgradeLevel; //아이템 최대 강화 단계
    /// <summary>
    /// currentExp and requiredExp are stored as given; the class does no level-up check when one
    /// reaches the other.
    /// </summary>
    public int currentExp; //아이템 현재 경험치
    public int requiredExp; //아이템 요구 경험치
    public int expGiven; //아이템 장착으로 얻는 경험치량
    /// <summary>
    /// Nothing keeps attackMinValue at or below attackMaxValue, and the next-upgrade pair is
    /// likewise stored as given.
    /// </summary>
    public int attackMinValue; //아이템 공격력 최소치
    public int attackMaxValue; //아이템 공격력 최대치
    public int nextAttackMinValue; //다음 강화의 공격력 최소치
    public int nextAttackMaxValue; //다음 강화의 공격력 최대치

    /// <summary>
    /// Bonus names and stats pair by position: bonusOneName goes with bonusOneStat, and so on up to
    /// the fifth pair. An unused pair defaults to an empty name and 0.
    /// </summary>
    public string bonusOneName; //보너스 스텟 이름
    public string bonusTwoName;
    public string bonusThreeName;
    public string bonusFourName;
    public string bonusFiveName;
    public float bonusOneStat; //보너스 스텟 수치
    public float bonusTwoStat;
    public float bonusThreeStat;
    public float bonusFourStat;
    public float bonusFiveStat;

    /// <summary>
    /// Neither slot count is checked against the other or against the six socket groups, so a count
    /// above 6 has no fields to match.
    /// </summary>
    public int maxGemstoneSlot; //무기 보석 최대 슬롯
    public int currentGemstoneSlot; //무기 보석 슬롯 활성화 현황

    /// <summary>
    /// Every socket group has the same ten fields. The constructor defaults each socket's status to
    /// "LOCKED" and its other values to an empty string or 0.
    /// </summary>
    public string gemstoneName_One; //1번째 아이템 이름
    public int gemstoneID_One; //1번째 아이템 ID
    public string gemstoneDesc_One; //1번째 아이템 다국어
    public string gemstoneAttrb_One; //1번째 아이템 속성 이름
    public int gemstoneAttrbID_One; //1번째 아이템 속성 id
    public float gemstoneAttrbStat_One; //1번째 아이템 속성의 수치
    public string gemstoneStatus_One; //1번째 아이템 상태, "LOCKED"면 다른 나머지값들은 없다
    public int gemstoneUpgradeValue_One; //1번째 아이템 보석 강화의 실제 상승 값
    public int gemstoneInventoryID_One; //1번째 아이템을 보유한 곳이 AccountJewelInventory인지 JewelInventory인지를 구분
    /// <summary>
    /// The upgrade count is stored separately from the upgrade value, and the constructor sets each
    /// one from its own parameter.
    /// </summary>
    public int gemstoneUpgradeCount_One;

    /// <summary>
    /// The Two through Six groups mirror the first group field for field, so a change to one
    /// socket's layout needs the same change in all six.
    /// </summary>
    public string gemstoneName_Two;
    public int gemstoneID_Two;
    public string gemstoneDesc_Two;
    public string gemstoneAttrb_Two;
    public int gemstoneAttrbID_Two;
    public float gemstoneAttrbStat_Two;
    public string gemstoneStatus_Two;
    public int gemstoneUpgradeValue_Two;
    public int gemstoneInventoryID_Two;
    public int gemstoneUpgradeCount_Two;

    public string gemstoneName_Three;
    public int gemstoneID_Three;
    public string gemstoneDesc_Three;
    public string gemstoneAttrb_Three;
    public int gemstoneAttrbID_Three;
    public float gemstoneAttrbStat_Three;
    public string gemstoneStatus_Three;
    public int gemstoneUpgradeValue_Three;
    public int gemstoneInventoryID_Three;
    public int gemstoneUpgradeCount_Three;

    public string gemstoneName_Four;
    public int gemstoneID_Four;
    public string gemstoneDesc_Four;
    public string gemstoneAttrb_Four;
    public int gemstoneAttrbID_Four;
    public float gemstoneAttrbStat_Four;
    public string gemstoneStatus_Four;
    public int gemstoneUpgradeValue_Four;
    public int gemstoneInventoryID_Four;
    public int gemstoneUpgradeCount_Four;

    public string gemstoneName_Five;
    public int gemstoneID_Five;
    public string gemstoneDesc_Five;
    public string gemstoneAttrb_Five;
    public int gemstoneAttrbID_Five;
    public float gemstoneAttrbStat_Five;
    public string gemstoneStatus_Five;
    public int gemstoneUpgradeValue_Five;
    public int gemstoneInventoryID_Five;
    public int gemstoneUpgradeCount_Five;

    public string gemstoneName_Six;
    public int gemstoneID_Six;
    public string gemstoneDesc_Six;
    public string gemstoneAttrb_Six;
    public int gemstoneAttrbID_Six;
    public float gemstoneAttrbStat_Six;
    public string gemstoneStatus_Six;
    public int gemstoneUpgradeValue_Six;
    public int gemstoneInventoryID_Six;
    public int gemstoneUpgradeCount_Six;

    public float hitRate; // 계정 인벤토리에만 있는 데이터
    /// <summary>
    /// The constructor's critRate parameter is an int, so it can pass only whole numbers; a
    /// fractional rate must be set on the field after construction.
    /// </summary>
    public float critRate; // 계정 인벤토리에만 있는 데이터

    /// <summary>
    /// With no arguments the result is an empty item: statuses EMPTY, strings empty, numbers 0
    /// except requiredLevel 1, and all six sockets "LOCKED". For example, new WeaponItem(itemName:
    /// "Sword", maxGemstoneSlot: 2) sets only those two fields and leaves the rest at these
    /// defaults.
    /// </summary>
    public WeaponItem(WeaponItem.ItemStatus itemStatus = ItemStatus.EMPTY, WeaponItem.ItemGrade itemGrade = ItemGrade.EMPTY, WeaponItem.ItemIdentification itemIdentification = ItemIdentification.EMPTY
        , string itemName = "", int itemPrice = 0, int itemID = 0, int requiredLevel = 1, int itemLevel = 0, int itemUpgradeLevel = 0, int itemMaxUpgradeLevel = 0, int currentExp = 0, int requiredExp = 0, int expGiven = 0, int attackMinValue = 0, int attackMaxValue = 0, int nextAttackMinValue = 0, int nextAttackMaxValue = 0
        , string bonusOneName = "", string bonusTwoName = "", string bonusThreeName = "", string bonusFourName = "", string bonusFiveName = "", float bonusOneStat = 0, float bonusTwoStat = 0, float bonusThreeStat = 0, float bonusFourStat = 0, float bonusFiveStat = 0
        , string jewelNameOne = "", string jewelGradeOne = "", float jewelEffectOne = 0
        , string jewelNameTwo = "", string jewelGradeTwo = "", float jewelEffectTwo = 0
        , string jewelNameThree = "", string jewelGradeThree = "", float jewelEffectThree = 0
        , string jewelNameFour = "", string jewelGradeFour = "", float jewelEffectFour = 0

        , int maxGemstoneSlot = 0
        , int currentGemstoneSlot = 0

        , string gemstoneName_One = "", int gemstoneID_One = 0, string gemstoneDesc_One = "", string gemstoneAttrb_One = "", int gemstoneAttrbID_One = 0, float gemstoneAttrbStat_One = 0, string gemstoneStatus_One = "LOCKED", int gemstoneUpgradeValue_One = 0, int gemstoneUpgradeCount_One = 0
        , string gemstoneName_Two = "", int gemstoneID_Two = 0, string gemstoneDesc_Two = "", string gemstoneAttrb_Two = "", int gemstoneAttrbID_Two = 0, float gemstoneAttrbStat_Two = 0, string gemstoneStatus_Two = "LOCKED", int gemstoneUpgradeValue_Two = 0, int gemstoneUpgradeCount_Two = 0
        , string gemstoneName_Three = "", int gemstoneID_Three = 0, string gemstoneDesc_Three = "", string gemstoneAttrb_Three = "", int gemstoneAttrbID_Three = 0, float gemstoneAttrbStat_Three = 0, string gemstoneStatus_Three = "LOCKED", int gemstoneUpgradeValue_Three = 0, int gemstoneUpgradeCount_Three = 0
        , string gemstoneName_Four = "", int gemstoneID_Four = 0, string gemstoneDesc_Four = "", string gemstoneAttrb_Four = "", int gemstoneAttrbID_Four = 0, float gemstoneAttrbStat_Four = 0, string gemstoneStatus_Four = "LOCKED", int gemstoneUpgradeValue_Four = 0, int gemstoneUpgradeCount_Four = 0
        , string gemstoneName_Five = "", int gemstoneID_Five = 0, string gemstoneDesc_Five = "", string gemstoneAttrb_Five = "", int gemstoneAttrbID_Five = 0, float gemstoneAttrbStat_Five = 0, string gemstoneStatus_Five = "LOCKED", int gemstoneUpgradeValue_Five = 0, int gemstoneUpgradeCount_Five = 0
        , string gemstoneName_Six = "", int gemstoneID_Six = 0, string gemstoneDesc_Six = "", string gemstoneAttrb_Six = "", int gemstoneAttrbID_Six = 0, float gemstoneAttrbStat_Six = 0, string gemstoneStatus_Six = "LOCKED", int gemstoneUpgradeValue_Six = 0, int gemstoneUpgradeCount_Six = 0
        , float hitRate = 0, int critRate = 0
        )
    {
        // The fields are not assigned in parameter order, but no assignment reads another field,
        // so the order has no effect.
        this.itemName = itemName;
        this.itemPrice = itemPrice;
        this.itemID = itemID;
        this.requiredLevel = requiredLevel;
        this.itemLevel = itemLevel;
        this.itemUpgradeLevel = itemUpgradeLevel;
        this.itemMaxUpgradeLevel = itemMaxUpgradeLevel;
        this.currentExp = currentExp;
        this.requiredExp = requiredExp;
        this.expGiven = expGiven;
        this.attackMinValue = attackMinValue;
        this.attackMaxValue = attackMaxValue;
        this.nextAttackMinValue = nextAttackMinValue;
        this.nextAttackMaxValue = nextAttackMaxValue;
        this.itemStatus = itemStatus;
        this.itemGrade = itemGrade;
        this.itemIdentification = itemIdentification;
        this.bonusOneName = bonusOneName;
        this.bonusTwoName = bonusTwoName;
        this.bonusThreeName = bonusThreeName;
        this.bonusFourName = bonusFourName;
        this.bonusFiveName = bonusFiveName;
        this.bonusOneStat = bonusOneStat;
        this.bonusTwoStat = bonusTwoStat;
        this.bonusThreeStat = bonusThreeStat;
        this.bonusFourStat = bonusFourStat;
        this.bonusFiveStat = bonusFiveStat;
        // The slot counts are copied as given, without being compared with each other or with the
        // socket statuses.
        this.maxGemstoneSlot = maxGemstoneSlot;
        this.currentGemstoneSlot = currentGemstoneSlot;

        // A socket whose status stays "LOCKED" still has its other parameters copied; the
        // constructor does not clear them.
        this.gemstoneName_One = gemstoneName_One;
        this.gemstoneID_One = gemstoneID_One;
        this.gemstoneDesc_One = gemstoneDesc_One;
        this.gemstoneAttrb_One = gemstoneAttrb_One;
        this.gemstoneAttrbID_One = gemstoneAttrbID_One;
        this.gemstoneAttrbStat_One = gemstoneAttrbStat_One;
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

        // hitRate is copied as a float, while critRate widens from the int parameter to the float
        // field.
        this.hitRate = hitRate;
        this.critRate = critRate;
    }
}
