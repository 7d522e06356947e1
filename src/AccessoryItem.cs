/*
 * Describes one accessory: its grade, upgrade state, inventory placement, one main stat option and
 * a grade-sized array of sub-options, and turns those options into localized display strings.
 * AccessoryOption maps a raw option id to an ItemOptions value, using a main table or a character
 * or companion sub table chosen by accessory type. The AccessoryItem constructor sizes SubOptions
 * from the grade, while SetGrade and SetMaxLevel derive itemMaxUpgradeLevel from it. The text
 * builders index Char_Main_OptionString by the numeric ItemOptions value, so that array and the
 * enum must stay in the same order.
 */
using System;
using UnityEngine;

[Serializable]
public class AccessoryItem
{
    /// <summary>
    /// One stat bonus on an accessory: which stat it raises, by how much, and a localized format
    /// string built by SetTextFormat.
    /// </summary>
    [Serializable]
    public struct AccessoryOption
    {
        [SerializeField]
        public ItemOptions OptionKinds;

        [SerializeField]
        public float Value;

        [SerializeField]
        private string textFormat;

        public string TextFormat => textFormat;

        /// <summary>
        /// With MainOption true, option_id goes through the main table (0 to 3). Otherwise type
        /// picks the table: 1 or 2 use the character sub table and 3 or 4 the companion sub table.
        /// option_amount is stored in Value unchanged.
        /// </summary>
        public AccessoryOption(int option_id, float option_amount, int type, bool MainOption = true)
        {
            string empty = string.Empty;
            // A struct constructor must assign every field before it returns, so ATK is the
            // starting value. A sub-option whose type is outside 1 to 4 keeps ATK.
            OptionKinds = ItemOptions.ATK;
            Value = option_amount;
            textFormat = string.Empty;
            if (MainOption)
            {
                OptionKinds = SetMainOption(option_id);
            }
            else
            {
                switch (type)
                {
                case 1:
                case 2:
                    OptionKinds = CharSubOption(option_id);
                    break;
                case 3:
                case 4:
                    OptionKinds = CompanionSubOption(option_id);
                    break;
                }
            }
            // Every new option starts with its format built from an empty key.
            SetTextFormat(empty);
        }

        /// <summary>
        /// Localizes the key, then turns each literal '0' into a "{0}" placeholder, so the result
        /// can go to string.Format. For example "Hit +0%" becomes "Hit +{0}%"; a '0' inside a
        /// longer number is replaced too, so "10" becomes "1{0}".
        /// </summary>
        public void SetTextFormat(string text)
        {
            textFormat = string.Copy(Localization.Localize(text));
            textFormat = textFormat.Replace("0", "{0}");
        }

        /// <summary>
        /// Main options use ids 0 to 3. Any other id is logged as an error and yields None rather
        /// than throwing.
        /// </summary>
        private ItemOptions SetMainOption(int id)
        {
            switch (id)
            {
            case 0:
                return ItemOptions.ATK;
            case 1:
                return ItemOptions.DEF;
            case 2:
                return ItemOptions.HP;
            case 3:
                return ItemOptions.MP;
            default:
                CustomDebug.Debug.LogError("SetMainOption NoOption");
                return ItemOptions.None;
            }
        }

        /// <summary>
        /// Character sub-option ids start at 1. Ids 5 to 9 are combat and reward effects that only
        /// characters can roll. An unknown id, including 0, gives None without logging.
        /// </summary>
        private ItemOptions CharSubOption(int id)
        {
            switch (id)
            {
            case 1:
                return ItemOptions.HitRate;
            case 2:
                return ItemOptions.Critical;
            case 3:
                return ItemOptions.CriticalATK;
            case 4:
                return ItemOptions.SkillATK;
            case 5:
                return ItemOptions.Stun;
            case 6:
                return ItemOptions.Freezing;
            case 7:
                return ItemOptions.Poison;
            case 8:
                return ItemOptions.GoldBonus;
            case 9:
                return ItemOptions.ExperienceBonus;
            case 10:
                return ItemOptions.Dodge;
            case 11:
                return ItemOptions.DamageReflex;
            default:
                return ItemOptions.None;
            }
        }

        /// <summary>
        /// Companion sub-option ids also start at 1 but use a shorter table: id 5 means DEF here,
        /// where the character table gives Stun, so the same id reads differently for each type.
        /// </summary>
        private ItemOptions CompanionSubOption(int id)
        {
            switch (id)
            {
            case 1:
                return ItemOptions.HitRate;
            case 2:
                return ItemOptions.Critical;
            case 3:
                return ItemOptions.CriticalATK;
            case 4:
                return ItemOptions.SkillATK;
            case 5:
                return ItemOptions.DEF;
            case 6:
                return ItemOptions.Dodge;
            case 7:
                return ItemOptions.DamageReflex;
            default:
                return ItemOptions.None;
            }
        }
    }

