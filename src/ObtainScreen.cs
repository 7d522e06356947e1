/*
 * Fills and shows a popup with up to three reward slots, each holding an icon, a star row, a level
 * label, an amount label and a background. InitializeReward is the entry point. It copies the
 * three reward types from an AchievementReward into this screen's own enums. It then picks how
 * many slots to fill from which types are nonzero, and runs the reset methods and then the
 * per-slot message and icon methods. InitializeMessage stores the reward name that InitializeIcon
 * later uses as the sprite name, so messages must be filled before icons. Show and OnBack hide and
 * restore the lobby stamina text, and the confirm button refreshes the achievement or equipment
 * screen before closing.
 */
using UnityEngine;
using UnityEngine.UI;


using static ServerFunction;

/// <summary>
/// Extends Show and OnBack from ActiveScreen. None of the Inspector references below are
/// null-checked, so each one must be assigned for the Initialize and Reset methods to run.
/// </summary>
public class ObtainScreen : ActiveScreen
{
	/// <summary>
	/// Sprite names looked up inside asset bundles; they are used for the reward types whose icon
	/// does not depend on the reward name.
	/// </summary>
	public const string GOLD_ICON_STRING = "Gold";
    public const string GEM_ICON_STRING = "Gem";
    public const string EXP_ICON_STRING = "EXP Icon";
    public const string STAMINA_ICON_STRING = "StaminaIcon";

    public const string ACHIEVEMENT_ICON_PATH_STRING = "NewUI/AchievementIcons/";

    /// <summary>
    /// Icon images for slots 1 to 3. The matching InitializeIcon method shows and fills each one,
    /// and ResetIcons hides all three.
    /// </summary>
    [SerializeField]
    private Image rewardIcon;

    [SerializeField]
    private Image rewardIcon2;

    [SerializeField]
    private Image rewardIcon3;

    [SerializeField]
    private Text messageLabel;

    #region Reward Type Enum
    /// <summary>
    /// Members take values 0 to 11 in this order, with GOLD at 1 and STAMINA at 10. These are the
    /// same numbers that InitializeIcon passes to GetSpriteByRewardTypeAndName, for example
    /// COMPANION is 3 and FRAGMENT is 9.
    /// </summary>
    public enum RewardType
    {
        EMPTY,
        GOLD,
        GEM,
        COMPANION,
        CONSUMABLES,
        WEAPON,
        ARMOR,
        EXP,
        MATERIAL,
        FRAGMENT,
        STAMINA,
        SIZE
    }

    /// <summary>
    /// Has the same members and values as RewardType, but is a separate type used only for slot 2.
    /// InitializeReward maps into it from AchievementReward.RewardType2 member by member.
    /// </summary>
    public enum RewardType2
    {
        EMPTY,
        GOLD,
        GEM,
        COMPANION,
        CONSUMABLES,
        WEAPON,
        ARMOR,
        EXP,
        MATERIAL,
        FRAGMENT,
        STAMINA,
        SIZE
    }

    /// <summary>
    /// Slot 3 counterpart of RewardType, with identical members and values.
    /// </summary>
    public enum RewardType3
    {
        EMPTY,
        GOLD,
        GEM,
        COMPANION,
        CONSUMABLES,
        WEAPON,
        ARMOR,
        EXP,
        MATERIAL,
        FRAGMENT,
        STAMINA,
        SIZE
    }

    /// <summary>
    /// Current type of each slot. InitializeReward writes these, and InitializeIcon and
    /// InitializeMessage branch on them to pick the sprite source and the amount label style.
    /// </summary>
    [SerializeField]
    private RewardType rewardTypeEnum;

    [SerializeField]
    private RewardType2 rewardTypeEnum2;

    [SerializeField]
    private RewardType3 rewardTypeEnum3;

    /// <summary>
    /// Public setter so callers can set a slot type directly before calling the Initialize methods.
    /// </summary>
    public RewardType RewardTypeEnum
    {
        get
        {
            return rewardTypeEnum;
        }

        set
        {
            rewardTypeEnum = value;
        }
    }

    public RewardType2 RewardTypeEnum2
    {
        get
        {
            return rewardTypeEnum2;
        }

        set
        {
            rewardTypeEnum2 = value;
        }
    }

    public RewardType3 RewardTypeEnum3
    {
        get
        {
            return rewardTypeEnum3;
        }

        set
        {
            rewardTypeEnum3 = value;
        }
    }

    #endregion

    #region Message
    /// <summary>
    /// Plain amount labels, shown only for GOLD, GEM and EXP rewards.
    /// </summary>
    [SerializeField]
    private Text rewardAmtLabel;

