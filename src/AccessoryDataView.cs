/*
 * Shows a scrollable reference list of the options an accessory can roll and their value ranges.
 * It switches between a character list and a companion list, and between two ranks. Start pairs
 * each row under Content with its text, builds both option lists and draws once. The two button
 * handlers change isCompanion or accessoryRank and redraw through SetDataView. SetDataView
 * highlights the chosen tab and rank, sizes Content to the rows in use, fills each row with the
 * label from GetOption and the range from GetAmount, and hides rows past the end of the chosen
 * list.
 */
using UnityEngine;
using UnityEngine.UI;

public class AccessoryDataView : MonoBehaviour
{
    [SerializeField]
    private RectTransform Content;
    /// <summary>
    /// Height of one row; SetDataView multiplies it by the option count to size Content.
    /// </summary>
    private float RectHeight = 50;
    /// <summary>
    /// Starts at 2, so the first view shows the rank-2 ranges; GetAmount treats every rank other
    /// than 2 alike.
    /// </summary>
    private int accessoryRank = 2;
    private bool isCompanion;
    public Image AccessoryImage;
    public Image CompanionAccessoryImage;
    public Image uniqueImage;
    public Image legendaryImage;
    public Text CharacterButtonText;
    public Text CompanionButtonText;
    public Text uniqueButtonText;
    public Text legendaryButtonText;

    /// <summary>
    /// Pairs a row object under Content with the text it displays, so SetDataView can toggle and
    /// fill rows by index.
    /// </summary>
    public struct DataViewGroup
    {
        public GameObject obj;
        public Text Textstring;

        public DataViewGroup(GameObject target, Text text)
        {
            this.obj = target;
            this.Textstring = text;
        }
    }//struct

   /// <summary>
   /// Holds one entry per Content child, in child order, filled once in Start; SetDataView reads
   /// entry i for child i.
   /// </summary>
   private  System.Collections.Generic.List<DataViewGroup> dataViewGroups = new System.Collections.Generic.List<DataViewGroup>();