    /// <summary>
    /// These numeric values index Char_Main_OptionString, so None must stay 0 and each later value
    /// must match its label's position.
    /// </summary>
    public enum ItemOptions
    {
        None = 0,
        ATK = 1,
        DEF = 2,
        HP = 3,
        MP = 4,
        Critical = 5,
        CriticalATK = 6,
        SkillATK = 7,
        HitRate = 8,
        Stun = 9,
        Freezing = 10,
        Poison = 11,
        GoldBonus = 12,
        ExperienceBonus = 13,
        Dodge = 14,
        DamageReflex = 15
    }

    public enum ItemStatus
    {
        EMPTY = 0,
        UNEQUIPPED = 1,
        EQUIPPED = 2,
        SIZE = 3,
        SELECT = 4,
        CEQUIPPED = 5,
        UNCEQUIPPED = 6
    }

    public enum SlotState
    {
        EMPTY = 0,
        OCCUPIED = 1,
        FULL = 2,
        LOCKED = 3,
        SIZE = 4
    }

    public enum AccessoryGrade
    {
        None = 0,
        Normal = 1,
        Rare = 2,
        Unique = 3,
        Legendary = 4
    }

    [SerializeField]
    public SlotState slotState;

    [SerializeField]
    public ItemStatus Status;

    [SerializeField]
    public AccessoryGrade Grade;

    [SerializeField]
    public string ItemName;

    [SerializeField]
    public Sprite Itemsprite;

    [SerializeField]
    public int RequiredLevel;

    [SerializeField]
    public int ItemUpgradeLevel;

    [SerializeField]
    public int ItemUpgradeExp;

    [SerializeField]
    public int SlotIndex;

    [SerializeField]
    public int SortSlotIndex;

    [SerializeField]
    public int UpgradeTryCount;

    [SerializeField]
    public int InventoryID;

    [SerializeField]
    public int Sell_Price;

    [SerializeField]
    public int itemMaxUpgradeLevel;

    [SerializeField]
    public int AccessoryType;

    [SerializeField]
    public bool Deal;

    [SerializeField]
    public int ItemId;

    [SerializeField]
    public AccessoryOption MainOption;

    [SerializeField]
    public AccessoryOption[] SubOptions;

    private readonly string SubOptionFormat = "0 increases by 1%.";

    /// <summary>
    /// Holds 16 labels, one for each ItemOptions value from None (0) to DamageReflex (15). They are
    /// used as localization keys, not shown directly.
    /// </summary>
    private readonly string[] Char_Main_OptionString = new string[16]
    {
        "None",
        "Attack power",
        "Defense",
        "HP",
        "MP",
        "Critical Probability",
        "Critical Damage",
        "Skill damage",
        "Accuracy",
        "Stun probability",
        "Probability of freezing",
        "Addiction probability",
        "Gold Bonus",
        "Experience bonus",
        "Evasion rate",
        "Damage reflection"
    };

    private readonly string MainOptionFormat = "{0} + {1}%";

    /// <summary>
    /// slotState is set to FULL for any item built here.
    /// </summary>
    public AccessoryItem(ItemStatus status, AccessoryGrade grade, string name, Sprite sprite)
    {
        Status = status;
        Grade = grade;
        ItemName = name;
        Itemsprite = sprite;
        slotState = SlotState.FULL;
        // Normal gets 1 sub-option slot, Rare 2, and Unique and Legendary 3 each. Grade None
        // matches no case, so SubOptions stays null.
        switch (grade)
        {
        case AccessoryGrade.Normal:
            SubOptions = new AccessoryOption[1];
            break;
        case AccessoryGrade.Rare:
            SubOptions = new AccessoryOption[2];
            break;
        case AccessoryGrade.Unique:
        case AccessoryGrade.Legendary:
            SubOptions = new AccessoryOption[3];
            break;
        }
    }

    /// <summary>
    /// Builds a blank item with no grade. SubOptions stays null and itemMaxUpgradeLevel stays 0
    /// until SetGrade is called.
    /// </summary>
    public AccessoryItem()
    {
        Status = ItemStatus.UNEQUIPPED;
        ItemName = string.Empty;
        Grade = AccessoryGrade.None;
        Itemsprite = null;
        slotState = SlotState.FULL;
    }

    /// <summary>
    /// Truncates the value toward zero before formatting, so ATK with 12.7 gives the localized
    /// "Attack power" followed by " + 12%".
    /// </summary>
    public string MainOptionContents(ItemOptions options, float value)
    {
        return string.Format(MainOptionFormat, Localization.Localize(Char_Main_OptionString[(int)options]), (int)value);
    }

