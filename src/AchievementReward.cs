/*
 * Drives one achievement row in the UI. It holds the row's identity and up to three reward slots,
 * each with a typed enum plus name, amount, star, required-level and category strings. It also
 * holds references to the labels, buttons and per-slot widgets. Other code fills the row through
 * the public properties, which read and write the fields directly with no checks or side effects.
 * ResetAchievement blanks the row for reuse: it hides every slot widget, star and button and
 * clears the reward data.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementReward : MonoBehaviour
{
    /// <summary>
    /// Identity of the achievement shown in this row, set by other code through the properties.
    /// </summary>
    [SerializeField] private int achievementType;
    [SerializeField] private int achievementCategory;
    [SerializeField] private int achievementID;
    /// <summary>
    /// Slot 1 starts as EMPTY, and ResetAchievement puts it back to EMPTY.
    /// </summary>
    [SerializeField] private RewardType rewardTypeEnum = RewardType.EMPTY;
    [SerializeField] private string rewardName;
    /// <summary>
    /// Amounts are kept as strings, so any numeric parsing is up to the code that reads them.
    /// </summary>
    [SerializeField] private string amount;
    [SerializeField] private string rewardStar;
    [SerializeField] private string rewardReqLevel;
    [SerializeField] private string rewardCategory;

    /// <summary>
    /// Slot 2 mirrors slot 1 field for field but uses its own enum type, RewardType2.
    /// </summary>
    [SerializeField] private RewardType2 rewardTypeEnum2 = RewardType2.EMPTY;
    [SerializeField] private string rewardName2;
    [SerializeField] private string amount2;
    [SerializeField] private string rewardStar2;
    [SerializeField] private string rewardReqLevel2;
    [SerializeField] private string rewardCategory2;

    /// <summary>
    /// Slot 3 has its own required-level field, like the other slots.
    /// </summary>
    [SerializeField] private RewardType3 rewardTypeEnum3 = RewardType3.EMPTY;
    [SerializeField] private string rewardName3;
    [SerializeField] private string amount3;
    [SerializeField] private string rewardStar3;    
    [SerializeField] private string rewardReqLevel3;
    [SerializeField] private string rewardCategory3;

    /// <summary>
    /// Cleared flag and progress total for the row; ResetAchievement leaves both unchanged.
    /// </summary>
    [SerializeField] private int isCleared;
    [SerializeField] private int totolProgressCount;

    /// <summary>
    /// Go and claim buttons. ResetAchievement hides both, and showing either one again is left to
    /// other code.
    /// </summary>
    [SerializeField] private GameObject gobutton       = null;
    [SerializeField] private GameObject claimbutton    = null;
	
	[SerializeField] private Text achievementTitleLabel		= null;
	[SerializeField] private Text achievementDescLabel         = null;
	[SerializeField] private GameObject progressSlider         = null;
    [SerializeField] private GameObject claimBG                = null;
    [SerializeField] private GameObject clearedPanel           = null;

	/// <summary>
	/// Each slot has a container, a background, an icon, amount, x-amount and required-level texts,
	/// and a star container. ResetAchievement hides the individual widgets but never the container
	/// itself.
	/// </summary>
	[SerializeField] private GameObject rewardContainer1 = null;
	[SerializeField] private Image rewardBgColor1         = null;
	[SerializeField] private Image rewardIcon1            = null;
	[SerializeField] private Text rewardAmount1        = null;
	[SerializeField] private Text rewardXAmount1       = null;
	[SerializeField] private Text rewardRequiredLevel1 = null;
	[SerializeField] private GameObject starItemContainer1 = null;
	
	[SerializeField] private GameObject rewardContainer2      = null;
	[SerializeField] private Image rewardBgColor2         = null;
	[SerializeField] private Image rewardIcon2            = null;
	[SerializeField] private Text rewardAmount2        = null;
	[SerializeField] private Text rewardXAmount2       = null;
	[SerializeField] private Text rewardRequiredLevel2 = null;
	[SerializeField] private GameObject starItemContainer2 = null;
	
	[SerializeField] private GameObject rewardContainer3 = null;
	[SerializeField] private Image rewardBgColor3         = null;
	[SerializeField] private Image rewardIcon3            = null;
	[SerializeField] private Text rewardAmount3        = null;
	[SerializeField] private Text rewardXAmount3       = null;
	[SerializeField] private Text rewardRequiredLevel3 = null;
	[SerializeField] private GameObject starItemContainer3 = null;

    /// <summary>
    /// Hides the cleared panel, both buttons, and the five widgets and all stars of each slot. It
    /// then sets each slot's enum to EMPTY and its strings to empty. Achievement ID, type,
    /// category, cleared flag, progress count, title and description labels, slider and claim
    /// background keep their values, so a reused row must overwrite them. Every referenced widget
    /// is dereferenced without a null check, so each must be assigned.
    /// </summary>
    public void ResetAchievement()
    {
        clearedPanel.gameObject.SetActive(false);
		rewardBgColor1.gameObject.SetActive(false);
		rewardIcon1.gameObject.SetActive(false);
		rewardAmount1.gameObject.SetActive(false);
		rewardXAmount1.gameObject.SetActive(false);
		rewardRequiredLevel1.gameObject.SetActive(false);
		// Stars are hidden one child at a time rather than by hiding the container.
		ResetStartContainer(starItemContainer1);

		rewardBgColor2.gameObject.SetActive(false);
		rewardIcon2.gameObject.SetActive(false);
		rewardAmount2.gameObject.SetActive(false);
		rewardXAmount2.gameObject.SetActive(false);
		rewardRequiredLevel2.gameObject.SetActive(false);
		ResetStartContainer(starItemContainer2);
		
		rewardBgColor3.gameObject.SetActive(false);
		rewardIcon3.gameObject.SetActive(false);
		rewardAmount3.gameObject.SetActive(false);
		rewardXAmount3.gameObject.SetActive(false);
		rewardRequiredLevel3.gameObject.SetActive(false);
		ResetStartContainer(starItemContainer3);
		
		claimbutton.gameObject.SetActive(false);
		gobutton.gameObject.SetActive(false);

        rewardTypeEnum                = RewardType.EMPTY;
        rewardName                    = string.Empty ;
        amount                        = string.Empty ;
        rewardStar                    = string.Empty ;
        rewardReqLevel                = string.Empty ;
        rewardCategory                = string.Empty ;
        
        rewardTypeEnum2               = RewardType2.EMPTY;
        rewardName2                   = string.Empty;
        amount2                       = string.Empty;
        rewardStar2                   = string.Empty;
        rewardReqLevel2               = string.Empty;
        rewardCategory2               = string.Empty;
        
        // Slot 3, including its required level.
        rewardTypeEnum3               = RewardType3.EMPTY;
        rewardName3				      = string.Empty ;
        amount3                       = string.Empty ;
        rewardStar3                   = string.Empty ;       
        rewardReqLevel3               = string.Empty ;
        rewardCategory3               = string.Empty ;

    }
	/// <summary>
	/// Deactivates each direct child of the given container; deeper descendants keep their own
	/// active flag but are hidden along with their parent. A container with no children is left as
	/// it is.
	/// </summary>
	public void ResetStartContainer(GameObject starContainer)
	{
		for (int i = 0; i < starContainer.transform.childCount; ++i)
		{
			starContainer.transform.GetChild(i).gameObject.SetActive(false);
		}
	}

	#region Enums

	/// <summary>
	/// Values run from EMPTY = 0 to STAMINA = 10, so SIZE equals 11, the number of entries before
	/// it, and can bound arrays or loops over them.
	/// </summary>
	public enum RewardType
	{
		EMPTY = 0,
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
    /// Has the same members and numbers as RewardType. As a separate type it needs a cast, and a
    /// cast keeps the matching name only while both lists stay in the same order.
    /// </summary>
    public enum RewardType2
    {
        EMPTY = 0,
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
	/// Third copy, for slot 3; a member added to one enum has to go into all three at the same
	/// position to keep the numbers aligned.
	/// </summary>
	public enum RewardType3
	{
		EMPTY = 0,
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
	#endregion Enums

	#region Getters and Setters

	/// <summary>
	/// Each property below only reads or replaces its backing field. Replacing a widget reference
	/// does not hide or move the old object, and ResetAchievement afterwards acts on the new one.
	/// </summary>
	public Text AchievementTitleLabel {
		get {
			return achievementTitleLabel;
		}
		set {
			achievementTitleLabel = value;
		}
	}

	public Image RewardBgColor1 {
		get {
			return rewardBgColor1;
		}
		set {
			rewardBgColor1 = value;
		}
	}

	public Image RewardIcon1 {
		get {
			return rewardIcon1;
		}
		set {
			rewardIcon1 = value;
		}
	}

	public Text RewardAmount1 {
		get {
			return rewardAmount1;
		}
		set {
			rewardAmount1 = value;
		}
	}

	public Text RewardXAmount1 {
		get {
			return rewardXAmount1;
		}
		set {
			rewardXAmount1 = value;
		}
	}

	public Text RewardRequiredLevel1 {
		get {
			return rewardRequiredLevel1;
		}
		set {
			rewardRequiredLevel1 = value;
		}
	}

	public GameObject StarItemContainer1 {
		get {
			return starItemContainer1;
		}
		set {
			starItemContainer1 = value;
		}
	}

	public GameObject RewardContainer1 {
		get {
			return rewardContainer1;
		}
		set {
			rewardContainer1 = value;
		}
	}

	public Image RewardBgColor2 {
		get {
			return rewardBgColor2;
		}
		set {
			rewardBgColor2 = value;
		}
	}

	public Image RewardIcon2 {
		get {
			return rewardIcon2;
		}
		set {
			rewardIcon2 = value;
		}
	}

	public Text RewardAmount2 {
		get {
			return rewardAmount2;
		}
		set {
			rewardAmount2 = value;
		}
	}

	public Text RewardXAmount2 {
		get {
			return rewardXAmount2;
		}
		set {
			rewardXAmount2 = value;
		}
	}

	public Text RewardRequiredLevel2 {
		get {
			return rewardRequiredLevel2;
		}
		set {
			rewardRequiredLevel2 = value;
		}
	}

	public GameObject StarItemContainer2 {
		get {
			return starItemContainer2;
		}
		set {
			starItemContainer2 = value;
		}
	}

	public GameObject RewardContainer2 {
		get {
			return rewardContainer2;
		}
		set {
			rewardContainer2 = value;
		}
	}
	public Image RewardBgColor3 {
		get {
			return rewardBgColor3;
		}
		set {
			rewardBgColor3 = value;
		}
	}

	public Image RewardIcon3 {
		get {
			return rewardIcon3;
		}
		set {
			rewardIcon3 = value;
		}
	}

	public Text RewardAmount3 {
		get {
			return rewardAmount3;
		}
		set {
			rewardAmount3 = value;
		}
	}

	public Text RewardXAmount3 {
		get {
			return rewardXAmount3;
		}
		set {
			rewardXAmount3 = value;
		}
	}

	public Text RewardRequiredLevel3 {
		get {
			return rewardRequiredLevel3;
		}
		set {
			rewardRequiredLevel3 = value;
		}
	}

	public GameObject StarItemContainer3 {
		get {
			return starItemContainer3;
		}
		set {
			starItemContainer3 = value;
		}
	}

	public GameObject RewardContainer3 {
		get {
			return rewardContainer3;
		}
		set {
			rewardContainer3 = value;
		}
	}

	public Text AchievementDescLabel {
		get {
			return achievementDescLabel;
		}
		set {
			achievementDescLabel = value;
		}
	}

	public GameObject ProgressSlider {
		get {
			return progressSlider;
		}
		set {
			progressSlider = value;
		}
	}

	public GameObject ClaimBG {
		get {
			return claimBG;
		}
		set {
			claimBG = value;
		}
	}

	public GameObject ClearedPanel {
		get {
			return clearedPanel;
		}
		set {
			clearedPanel = value;
		}
	}

	public string RewardCategory {
		get {
			return rewardCategory;
		}
		set {
			rewardCategory = value;
		}
	}
	
	public string RewardCategory2 {
		get {
			return rewardCategory2;
		}
		set {
			rewardCategory2 = value;
		}
	}

	public string RewardCategory3 {
		get {
			return rewardCategory3;
		}
		set {
			rewardCategory3 = value;
		}
	}

	public string RewardStar {
		get {
			return rewardStar;
		}
		set {
			rewardStar = value;
		}
	}

	public string RewardStar2 {
		get {
			return rewardStar2;
		}
		set {
			rewardStar2 = value;
		}
	}

	public string RewardStar3 {
		get {
			return rewardStar3;
		}
		set {
			rewardStar3 = value;
		}
	}

	public string RewardReqLevel {
		get {
			return rewardReqLevel;
		}
		set {
			rewardReqLevel = value;
		}
	}

	public string RewardReqLevel2 {
		get {
			return rewardReqLevel2;
		}
		set {
			rewardReqLevel2 = value;
		}
	}

	public string RewardReqLevel3 {
		get {
			return rewardReqLevel3;
		}
		set {
			rewardReqLevel3 = value;
		}
	}

	/// <summary>
	/// Exposes the progress count; the cleared flag has no matching property here.
	/// </summary>
	public int TotolProgressCount {
		get {
			return totolProgressCount;
		}
		set {
			totolProgressCount = value;
		}
	}

	public int AchievementID {
		get {
			return achievementID;
		}
		set {
			achievementID = value;
		}
	}

	public int AchievementCategory {
		get {
			return achievementCategory;
		}
		set {
			achievementCategory = value;
		}
	}

	/// <summary>
	/// Typed access to slot 1's reward kind; assigning EMPTY gives the same value ResetAchievement
	/// sets.
	/// </summary>
	public RewardType RewardTypeEnum {
		get {
			return rewardTypeEnum;
		}
		set {
			rewardTypeEnum = value;
		}
	}

	public RewardType2 RewardTypeEnum2 {
		get {
			return rewardTypeEnum2;
		}
		set {
			rewardTypeEnum2 = value;
		}
	}

	public RewardType3 RewardTypeEnum3 {
		get {
			return rewardTypeEnum3;
		}
		set {
			rewardTypeEnum3 = value;
		}
	}

	public string Amount {
		get {
			return amount;
		}
		set {
			amount = value;
		}
	}

	public string Amount2 {
		get {
			return amount2;
		}
		set {
			amount2 = value;
		}
	}
	
	public string Amount3 {
		get {
			return amount3;
		}
		set {
			amount3 = value;
		}
	}

	public int AchievementType {
		get {
			return achievementType;
		}
		set {
			achievementType = value;
		}
	}

	/// <summary>
	/// Exposes the go button; ResetAchievement hides whichever object this currently holds.
	/// </summary>
	public GameObject Gobutton {
        get {
            return gobutton;
        }
        set {
            gobutton = value;
        }
    }

    public GameObject Claimbutton {
        get {
            return claimbutton;
        }
        set {
            claimbutton = value;
        }
    }

    public string RewardName {
        get {
            return rewardName;
        }
        set {
            rewardName = value;
        }
    }

    public string RewardName2 {
        get {
            return rewardName2;
        }
        set {
            rewardName2 = value;
        }
    }

	public string RewardName3 {
		get {
			return rewardName3;
		}
		set {
			rewardName3 = value;
		}
	}


    #endregion Getters and Setters
}
