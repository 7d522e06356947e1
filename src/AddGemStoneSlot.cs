/*
 * Holds the state of one gemstone row in a gem list. It keeps the UI widgets assigned in the
 * Inspector: the icon, the name and cap labels, the description and stat texts, the add, upgrade
 * and select buttons, the fragment icons, and the arrow and separator images. It also keeps plain
 * data such as the index, the IDs, the type, the fragment amount, and the current and required
 * values. The class has no behaviour of its own; every member is reached through a get/set
 * property so other code can fill the row and wire its buttons. Setters only assign, so nothing
 * here refreshes a label when a number changes; a caller that wants the two to agree must write
 * both.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddGemStoneSlot : MonoBehaviour
{
    /// <summary>
    /// The widget fields are serialized so they can be linked in the Inspector. The matching
    /// properties hand out the same object reference, so code that edits a Text it got from a
    /// getter edits the visible widget directly.
    /// </summary>
    [SerializeField] private Image gemstoneSprite;
    [SerializeField] private Text gemstoneNameLabel;
    [SerializeField] private Text gemstoneCapLabel;
    [SerializeField] private Button gemstoneSelectButton;
    /// <summary>
    /// The index is whatever the filling code assigns; nothing in this class checks its range or
    /// that two slots differ.
    /// </summary>
    [SerializeField] private int gemstoneIndex;
    [SerializeField] private int gemstoneID;
    [SerializeField] private int itemID;
    [SerializeField] private int gemstoneFragmentID;
    [SerializeField] private int gemstoneType;
    /// <summary>
    /// The fragment amount is stored as given, and zero or negative values pass through unchanged.
    /// </summary>
    [SerializeField] private int gemstoneFragmentAmt;
    /// <summary>
    /// Current and required values are kept side by side, but no comparison, clamping or progress
    /// check happens here; that logic has to live in the caller.
    /// </summary>
    [SerializeField] private int gemstoneCurrentValue;
    [SerializeField] private int gemstoneRequiredValue;
    /// <summary>
    /// The output string is stored verbatim, and no formatting is applied by this class.
    /// </summary>
    [SerializeField] private string gemstoneOutput;
    [SerializeField] private string gemstoneFragmentName;
    [SerializeField] private Text gemstoneDesc;
    [SerializeField] private Text gemstoneStat;
    [SerializeField] private Text gemstoneStatVal;
    [SerializeField] private Text gemstoneUpgradeVal;
    [SerializeField] private Text gemstoneUpgradeFragAmount;
    [SerializeField] private Text gemstoneAddFragAmount;
    [SerializeField] private Button gemstoneAddButton;
    [SerializeField] private Button gemstoneUpgradeButton;
    [SerializeField] private Image gemstoneAddFragmentSprite;
    [SerializeField] private Image gemstoneUpgradeFragmentSprite;
    [SerializeField] private Image gemstoneArrowSprite;
    [SerializeField] private Image gemstoneSeperator;

    /// <summary>
    /// None of these setters validate input, so any int, string or null reference is accepted.
    /// </summary>
    public int GemstoneFragmentAmt
    {
        get { return gemstoneFragmentAmt; }
        set { gemstoneFragmentAmt = value; }
    }
    public int GemstoneType
    {
        get { return gemstoneType; }
        set { gemstoneType = value; }
    }

    public int GemstoneFragmentID
    {
        get { return gemstoneFragmentID; }
        set { gemstoneFragmentID = value; }
    }

    public string GemstoneFragmentName
    {
        get { return gemstoneFragmentName; }
        set { gemstoneFragmentName = value; }
    }

    public Image GemstoneUpgradeFragmentSprite
    {
        get { return gemstoneUpgradeFragmentSprite; }
        set { gemstoneUpgradeFragmentSprite = value; }
    }

    public Image GemstoneArrowSprite
    {
        get { return gemstoneArrowSprite; }
        set { gemstoneArrowSprite = value; }
    }

    public Image GemstoneSeperator
    {
        get { return gemstoneSeperator; }
        set { gemstoneSeperator = value; }
    }

    public Image GemstoneAddFragmentSprite
    {
        get { return gemstoneAddFragmentSprite; }
        set { gemstoneAddFragmentSprite = value; }
    }
    public Button GemstoneUpgradeButton
    {
        get { return gemstoneUpgradeButton; }
        set { gemstoneUpgradeButton = value; }
    }
    public Button GemstoneAddButton
    {
        get { return gemstoneAddButton; }
        set { gemstoneAddButton = value; }
    }
    public Text GemstoneDesc
    {
        get { return gemstoneDesc; }
        set { gemstoneDesc = value; }
    }
    public Text GemstoneStat
    {
        get { return gemstoneStat; }
        set { gemstoneStat = value; }
    }

    public Text GemstoneStatVal
    {
        get { return gemstoneStatVal; }
        set { gemstoneStatVal = value; }
    }

    public Text GemstoneUpgradeVal
    {
        get { return gemstoneUpgradeVal; }
        set { gemstoneUpgradeVal = value; }
    }

    public Text GemstoneUpgradeFragAmount
    {
        get { return gemstoneUpgradeFragAmount; }
        set { gemstoneUpgradeFragAmount = value; }
    }

    public Text GemstoneAddFragAmount
    {
        get { return gemstoneAddFragAmount; }
        set { gemstoneAddFragAmount = value; }
    }

    public Image GemStoneSprite
    {
        get { return gemstoneSprite; }
        set { gemstoneSprite = value; }
    }

    public Text GemStoneNameLabel
    {
        get { return gemstoneNameLabel; }
        set { gemstoneNameLabel = value; }
    }

    public Text GemStoneCapLabel
    {
        get { return gemstoneCapLabel; }
        set { gemstoneCapLabel = value; }
    }

    public Button GemstoneSelectButton
    {
        get { return gemstoneSelectButton; }
        set { gemstoneSelectButton = value; }
    }

    /// <summary>
    /// These properties are spelled GemStone while the others use Gemstone. Both spellings read and
    /// write fields of this same object.
    /// </summary>
    public int GemStoneIndex
    {
        get { return gemstoneIndex; }
        set { gemstoneIndex = value; }
    }

    public int GemStoneID
    {
        get { return gemstoneID; }
        set { gemstoneID = value; }
    }

    public int GemStoneCurrentValue
    {
        get { return gemstoneCurrentValue; }
        set { gemstoneCurrentValue = value; }
    }

    public int ItemID
    {
        get { return itemID; }
        set { itemID = value; }
    }

    public int GemStoneRequiredValue
    {
        get { return gemstoneRequiredValue; }
        set { gemstoneRequiredValue = value; }
    }

    public string GemStoneOutput
    {
        get { return gemstoneOutput; }
        set { gemstoneOutput = value; }
    }
}