  /// <summary>
  /// Rows in display order for the character tab (11 options) and, below, the companion tab (7
  /// options); GetAmount's two tables cover exactly these options.
  /// </summary>
  private  System.Collections.Generic.List<AccessoryItem.ItemOptions> CharacterOption = new System.Collections.Generic.List<AccessoryItem.ItemOptions>();
   private System.Collections.Generic.List<AccessoryItem.ItemOptions> CompanionOption = new System.Collections.Generic.List<AccessoryItem.ItemOptions>();
 
  
    void Start()
    {
        // Places the panel at a fixed local position, whatever its position in the scene.
        transform.GetComponent<RectTransform>().localPosition = new Vector3(312, 34, 0);
        for (int i = 0; i < Content.childCount; i++)
        {
            // Takes the first Text found on or under each row, so each row needs a Text somewhere
            // in its hierarchy.
            dataViewGroups.Add(new DataViewGroup(Content.GetChild(i).gameObject, Content.GetChild(i).GetComponentInChildren<Text>()));
        }//for
        CharacterOption.Add(AccessoryItem.ItemOptions.HitRate);
        CharacterOption.Add(AccessoryItem.ItemOptions.Critical);
        CharacterOption.Add(AccessoryItem.ItemOptions.CriticalATK);
        CharacterOption.Add(AccessoryItem.ItemOptions.SkillATK);
        CharacterOption.Add(AccessoryItem.ItemOptions.Stun);
        CharacterOption.Add(AccessoryItem.ItemOptions.Freezing);
        CharacterOption.Add(AccessoryItem.ItemOptions.Poison);
        CharacterOption.Add(AccessoryItem.ItemOptions.GoldBonus);
        CharacterOption.Add(AccessoryItem.ItemOptions.ExperienceBonus);
        CharacterOption.Add(AccessoryItem.ItemOptions.Dodge);
        CharacterOption.Add(AccessoryItem.ItemOptions.DamageReflex);

        CompanionOption.Add(AccessoryItem.ItemOptions.HitRate);
        CompanionOption.Add(AccessoryItem.ItemOptions.Critical);
        CompanionOption.Add(AccessoryItem.ItemOptions.CriticalATK);
        CompanionOption.Add(AccessoryItem.ItemOptions.SkillATK);
        CompanionOption.Add(AccessoryItem.ItemOptions.DEF);
        CompanionOption.Add(AccessoryItem.ItemOptions.Dodge);
        CompanionOption.Add(AccessoryItem.ItemOptions.DamageReflex);

        CharacterButtonText.fontSize = Localization.GetFontSize();
        CompanionButtonText.fontSize = Localization.GetFontSize();
        uniqueButtonText.fontSize = Localization.GetFontSize();
        legendaryButtonText.fontSize = Localization.GetFontSize();
        // The first draw uses the defaults: character tab, rank 2.
        SetDataView();
    }
    /// <summary>
    /// Called by the tab buttons with true for the companion list and false for the character list;
    /// redraws at once.
    /// </summary>
    public void OnAccessoryButtonClickButton(bool companion)
    {
        isCompanion = companion;
        SetDataView();
    }
    /// <summary>
    /// Called by the rank buttons; 2 and 3 change the highlighted button, and GetAmount uses the
    /// same ranges for every value other than 2.
    /// </summary>
    public void OnAccessoryRankButtonClick(int rank)
    {
        accessoryRank = rank;
        SetDataView();
    }
    void SetDataView()
    {
        // Resets the scroll offset so a redraw always starts at the top of the list.
        Content.localPosition = Vector3.zero;
        AccessoryItem accessory = new AccessoryItem();

        AccessoryItem.ItemOptions[] options;
        if (isCompanion)
        {
            options = CompanionOption.ToArray();
            CompanionAccessoryImage.color = ReadOnlyValue.Incolor;
            AccessoryImage.color = ReadOnlyValue.Outcolor;
        }
        else
        {
            options = CharacterOption.ToArray();
            CompanionAccessoryImage.color = ReadOnlyValue.Outcolor;
            AccessoryImage.color = ReadOnlyValue.Incolor;
        }
        // Rank 2 lights the unique button and 3 the legendary one; any other rank leaves both
        // highlights as they were.
        switch (accessoryRank)
        {
            case 2:
                uniqueImage.color = ReadOnlyValue.Incolor;
                legendaryImage.color = ReadOnlyValue.Outcolor;
                break;
            case 3:
                uniqueImage.color = ReadOnlyValue.Outcolor;
                legendaryImage.color = ReadOnlyValue.Incolor;
                break;
        }

        // Content height follows the option count: 11 × 50 = 550 for the character list, 7 × 50 =
        // 350 for companions.
        Content.sizeDelta = new Vector2(Content.sizeDelta.x, options.Length * RectHeight);
        accessory.AccessoryType = (isCompanion) ? 3 : 1;

        // Walks every Content child: rows below options.Length are shown and filled, and the rest
        // are hidden; e.g. on the companion tab rows 0–6 show and later rows hide.
        for (int i = 0; i < Content.childCount; i++)
        {
            if (i < options.Length)
            {
                dataViewGroups[i].obj.SetActive(true);
                // Row text is the localized label, a space and the range, e.g. the localized
                // Accuracy label followed by (15~20) for character HitRate at rank 2.
                dataViewGroups[i].Textstring.text = GetOption(options[i]) + " " + GetAmount(options[i]);
                dataViewGroups[i].Textstring.fontSize = Localization.GetFontSize();
            }
            else
            {
                dataViewGroups[i].obj.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Maps an option to an English label key and returns its localized text from
    /// Localization.Localize.
    /// </summary>
    string GetOption(AccessoryItem.ItemOptions options)
    {
        string option=string.Empty;
        switch (options)
        {
            case AccessoryItem.ItemOptions.HitRate:
                option = "Accuracy";
                break;
            case AccessoryItem.ItemOptions.Critical:
                option = "Critical Probability";
                break;
            case AccessoryItem.ItemOptions.CriticalATK:
                option = "Critical Damage";
                break;
            case AccessoryItem.ItemOptions.SkillATK:
                option = "Skill damage";
                break;
            case AccessoryItem.ItemOptions.Stun:
                option = "Stun probability";
                break;
            case AccessoryItem.ItemOptions.Freezing:
                option = "Probability of freezing";
                break;
            case AccessoryItem.ItemOptions.Poison:
                option = "Addiction probability";
                break;
            case AccessoryItem.ItemOptions.GoldBonus:
                option = "Gold Bonus";
                break;
            case AccessoryItem.ItemOptions.ExperienceBonus:
                option = "Experience bonus";
                break;
            case AccessoryItem.ItemOptions.Dodge:
                option = "Evasion rate";
                break;
            case AccessoryItem.ItemOptions.DamageReflex:
                option = "Damage reflection";
                break;
            case AccessoryItem.ItemOptions.DEF:
                option = "Defense";
                break;
        }//switch
        return Localization.Localize(option);
    }
    /// <summary>
    /// Returns the displayed value range for an option, chosen first by isCompanion and then by
    /// whether accessoryRank is 2; e.g. companion DEF gives (300~400) at rank 2 and (400~500) at
    /// any other rank.
    /// </summary>
    string GetAmount(AccessoryItem.ItemOptions option)
    {
        if (isCompanion == false)
        {
            switch (option)
            {
                case AccessoryItem.ItemOptions.HitRate:
                    return (accessoryRank != 2) ? "(20~30)" : "(15~20)";
                case AccessoryItem.ItemOptions.Critical:
                    return (accessoryRank != 2) ? "(12~20)" : "(7~10)";
                case AccessoryItem.ItemOptions.CriticalATK:
                    return (accessoryRank != 2) ? "(30~40)" : "(20~25)";
                case AccessoryItem.ItemOptions.SkillATK:
                    return (accessoryRank != 2) ? "(13~15)" : "(11~13)";
                case AccessoryItem.ItemOptions.Stun:
                    return (accessoryRank != 2) ? "(10)" : "(5)";
                case AccessoryItem.ItemOptions.Freezing:
                    return (accessoryRank != 2) ? "(10)" : "(5)";
                case AccessoryItem.ItemOptions.Poison:
                    return (accessoryRank != 2) ? "(10)" : "(5)";
                case AccessoryItem.ItemOptions.GoldBonus:
                    // Gold and experience bonus ranges are the same at both ranks.
                    return (accessoryRank != 2) ? "(7~10)" : "(7~10)";
                case AccessoryItem.ItemOptions.ExperienceBonus:
                    return (accessoryRank != 2) ? "(7~10)" : "(7~10)";
                case AccessoryItem.ItemOptions.Dodge:
                    return (accessoryRank != 2) ? "(12~15)" : "(7~11)";
                case AccessoryItem.ItemOptions.DamageReflex:
                    return (accessoryRank != 2) ? "(8~10)" : "(5~7)";
            }//switch
        }
        else
        {
            switch (option)
            {
                case AccessoryItem.ItemOptions.HitRate:
                    return (accessoryRank != 2) ? "(12~15)" : "(9~11)";
                case AccessoryItem.ItemOptions.Critical:
                    return (accessoryRank != 2) ? "(10~15)" : "(5~7)";
                case AccessoryItem.ItemOptions.CriticalATK:
                    return (accessoryRank != 2) ? "(25~30)" : "(15~20)";
                case AccessoryItem.ItemOptions.SkillATK:
                    return (accessoryRank != 2) ? "(20~30)" : "(11~15)";
                case AccessoryItem.ItemOptions.DEF:
                    return (accessoryRank != 2) ? "(400~500)" : "(300~400)";
                case AccessoryItem.ItemOptions.Dodge:
                    return (accessoryRank != 2) ? "(10~15)" : "(7~9)";
                case AccessoryItem.ItemOptions.DamageReflex:
                    return (accessoryRank != 2) ? "(16~20)" : "(11~15)";
            }//switch
        }
        // Reached for an option missing from the active tab's table; the caller then concatenates
        // null, which adds nothing after the space.
        return null;
    }
    /// <summary>
    /// Hides the panel; fields keep their values, so showing it again keeps the last tab and rank.
    /// </summary>
    public void OnBack()
    {
        gameObject.SetActive(false);
    }
}