    [SerializeField]
    private Text rewardAmtLabel2;

    [SerializeField]
    private Text rewardAmtLabel3;

    /// <summary>
    /// Quantity-style amount labels, used for every other type.
    /// </summary>
    [SerializeField]
    private Text rewardAmtXLabel;

    [SerializeField]
    private Text rewardAmtXLabel2;

    [SerializeField]
    private Text rewardAmtXLabel3;

    /// <summary>
    /// Level labels, made visible only for WEAPON and ARMOR; other matched types hide them.
    /// </summary>
    [SerializeField]
    private Text rewardReqLevel;

    [SerializeField]
    private Text rewardReqLevel2;

    [SerializeField]
    private Text rewardReqLevel3;

    /// <summary>
    /// Name of each slot's reward. InitializeMessage writes it, and InitializeIcon reads it as the
    /// sprite name for name-based types.
    /// </summary>
    [SerializeField]
    private string rewardName;

    [SerializeField]
    private string rewardName2;

    [SerializeField]
    private string rewardName3;

    /// <summary>
    /// Slot containers. ResetIcons turns them off, and InitializeIcon turns its own one back on.
    /// </summary>
    [SerializeField]
    private GameObject rewardContainer;

    [SerializeField]
    private GameObject rewardContainer2;

    [SerializeField]
    private GameObject rewardContainer3;

    public string RewardName
    {
        get
        {
            return rewardName;
        }

        set
        {
            rewardName = value;
        }
    }

    public string RewardName2
    {
        get
        {
            return rewardName2;
        }

        set
        {
            rewardName2 = value;
        }
    }

    public string RewardName3
    {
        get
        {
            return rewardName3;
        }

        set
        {
            rewardName3 = value;
        }
    }

    /// <summary>
    /// Background objects whose Image component receives the category sprite at the end of each
    /// InitializeIcon call.
    /// </summary>
    [SerializeField]
    private GameObject rewardBG;

    [SerializeField]
    private GameObject rewardBG2;

    [SerializeField]
    private GameObject rewardBG3;

    /// <summary>
    /// Star row parents. Child i is the i-th star, so showing N stars activates children 0 to N-1.
    /// </summary>
    [SerializeField]
    private GameObject rewardStar;

    [SerializeField]
    private GameObject rewardStar2;

    [SerializeField]
    private GameObject rewardStar3;

