/*
 * Stores the UI references and data of one fragment row: the icon, the name and cap labels, a
 * create button, and the fragment's index, ID, current and required values and output string. It
 * holds state only, through get/set properties. Whatever builds the fragment list must assign
 * these values and handle the create button.
 */
using UnityEngine;
using UnityEngine.UI;

public class FragmentSlot : MonoBehaviour
{
    [SerializeField] private Image fragmentSprite;
    [SerializeField] private Text fragmentNameLabel;
    [SerializeField] private Text fragmentCapLabel;
    [SerializeField] private Button fragmentCreateButton;
    [SerializeField] private int fragmentIndex;
    [SerializeField] private int fragmentID;
    [SerializeField] private int fragmentCurrentValue;
    [SerializeField] private int fragmentRequiredValue;
    [SerializeField] private string fragmentOutput;

    /// <summary>
    /// Unity still calls these empty Start and Update methods on every active instance.
    /// </summary>
    private void Start()
    {
    }

    private void Update()
    {
    }

    public Image FragmentSprite
    {
        get { return fragmentSprite; }
        set { fragmentSprite = value; }
    }

    public Text FragmentNameLabel
    {
        get { return fragmentNameLabel; }
        set { fragmentNameLabel = value; }
    }

    public Text FragmentCapLabel
    {
        get { return fragmentCapLabel; }
        set { fragmentCapLabel = value; }
    }

    public Button FragmentCreateButton
    {
        get { return fragmentCreateButton; }
        set { fragmentCreateButton = value; }
    }

    public int FragmentIndex
    {
        get { return fragmentIndex; }
        set { fragmentIndex = value; }
    }

    public int FragmentID
    {
        get { return fragmentID; }
        set { fragmentID = value; }
    }

    /// <summary>
    /// Current and required values are stored unchecked; any comparison between them happens in the
    /// caller.
    /// </summary>
    public int FragmentCurrentValue
    {
        get { return fragmentCurrentValue; }
        set { fragmentCurrentValue = value; }
    }

    public int FragmentRequiredValue
    {
        get { return fragmentRequiredValue; }
        set { fragmentRequiredValue = value; }
    }

    public string FragmentOutput
    {
        get { return fragmentOutput; }
        set { fragmentOutput = value; }
    }
}