    public string MainOptionContent()
    {
        // Returns only the localized label of MainOption, with no value.
        return Localization.Localize(Char_Main_OptionString[(int)MainOption.OptionKinds]);
    }

    /// <summary>
    /// Picks the label table by AccessoryType: 2 or less uses the character labels and higher
    /// values the companion labels. An option missing from the chosen table leaves the key empty.
    /// The value is truncated to int before it is shown.
    /// </summary>
    public string SubOptionContents(ItemOptions options, float value, bool NoForamtString = false)
    {
        string text = string.Empty;
        // The character result puts two spaces after the label, a green value with %, then a space
        // and the localized "UP." key. For example Dodge 5.9 becomes "Evasion rate  5% UP." with
        // the value in green.
        if (AccessoryType <= 2)
        {
            switch (options)
            {
            case ItemOptions.HitRate:
                text = "Accuracy";
                break;
            case ItemOptions.Critical:
                text = "Critical Probability";
                break;
            case ItemOptions.CriticalATK:
                text = "Critical Damage";
                break;
            case ItemOptions.SkillATK:
                text = "Skill damage";
                break;
            case ItemOptions.Stun:
                text = "Stun probability";
                break;
            case ItemOptions.Freezing:
                text = "Probability of freezing";
                break;
            case ItemOptions.Poison:
                text = "Addiction probability";
                break;
            case ItemOptions.GoldBonus:
                text = "Gold Bonus";
                break;
            case ItemOptions.ExperienceBonus:
                text = "Experience bonus";
                break;
            case ItemOptions.Dodge:
                text = "Evasion rate";
                break;
            case ItemOptions.DamageReflex:
                text = "Damage reflection";
                break;
            }
            // With this flag set, only the localized label is returned, with no number or color
            // markup.
            if (NoForamtString)
            {
                return Localization.Localize(text);
            }
            return string.Format("{0}  <color=#00FF00FF>{1}%</color> " + Localization.Localize("UP."), Localization.Localize(text), (int)value);
        }
        switch (options)
        {
        case ItemOptions.HitRate:
            text = "Accuracy";
            break;
        case ItemOptions.Critical:
            text = "Critical Probability";
            break;
        case ItemOptions.CriticalATK:
            text = "Critical Damage";
            break;
        case ItemOptions.SkillATK:
            text = "Skill damage";
            break;
        case ItemOptions.DEF:
            text = "Defense";
            break;
        case ItemOptions.Dodge:
            text = "Evasion rate";
            break;
        case ItemOptions.DamageReflex:
            text = "Damage reflection";
            break;
        }
        if (NoForamtString)
        {
            return Localization.Localize(text);
        }
        // Companion DEF is a flat amount, so it is shown without %. The other companion stats keep
        // %, with no space before "UP.".
        if (options == ItemOptions.DEF)
        {
            return string.Format("{0} <color=#00FF00FF>{1}</color> " + Localization.Localize("UP."), Localization.Localize(text), (int)value);
        }
        return string.Format("{0} <color=#00FF00FF>{1}%</color>" + Localization.Localize("UP."), Localization.Localize(text), (int)value);
    }

    /// <summary>
    /// Leaves the cap unchanged for grade None. Otherwise Normal, Rare, Unique and Legendary cap at
    /// 5, 10, 15 and 20.
    /// </summary>
    public void SetMaxLevel()
    {
        if (Grade == AccessoryGrade.None)
        {
            return;
        }
        switch (Grade)
        {
        case AccessoryGrade.Normal:
            itemMaxUpgradeLevel = 5;
            break;
        case AccessoryGrade.Rare:
            itemMaxUpgradeLevel = 10;
            break;
        case AccessoryGrade.Unique:
            itemMaxUpgradeLevel = 15;
            break;
        case AccessoryGrade.Legendary:
            itemMaxUpgradeLevel = 20;
            break;
        }
    }

    /// <summary>
    /// Uses the same caps as SetMaxLevel. SubOptions is not resized, so changing the grade later
    /// does not change how many sub-options the item holds.
    /// </summary>
    public void SetGrade(AccessoryGrade grade)
    {
        Grade = grade;
        switch (grade)
        {
        case AccessoryGrade.Normal:
            itemMaxUpgradeLevel = 5;
            break;
        case AccessoryGrade.Rare:
            itemMaxUpgradeLevel = 10;
            break;
        case AccessoryGrade.Unique:
            itemMaxUpgradeLevel = 15;
            break;
        case AccessoryGrade.Legendary:
            itemMaxUpgradeLevel = 20;
            break;
        }
    }
}