    /// <summary>
    /// Shows slot 1 and loads its icon, stars, level label and background for rewardTypeEnum. The
    /// passed strings come from the reward's category, star count and required level. rewardName
    /// must already be set, normally by InitializeMessage.
    /// </summary>
    public void InitializeIcon(string categoryNamePassed, string rewardStarPassed, string rewardReqLevelPassed)
    {
        // Activates the container and icon and clears any tint before the type checks. The slot
        // therefore becomes visible even when no type branch matches.
        rewardContainer.gameObject.SetActive(true);
        rewardIcon.gameObject.SetActive(true);
        rewardIcon.color = Color.white;

        if (rewardTypeEnum == (RewardType)System.Enum.ToObject(typeof(RewardType), 0) && rewardTypeEnum == RewardType.SIZE)
            return;

        // Only GOLD to STAMINA are matched. For any other value the icon sprite and level label
        // keep their previous state, but the background is still set.
        if (rewardTypeEnum == RewardType.GOLD)
        {
            // Slot 1 takes gold and gem from the currency bundle. Slots 2 and 3 and
            // GetSpriteByRewardTypeAndName load them from the icon bundle instead.
            rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(GameInformation.currencyBundleLink, GameInformation.currencyBundleVersion, GOLD_ICON_STRING);
            rewardReqLevel.gameObject.SetActive(false);
        }
        else if (rewardTypeEnum == RewardType.GEM)
        {
            rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(GameInformation.currencyBundleLink, GameInformation.currencyBundleVersion, GEM_ICON_STRING);
            rewardReqLevel.gameObject.SetActive(false);
        }
        else if (rewardTypeEnum == RewardType.COMPANION)
        {
            // Type number 3 equals RewardType.COMPANION, so the sprite comes from the pet icon
            // bundle under rewardName.
            GetSpriteByRewardTypeAndName(rewardIcon, 3, rewardName);
            rewardReqLevel.gameObject.SetActive(false);

            // Convert.ToInt32 parses the star string, so "3" turns on children 0, 1 and 2. A null
            // string gives 0 stars, and a non-numeric string throws. The count must not exceed the
            // star row's child count, or GetChild throws.
            for(int i = 0; i < System.Convert.ToInt32(rewardStarPassed); i++)
            {
                rewardStar.transform.GetChild(i).gameObject.SetActive(true);
            }
        }
        else if (rewardTypeEnum == RewardType.CONSUMABLES)
        {
            GetSpriteByRewardTypeAndName(rewardIcon, 4, rewardName);
            rewardReqLevel.gameObject.SetActive(false);
        }
        else if (rewardTypeEnum == RewardType.WEAPON)
        {
            GetSpriteByRewardTypeAndName(rewardIcon, 5, rewardName);
            // Builds the label from the localized "LVL." text followed by the raw level string, so
            // a level of "15" is appended directly with no space.
            rewardReqLevel.transform.GetComponent<Text>().text = Localization.Localize("LVL.") + rewardReqLevelPassed;
            rewardReqLevel.gameObject.SetActive(true);

            for (int i = 0; i < System.Convert.ToInt32(rewardStarPassed); i++)
            {
                rewardStar.transform.GetChild(i).gameObject.SetActive(true);
            }
        }
        else if (rewardTypeEnum == RewardType.ARMOR)
        {
            GetSpriteByRewardTypeAndName(rewardIcon, 6, rewardName);
            rewardReqLevel.transform.GetComponent<Text>().text = Localization.Localize("LVL.") + rewardReqLevelPassed;
            rewardReqLevel.gameObject.SetActive(true);

            for (int i = 0; i < System.Convert.ToInt32(rewardStarPassed); i++)
            {
                rewardStar.transform.GetChild(i).gameObject.SetActive(true);
            }
        }
        else if (rewardTypeEnum == RewardType.EXP)
        {
            GetSpriteByRewardTypeAndName(rewardIcon, 7, rewardName);
            rewardReqLevel.gameObject.SetActive(false);
        }
        else if (rewardTypeEnum == RewardType.MATERIAL)
        {
            GetSpriteByRewardTypeAndName(rewardIcon, 8, rewardName);
            rewardReqLevel.gameObject.SetActive(false);
        }
        else if (rewardTypeEnum == RewardType.FRAGMENT)
        {
            GetSpriteByRewardTypeAndName(rewardIcon, 9, rewardName);
            rewardReqLevel.gameObject.SetActive(false);
        }
        else if (rewardTypeEnum == RewardType.STAMINA)
        {
            GetSpriteByRewardTypeAndName(rewardIcon, 10, rewardName);
            rewardReqLevel.gameObject.SetActive(false);
        }

        // Uses the category string as the sprite name in the inner background bundle. The color is
        // reset to white so the sprite shows untinted.
        rewardBG.transform.GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(GameInformation.innerBackgroundBundleLink, GameInformation.innerBackgroundBundleVersion, categoryNamePassed);
        rewardBG.GetComponent<Image>().color = Color.white;
    }

	/// <summary>
	/// Fills slot 1's amount label and stores the reward name that InitializeIcon later reads. The
	/// rewardName parameter hides the field, so the value is assigned through the RewardName
	/// property.
	/// </summary>
	public void InitializeMessage(string amount, string rewardName)
    {
		// This activation is overridden just below when the quantity-style label is used instead.
		rewardAmtLabel.gameObject.SetActive(true);

        // Currency and EXP amounts show the bare number. All other types, including EMPTY, use the
        // quantity label.
        if(rewardTypeEnum == RewardType.GOLD || rewardTypeEnum == RewardType.GEM || rewardTypeEnum == RewardType.EXP)
        {
            rewardAmtLabel.text = amount.ToString();
            rewardAmtLabel.gameObject.SetActive(true);
            rewardAmtXLabel.gameObject.SetActive(false);
        }
        else
        {
            // Adds an "X " prefix, so an amount of "5" displays as "X 5".
            rewardAmtXLabel.text = "X " + amount.ToString();
            rewardAmtXLabel.gameObject.SetActive(true);
            rewardAmtLabel.gameObject.SetActive(false);
        }

        RewardName = rewardName;
    }

