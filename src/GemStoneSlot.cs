/*
 * Holds one gem-stone slot's data (slot index, stone ID, fragment value, upgrade count) in
 * serialized private fields behind plain get/set properties. It also holds public references to
 * the slot's images, labels and buttons. The class has no logic of its own and never reads these
 * UI references. They are assigned in the Inspector or by other scripts.
 */
using UnityEngine;
using UnityEngine.UI;


public class GemStoneSlot : MonoBehaviour
{    
    /// <summary>
    /// The slot data stay private but serialized, so they appear and persist in the Inspector while
    /// code reaches them through the properties below.
    /// </summary>
    [Space(10)]
    [Header("GEM SLOT VARIABLES")]
    [SerializeField]
    private int gemSlotIndex;
    [SerializeField]
    private int gemStoneID;
    [SerializeField]
    private int gemStoneFragmentValue;
    [SerializeField]
    private int gemStoneUpgradeCount;

    /// <summary>
    /// Images for the three requirement icons, the stone, its fragment, an arrow and a black
    /// overlay; all public, so any script can assign or toggle them.
    /// </summary>
    [Space(10)]
    [Header("SPRITES")]
    [SerializeField]
    public Image moonSprite;
    [SerializeField]
    public Image sunSprite;
    [SerializeField]
    public Image goldSprite;
    [SerializeField]
    public Image gemStoneSprite;
    [SerializeField]
    public Image gemStoneFragmentSprite;
    [SerializeField]
    public Image gemStoneArrowSprite;
    [SerializeField]
    public Image blackOverlaySprite;

    /// <summary>
    /// Labels for requirement amounts, stat values, bonus and button captions.
    /// </summary>
    [Space(10)]
    [Header("LABELS")]
    [SerializeField]
    public Text moonRequirementLabel;
    [SerializeField]
    public Text sunRequirementLabel;
    [SerializeField]
    public Text goldRequirementLabel;
    [SerializeField]
    public Text gemStoneStatLabel;
    [SerializeField]
    public Text gemStoneCurrentStatLabel;
    [SerializeField]
    public Text gemStoneStatBonusLabel;
    [SerializeField]
    public Text upgradeGemstoneRequirementLabel;
    [SerializeField]
    public Text upgradeGemstoneTextLabel;
    [SerializeField]
    public Text unlockTextLabel;
    [SerializeField]
    public Text addGemStoneTextLabel;
    [SerializeField]
    public Text gemstoneInfoTextLabel;

    /// <summary>
    /// Buttons for unlock, add, info, upgrade and remove actions.
    /// </summary>
    [Space(10)]
    [Header("BUTTONS")]
    [SerializeField]
    public Button unlockButton;
    [SerializeField]
    public Button addGemstoneButton;
    [SerializeField]
    public Button gemStoneInfoButton;
    [SerializeField]
    public Button upgradeGemstoneButton;
    [SerializeField]
    public Button removeButton;

    // Use this for initialization
    void Start ()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {
	}

    /// <summary>
    /// These properties pass values straight through with no range check, so any int, negative
    /// included, is stored as given.
    /// </summary>
    public int GemSlotIndex
    {
        get
        {
            return gemSlotIndex;
        }

        set
        {
            gemSlotIndex = value;
        }
    }

    public int GemStoneID
    {
        get
        {
            return gemStoneID;
        }

        set
        {
            gemStoneID = value;
        }
    }

    public int GemStoneFragmentValue
    {
        get
        {
            return gemStoneFragmentValue;
        }

        set
        {
            gemStoneFragmentValue = value;
        }
    }

    public int GemStoneUpgradeCount
    {
        get
        {
            return gemStoneUpgradeCount;
        }

        set
        {
            gemStoneUpgradeCount = value;
        }
    }
}