    /// <summary>
    /// Hides every amount label in all three slots. Only the plain labels have their text cleared,
    /// and the X labels keep their old text until the next InitializeMessage overwrites it.
    /// </summary>
    public void ResetMessages()
    {
        rewardAmtLabel.text = string.Empty;
        rewardAmtLabel.gameObject.SetActive(false);
        rewardAmtXLabel.gameObject.SetActive(false);

        rewardAmtLabel2.text = string.Empty;
        rewardAmtLabel2.gameObject.SetActive(false);
        rewardAmtXLabel2.gameObject.SetActive(false);

        rewardAmtLabel3.text = string.Empty;
        rewardAmtLabel3.gameObject.SetActive(false);
        rewardAmtXLabel3.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides all three slot containers and icons and turns off stars. It leaves level labels,
    /// backgrounds and amount labels untouched.
    /// </summary>
    public void ResetIcons()
    {
        rewardContainer.gameObject.SetActive(false);
        rewardIcon.gameObject.SetActive(false);
        rewardIcon2.gameObject.SetActive(false);
        rewardIcon3.gameObject.SetActive(false);

        rewardContainer2.gameObject.SetActive(false);
        rewardContainer3.gameObject.SetActive(false);

        // Assumes each star row has at least five children; fewer makes GetChild throw.
        for (int i = 0; i < 5; i++)
        {
            rewardStar.transform.GetChild(i).gameObject.SetActive(false);
        }

        for (int i = 0; i < 5; i++)
        {
            rewardStar2.transform.GetChild(i).gameObject.SetActive(false);
        }

        for (int i = 0; i < 5; i++)
        {
            rewardStar.transform.GetChild(i).gameObject.SetActive(false);
        }

        for (int i = 0; i < 5; i++)
        {
            rewardStar3.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Slot 2 version of InitializeIcon, with the same branch order and star and level rules. It
    /// reads rewardTypeEnum2, rewardName2 and the slot 2 objects, and takes gold and gem from the
    /// icon bundle.
    /// </summary>
    public void InitializeIcon2(string categoryNamePassed, string rewardStarPassed, string rewardReqLevelPassed)
    {
        rewardContainer2.gameObject.SetActive(true);
        rewardIcon2.gameObject.SetActive(true);
        rewardIcon2.color = Color.white;

        if (rewardTypeEnum2 == (RewardType2)System.Enum.ToObject(typeof(RewardType2), 0) && rewardTypeEnum2 == RewardType2.SIZE)
            return;

        if (rewardTypeEnum2 == RewardType2.GOLD)
        {
            rewardIcon2.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(GameInformation.iconBundleLink, GameInformation.iconBundleVersion, GOLD_ICON_STRING);
            rewardReqLevel2.gameObject.SetActive(false);
        }
        else if (rewardTypeEnum2 == RewardType2.GEM)
        {
            rewardIcon2.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(GameInformation.iconBundleLink, GameInformation.iconBundleVersion, GEM_ICON_STRING);
            rewardReqLevel2.gameObject.SetActive(false);
        }
        else if (rewardTypeEnum2 == RewardType2.COMPANION)
        {
            GetSpriteByRewardTypeAndName(rewardIcon2, 3, rewardName2);
            rewardReqLevel2.gameObject.SetActive(false);

            for (int i = 0; i < System.Convert.ToInt32(rewardStarPassed); i++)
            {
                rewardStar2.transform.GetChild(i).gameObject.SetActive(true);
            }
        }
        else if (rewardTypeEnum2 == RewardType2.CONSUMABLES)
        {
            GetSpriteByRewardTypeAndName(rewardIcon2, 4, rewardName2);
            rewardReqLevel2.gameObject.SetActive(false);
        }
        else if (rewardTypeEnum2 == RewardType2.WEAPON)
        {
            GetSpriteByRewardTypeAndName(rewardIcon2, 5, rewardName2);
            rewardReqLevel2.transform.GetComponent<Text>().text = Localization.Localize("LVL.") + rewardReqLevelPassed;
            rewardReqLevel2.gameObject.SetActive(true);

            for (int i = 0; i < System.Convert.ToInt32(rewardStarPassed); i++)
            {
                rewardStar2.transform.GetChild(i).gameObject.SetActive(true);
            }
        }
        else if (rewardTypeEnum2 == RewardType2.ARMOR)
        {
            GetSpriteByRewardTypeAndName(rewardIcon2, 6, rewardName2);
            rewardReqLevel2.transform.GetComponent<Text>().text = Localization.Localize("LVL.") + rewardReqLevelPassed;
            rewardReqLevel2.gameObject.SetActive(true);

            for (int i = 0; i < System.Convert.ToInt32(rewardStarPassed); i++)
            {
                rewardStar2.transform.GetChild(i).gameObject.SetActive(true);
            }
        }
        else if (rewardTypeEnum2 == RewardType2.EXP)
        {
            GetSpriteByRewardTypeAndName(rewardIcon2, 7, rewardName2);
            rewardReqLevel2.gameObject.SetActive(false);
        }
        else if (rewardTypeEnum2 == RewardType2.MATERIAL)
        {
            GetSpriteByRewardTypeAndName(rewardIcon2, 8, rewardName2);
            rewardReqLevel2.gameObject.SetActive(false);
        }
        else if (rewardTypeEnum2 == RewardType2.FRAGMENT)
        {
            GetSpriteByRewardTypeAndName(rewardIcon2, 9, rewardName2);
            rewardReqLevel2.gameObject.SetActive(false);
        }
        else if (rewardTypeEnum2 == RewardType2.STAMINA)
        {
            GetSpriteByRewardTypeAndName(rewardIcon2, 10, rewardName2);
            rewardReqLevel2.gameObject.SetActive(false);
        }

        rewardBG2.transform.GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(GameInformation.innerBackgroundBundleLink, GameInformation.innerBackgroundBundleVersion, categoryNamePassed);
        rewardBG2.GetComponent<Image>().color = Color.white;
    }

    /// <summary>
    /// Slot 3 version of InitializeIcon, reading rewardTypeEnum3, rewardName3 and the slot 3
    /// objects, with gold and gem from the icon bundle.
    /// </summary>
    public void InitializeIcon3(string categoryNamePassed, string rewardStarPassed, string rewardReqLevelPassed)
    {
        rewardContainer3.gameObject.SetActive(true);
        rewardIcon3.gameObject.SetActive(true);
        rewardIcon3.color = Color.white;

        if (rewardTypeEnum3 == (RewardType3)System.Enum.ToObject(typeof(RewardType3), 0) && rewardTypeEnum3 == RewardType3.SIZE)
            return;

        if (rewardTypeEnum3 == RewardType3.GOLD)
        {
            rewardIcon3.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(GameInformation.iconBundleLink, GameInformation.iconBundleVersion, GOLD_ICON_STRING);
            rewardReqLevel3.gameObject.SetActive(false);
        }
        else if (rewardTypeEnum3 == RewardType3.GEM)
        {
            rewardIcon3.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(GameInformation.iconBundleLink, GameInformation.iconBundleVersion, GEM_ICON_STRING);
            rewardReqLevel3.gameObject.SetActive(false);
        }
        else if (rewardTypeEnum3 == RewardType3.COMPANION)
        {
            GetSpriteByRewardTypeAndName(rewardIcon3, 3, rewardName3);
            rewardReqLevel3.gameObject.SetActive(false);

            for (int i = 0; i < System.Convert.ToInt32(rewardStarPassed); i++)
            {
                rewardStar3.transform.GetChild(i).gameObject.SetActive(true);
            }
        }
        else if (rewardTypeEnum3 == RewardType3.CONSUMABLES)
        {
            GetSpriteByRewardTypeAndName(rewardIcon3, 4, rewardName3);
            rewardReqLevel3.gameObject.SetActive(false);
        }
        else if (rewardTypeEnum3 == RewardType3.WEAPON)
        {
            GetSpriteByRewardTypeAndName(rewardIcon3, 5, rewardName3);
            rewardReqLevel3.transform.GetComponent<Text>().text = Localization.Localize("LVL.") + rewardReqLevelPassed;
            rewardReqLevel3.gameObject.SetActive(true);

            for (int i = 0; i < System.Convert.ToInt32(rewardStarPassed); i++)
            {
                rewardStar3.transform.GetChild(i).gameObject.SetActive(true);
            }
        }
        else if (rewardTypeEnum3 == RewardType3.ARMOR)
        {
            GetSpriteByRewardTypeAndName(rewardIcon3, 6, rewardName3);
            rewardReqLevel3.transform.GetComponent<Text>().text = Localization.Localize("LVL.") + rewardReqLevelPassed;
            rewardReqLevel3.gameObject.SetActive(true);

            for (int i = 0; i < System.Convert.ToInt32(rewardStarPassed); i++)
            {
                rewardStar3.transform.GetChild(i).gameObject.SetActive(true);
            }
        }
        else if (rewardTypeEnum3 == RewardType3.EXP)
        {
            GetSpriteByRewardTypeAndName(rewardIcon3, 7, rewardName3);
            rewardReqLevel3.gameObject.SetActive(false);
        }
        else if (rewardTypeEnum3 == RewardType3.MATERIAL)
        {
            GetSpriteByRewardTypeAndName(rewardIcon3, 8, rewardName3);
            rewardReqLevel3.gameObject.SetActive(false);
        }
        else if (rewardTypeEnum3 == RewardType3.FRAGMENT)
        {
            GetSpriteByRewardTypeAndName(rewardIcon3, 9, rewardName3);
            rewardReqLevel3.gameObject.SetActive(false);
        }
        else if (rewardTypeEnum3 == RewardType3.STAMINA)
        {
            GetSpriteByRewardTypeAndName(rewardIcon3, 10, rewardName3);
            rewardReqLevel3.gameObject.SetActive(false);
        }

        rewardBG3.transform.GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(GameInformation.innerBackgroundBundleLink, GameInformation.innerBackgroundBundleVersion, categoryNamePassed);
        rewardBG3.GetComponent<Image>().color = Color.white;
    }

    /// <summary>
    /// Slot 2 version of InitializeMessage. Here the quantity label receives the amount with no
    /// prefix, so "5" displays as "5".
    /// </summary>
    public void InitializeMessage2(string amount, string rewardName2)
    {
        rewardAmtLabel2.gameObject.SetActive(true);

        if (rewardTypeEnum2 == RewardType2.GOLD || rewardTypeEnum2 == RewardType2.GEM || rewardTypeEnum2 == RewardType2.EXP)
        {
            rewardAmtLabel2.text = amount.ToString();
            rewardAmtLabel2.gameObject.SetActive(true);
            rewardAmtXLabel2.gameObject.SetActive(false);
        }
        else
        {
            rewardAmtXLabel2.text = amount.ToString();
            rewardAmtXLabel2.gameObject.SetActive(true);
            rewardAmtLabel2.gameObject.SetActive(false);
        }

        RewardName2 = rewardName2;
    }

    /// <summary>
    /// Slot 3 version of InitializeMessage. Like slot 2, the quantity label shows the bare amount.
    /// </summary>
    public void InitializeMessage3(string amount, string rewardName3)
    {
        rewardAmtLabel3.gameObject.SetActive(true);

        if (rewardTypeEnum3 == RewardType3.GOLD || rewardTypeEnum3 == RewardType3.GEM || rewardTypeEnum3 == RewardType3.EXP)
        {
            rewardAmtLabel3.text = amount.ToString();
            rewardAmtLabel3.gameObject.SetActive(true);
            rewardAmtXLabel3.gameObject.SetActive(false);
        }
        else
        {
            rewardAmtXLabel3.text = amount.ToString();
            rewardAmtXLabel3.gameObject.SetActive(true);
            rewardAmtLabel3.gameObject.SetActive(false);
        }

        RewardName3 = rewardName3;
    }

    /// <summary>
    /// Loads a sprite into image according to a type number matching the RewardType values 1 to 10.
    /// Types 1, 2, 7 and 10 use fixed sprite names and ignore rewardName. Types 8 and 9 share the
    /// material bundle, and the others look up rewardName in their own bundle. Any other number
    /// leaves the sprite as it was.
    /// </summary>
    public void GetSpriteByRewardTypeAndName(Image image, int rewardType, string rewardName)
    {
        if (rewardType == 1)
            image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(GameInformation.iconBundleLink, GameInformation.iconBundleVersion, GOLD_ICON_STRING);
        else if (rewardType == 2)
            image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(GameInformation.iconBundleLink, GameInformation.iconBundleVersion, GEM_ICON_STRING);
        else if (rewardType == 3)
            image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(GameInformation.petIconBundleLink, GameInformation.petIconBundleVersion, rewardName);
        else if (rewardType == 4)
            image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(GameInformation.itemItemBundleLink, GameInformation.itemItemBundleVersion, rewardName);
        else if (rewardType == 5)
            image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(GameInformation.weaponBundleLink, GameInformation.weaponBundleVersion, rewardName);
        else if (rewardType == 6)
        {
            // Armor sprites come from the male armor bundle when CharacterPlayer is 0 and from the
            // female armor bundle otherwise.
            if (GameInformation.CharacterPlayer == 0)
                image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(GameInformation.maleArmorItemBundleLink, GameInformation.malearmoritemBundleVersion, rewardName);
            else
                image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(GameInformation.femaleArmorItemBundleLink, GameInformation.femaleArmorItemBundleVersion, rewardName);
        }
        else if (rewardType == 7)
            image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(GameInformation.iconBundleLink, GameInformation.iconBundleVersion, EXP_ICON_STRING);
        else if (rewardType == 8 || rewardType == 9)
            image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(GameInformation.materialBundleLink, GameInformation.materialBundleVersion, rewardName);
        else if (rewardType == 10)
            image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(GameInformation.iconBundleLink, GameInformation.iconBundleVersion, STAMINA_ICON_STRING);

        // Runs even when no type matched, so any earlier tint is always cleared.
        image.color = Color.white;
    }
    #endregion

    /// <summary>
    /// Handles the confirm button: plays the tap sound, refreshes whichever of the looked-up
    /// screens is open, then closes this popup through OnBack.
    /// </summary>
    public void OnConfirmButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");

        // The as cast yields null when the returned screen is not of the named type, and the null
        // checks below rely on that.
        AchievementsScreen tempAchievementScreen = UIScreenManager.Instance.GetActiveScreen("AchievementsPanel") as AchievementsScreen;
        EquipmentScreen tempEquipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
        InventorySystemScreen tempInventoryScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;

        if (tempAchievementScreen != null)
        {
            // Reloads achievements for the previously selected category. The coroutine runs on
            // this component.
            StartCoroutine(ServerFunction.Achievement.GetAchievements(tempAchievementScreen.previousCategorySet, false));
        }

        if (tempEquipmentScreen != null)
            tempEquipmentScreen.ShowPlayer();

        // Runs last so the refresh calls above are issued before this screen's OnBack logic and
        // the stamina text restore.
        OnBack();
    }

    /// <summary>
    /// Shows the popup over a dimmed background and hides the lobby stamina text while the lobby
    /// HUD is the active screen. OnBack turns that text back on.
    /// </summary>
    public override void Show()
    {
        base.Show();

        LobbyHUDScreen tempLobbyHUD = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;

        if (tempLobbyHUD != null)
        {
            // Disables only the Text on the stamina canvas's first child; the canvas itself stays
            // active.
            LobbyGenerator.Instance.staminaCanvas.transform.GetChild(0).GetComponent<Text>().enabled = false;
        }

        // Black at alpha 100/255, about 0.39, behind the popup.
        GetComponent<Image>().color = new Color(0, 0, 0, 100f / 255f);
    }

    /// <summary>
    /// Entry point that turns an AchievementReward into the popup contents. It maps the three
    /// types, then fills one, two or three slots depending on which reward types are nonzero.
    /// </summary>
    public void InitializeReward(AchievementReward reward)
    {
        // Maps member by member from AchievementReward's enum. A value with no branch here, such
        // as value 0, leaves rewardTypeEnum holding whatever the previous reward set.
        if (reward.RewardTypeEnum == AchievementReward.RewardType.GOLD)
            RewardTypeEnum = RewardType.GOLD;
        else if (reward.RewardTypeEnum == AchievementReward.RewardType.GEM)
            RewardTypeEnum = RewardType.GEM;
        else if (reward.RewardTypeEnum == AchievementReward.RewardType.COMPANION)
            RewardTypeEnum = RewardType.COMPANION;
        else if (reward.RewardTypeEnum == AchievementReward.RewardType.CONSUMABLES)
            RewardTypeEnum = RewardType.CONSUMABLES;
        else if (reward.RewardTypeEnum == AchievementReward.RewardType.WEAPON)
            RewardTypeEnum = RewardType.WEAPON;
        else if (reward.RewardTypeEnum == AchievementReward.RewardType.ARMOR)
            RewardTypeEnum = RewardType.ARMOR;
        else if (reward.RewardTypeEnum == AchievementReward.RewardType.EXP)
            RewardTypeEnum = RewardType.EXP;
        else if (reward.RewardTypeEnum == AchievementReward.RewardType.FRAGMENT)
            RewardTypeEnum = RewardType.FRAGMENT;
        else if (reward.RewardTypeEnum == AchievementReward.RewardType.MATERIAL)
            RewardTypeEnum = RewardType.MATERIAL;
        else if (reward.RewardTypeEnum == AchievementReward.RewardType.STAMINA)
            RewardTypeEnum = RewardType.STAMINA;

        if (reward.RewardTypeEnum2 == AchievementReward.RewardType2.GOLD)
            RewardTypeEnum2 = RewardType2.GOLD;
        else if (reward.RewardTypeEnum2 == AchievementReward.RewardType2.GEM)
            RewardTypeEnum2 = RewardType2.GEM;
        else if (reward.RewardTypeEnum2 == AchievementReward.RewardType2.COMPANION)
            RewardTypeEnum2 = RewardType2.COMPANION;
        else if (reward.RewardTypeEnum2 == AchievementReward.RewardType2.CONSUMABLES)
            RewardTypeEnum2 = RewardType2.CONSUMABLES;
        else if (reward.RewardTypeEnum2 == AchievementReward.RewardType2.WEAPON)
            RewardTypeEnum2 = RewardType2.WEAPON;
        else if (reward.RewardTypeEnum2 == AchievementReward.RewardType2.ARMOR)
            RewardTypeEnum2 = RewardType2.ARMOR;
        else if (reward.RewardTypeEnum2 == AchievementReward.RewardType2.EXP)
            RewardTypeEnum2 = RewardType2.EXP;
        else if (reward.RewardTypeEnum2 == AchievementReward.RewardType2.FRAGMENT)
            RewardTypeEnum2 = RewardType2.FRAGMENT;
        else if (reward.RewardTypeEnum2 == AchievementReward.RewardType2.MATERIAL)
            RewardTypeEnum2 = RewardType2.MATERIAL;
        else if (reward.RewardTypeEnum2 == AchievementReward.RewardType2.STAMINA)
            RewardTypeEnum2 = RewardType2.STAMINA;

        if (reward.RewardTypeEnum3 == AchievementReward.RewardType3.GOLD)
            RewardTypeEnum3 = RewardType3.GOLD;
        else if (reward.RewardTypeEnum3 == AchievementReward.RewardType3.GEM)
            RewardTypeEnum3 = RewardType3.GEM;
        else if (reward.RewardTypeEnum3 == AchievementReward.RewardType3.COMPANION)
            RewardTypeEnum3 = RewardType3.COMPANION;
        else if (reward.RewardTypeEnum3 == AchievementReward.RewardType3.CONSUMABLES)
            RewardTypeEnum3 = RewardType3.CONSUMABLES;
        else if (reward.RewardTypeEnum3 == AchievementReward.RewardType3.WEAPON)
            RewardTypeEnum3 = RewardType3.WEAPON;
        else if (reward.RewardTypeEnum3 == AchievementReward.RewardType3.ARMOR)
            RewardTypeEnum3 = RewardType3.ARMOR;
        else if (reward.RewardTypeEnum3 == AchievementReward.RewardType3.EXP)
            RewardTypeEnum3 = RewardType3.EXP;
        else if (reward.RewardTypeEnum3 == AchievementReward.RewardType3.FRAGMENT)
            RewardTypeEnum3 = RewardType3.FRAGMENT;
        else if (reward.RewardTypeEnum3 == AchievementReward.RewardType3.MATERIAL)
            RewardTypeEnum3 = RewardType3.MATERIAL;
        else if (reward.RewardTypeEnum3 == AchievementReward.RewardType3.STAMINA)
            RewardTypeEnum3 = RewardType3.STAMINA;

        // All three types nonzero, so all three slots are filled. Messages come before icons
        // because InitializeIcon reads the names InitializeMessage stores. ResetIcons in between
        // leaves the labels untouched.
        if (reward.RewardTypeEnum != (AchievementReward.RewardType)System.Enum.ToObject(typeof(AchievementReward.RewardType), 0) && reward.RewardTypeEnum2 != (AchievementReward.RewardType2)System.Enum.ToObject(typeof(AchievementReward.RewardType2), 0) && reward.RewardTypeEnum3 != (AchievementReward.RewardType3)System.Enum.ToObject(typeof(AchievementReward.RewardType3), 0))
        {
            ResetMessages();

            InitializeMessage(reward.Amount, reward.RewardName);
            InitializeMessage2(reward.Amount2, reward.RewardName2);
            InitializeMessage3(reward.Amount3, reward.RewardName3);

            ResetIcons();
            InitializeIcon(reward.RewardCategory, reward.RewardStar, reward.RewardReqLevel);
            InitializeIcon2(reward.RewardCategory2, reward.RewardStar2, reward.RewardReqLevel2);
            InitializeIcon3(reward.RewardCategory3, reward.RewardStar3, reward.RewardReqLevel3);
        }
        else if (reward.RewardTypeEnum != (AchievementReward.RewardType)System.Enum.ToObject(typeof(AchievementReward.RewardType), 0) && reward.RewardTypeEnum2 != (AchievementReward.RewardType2)System.Enum.ToObject(typeof(AchievementReward.RewardType2), 0))
        {
            // First two types nonzero and third zero. Slot 3 stays hidden because both reset
            // methods hide it and nothing re-enables it.
            ResetMessages();

            InitializeMessage(reward.Amount, reward.RewardName);
            InitializeMessage2(reward.Amount2, reward.RewardName2);

            ResetIcons();
            InitializeIcon(reward.RewardCategory, reward.RewardStar, reward.RewardReqLevel);
            InitializeIcon2(reward.RewardCategory2, reward.RewardStar2, reward.RewardReqLevel2);
        }
        else
        {
            // Reached whenever the first or second type is 0, so only slot 1 is shown even if the
            // third type is nonzero.
            ResetMessages();
            ResetIcons();

            InitializeMessage(reward.Amount, reward.RewardName);
            InitializeIcon(reward.RewardCategory, reward.RewardStar, reward.RewardReqLevel);
        }
        
    }

    /// <summary>
    /// Closes the screen through the base class, then re-enables the stamina text that Show
    /// disabled if the lobby HUD is the active screen.
    /// </summary>
    public override void OnBack()
    {
        base.OnBack();

        LobbyHUDScreen tempLobbyHUD = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;

        if (tempLobbyHUD != null)
        {
            // Mirrors the disable in Show on the same child Text component.
            LobbyGenerator.Instance.staminaCanvas.transform.GetChild(0).GetComponent<Text>().enabled = true;
        }
    }
}
