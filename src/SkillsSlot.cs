/*
 * Drives one cell of the skills screen: it holds a SkillsItem, paints the cell's icon, level and
 * SP labels from it, and greys or captions the icon according to prerequisite rules keyed by skill
 * ID. On a click, a static throttle shared by every slot filters repeat clicks. Then the battle or
 * production handler picks the matching slot on the active SkillsScreen and either fetches that
 * skill's stats from the server or redisplays the cached ones. The two coroutines post a form with
 * an MD5 hash and split the comma-separated reply into fields whose order depends on the skill and
 * on whether its level is 0 or the maximum. They write those fields into the SkillsItem held by
 * SkillsDataHandler, mark it as touched so later clicks skip the request, and refresh the screen's
 * detail window. InitializeSkillItemData must come before InitializeSlotDetails, and the Reset
 * methods undo both.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

/// <summary>
/// Each instance is one clickable cell. Clicks arrive through IPointerClickHandler, so the
/// GameObject needs a raycast-receiving graphic and an EventSystem in the scene before
/// OnPointerClick is ever called.
/// </summary>
public class SkillsSlot : MonoBehaviour, IPointerClickHandler
{
    //This enumeration holds the two states of a skill slot [empty] and [full] ingame.
    public enum SlotState
    {
        /// <summary>
        /// EMPTY is fixed at 0, so FULL is 1 and SIZE is 2. SIZE sits after the real states and
        /// therefore equals their count.
        /// </summary>
        EMPTY = 0,
        FULL,
        SIZE,
    };

    //Defining separate variables for all the UI labels and icon in the skill slot.
    //General Variables
    [SerializeField] SlotState skillSlotState;                  //Variable to check if a skill slot is turned [empty] or [full].
    /// <summary>
    /// Only read and written through SlotIndex. No method in this class uses it, so its meaning
    /// comes from whoever sets it.
    /// </summary>
    [SerializeField] int slotIndex;                             //This variable holds the index of a certain skill.

    //Label And Icons
    [SerializeField] SkillsItem skillItemData;                  //The only variable that holds the essential informations about a certain skill like skill name, skill level and everything else.
    /// <summary>
    /// Static, so one value is shared by every slot. It holds the seconds left in the click
    /// throttle window: an accepted click sets it to COOLTIME_CLICK, and Update counts it down to
    /// zero or just below.
    /// </summary>
    public static float g_fCount = 0; //skill click time간격
    /// <summary>
    /// Static and shared like g_fCount. It holds the GameObject name recorded by OnPointerClick
    /// when a click arrives while the throttle window is still open. A later click from an object
    /// with the same name inside the window is dropped.
    /// </summary>
    public static string g_strName = String.Empty;
    /// <summary>
    /// Unlike the three labels below, it is never null-checked before use. Several methods set its
    /// color or sprite directly, so it must be assigned on every slot.
    /// </summary>
    public Image skillIconSprite;                               //Holds the skill icon sprite.
    public Text skillLevelLabel;                                //This variable holds the skill level label
    public Text skillRequiredLevelLabel;                        //This variable holds the skill required level.
    public Text skillRequiredSPLabel;                           //This variable holds the skill required sp.

    //Properties

    public SlotState SkillSlotState                             //Handles the skill slot status whether it is [empty] or [full].
    {
        get
        {
            return skillSlotState;
        }
        set
        {
            skillSlotState = value;
        }
    }

    public int SlotIndex                                        //This property hold the skill index number.
    {
        get
        {
            return slotIndex;
        }
        set
        {
            slotIndex = value;
        }
    }

    /// <summary>
    /// Read-only from outside. The reference is set only by InitializeSkillItemData and cleared by
    /// ResetSkillItemData, and the click handlers read it through this property.
    /// </summary>
    public SkillsItem SkillItemData
    {
        get
        {
            return skillItemData;
        }
    }

    /// <summary>
    /// Display_Additional_Skill_Info compares the requested level with this value to choose between
    /// the short reply layout (level 0 or 5) and the long one with next-level values. Skill_Data
    /// compares with the literal 5 instead, so changing this field does not affect that method.
    /// </summary>
    public readonly int SkillMaxLevel = 5;
    /// <summary>
    /// Measured in seconds, because Update subtracts Time.deltaTime from g_fCount. Every click that
    /// passes the throttle restarts the window at this value.
    /// </summary>
    public readonly float COOLTIME_CLICK = 15;

    //Methods


    //Skill Slot Related
    void Update()
    {
        // Every enabled SkillsSlot runs this Update on the same static counter. With three active
        // slots and a 0.02 second frame, the counter drops by 0.06 per frame instead of 0.02. The
        // check stops the decrement once the value is at or below zero.
        if (g_fCount > 0)
        {
            g_fCount -= 1 * Time.deltaTime;
        }
    }
    /// <summary>
    /// Used when a skill's unlock condition is met. It clears the requirement caption and leaves
    /// the icon white only if the skill has been learned. An unlocked skill still at level 0 is
    /// shown grey.
    /// </summary>
    void RequiredLevelLabelReset()
    {
        // Example: an unlocked skill with skillLevel 0 turns grey, and one with skillLevel 2 turns
        // white. Throws if skillItemData is null, but the only callers run after a null check on
        // the data.
        if (skillItemData.skillLevel == 0)
        {
            skillIconSprite.color = Color.grey;
        }
        else
        {
            skillIconSprite.color = Color.white;
        }
        

        // The caption label is optional on a slot prefab, so it is only cleared when it exists.
        if (skillRequiredLevelLabel != null)
        {
            skillRequiredLevelLabel.text = string.Empty;
        }
    }

    /// <summary>
    /// Returns true when the production skill with ID skill_id has reached at least check_level.
    /// Example: CheckSkillLevel(101, 4) is true for level 4 or 5 and false for level 3.
    /// </summary>
    bool CheckSkillLevel(int skill_id,int check_level)
    {
        // The lookup expects a slot with that ID in SkillsDataHandler.ProductionSkillsSlotList.
        // List.Find returns null when none matches, and reading SkillItemData from null then
        // throws.
        if (SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == skill_id).SkillItemData.skillLevel < check_level)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Same test as CheckSkillLevel, but searches SkillsDataHandler.AllSkillsSlotList, which the
    /// battle branch of InitializeSkillColor uses. It has the same requirement that a slot with
    /// skill_id exists.
    /// </summary>
    bool AllCheckSkillLevel(int skill_id, int check_level)
    {
        if (SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillID == skill_id).SkillItemData.skillLevel < check_level)
        {
            return false;
        }
        return true;
    }

	//Method to initialize skill item data.
	public void InitializeSkillItemData(SkillsItem skillItemData)
    {
        // Only stores the reference and refreshes nothing. InitializeSlotDetails must be called
        // afterwards to update the icon and labels.
        this.skillItemData = skillItemData;
    }

    //Method to reset skill item data.
    public void ResetSkillItemData()
    {
        // After this, the Initialize methods that check for null data do nothing until new data is
        // supplied.
        skillItemData = null;
    }

    //Method to reset skill slot icon.
    public void ResetSkillIconSprite()
    {
        skillIconSprite.sprite = null;
		// Color.clear has zero alpha, so the Image is invisible, not just empty.
		skillIconSprite.color = Color.clear;
	}

	//Method to reset skill level.
	public void ResetSkillLevel()
    {
        if (skillLevelLabel != null)
        {
            skillLevelLabel.text = string.Empty;
        }
    }

    //Method to reset skill required level.
    public void ResetSkillRequiredLevel()
    {
        if (skillRequiredLevelLabel != null)
        {
            skillRequiredLevelLabel.text = string.Empty;
        }
    }

    //Method to reset skill required sp.
    public void ResetSkillRequiredSP()
    {
        if (skillRequiredSPLabel != null)
        {
            skillRequiredSPLabel.text = string.Empty;
        }
    }

    //Methods to reset display variables
    public void ResetDisplayVariables()
    {
        // Clears the icon and all three labels. skillItemData is left untouched, so
        // ResetSkillItemData is needed as well to empty the slot fully.
        ResetSkillIconSprite();
        ResetSkillLevel();
        ResetSkillRequiredLevel();
        ResetSkillRequiredSP();
    }

    //Methods to initialize display variables
    public void InitializeSkillColor()
    {
        // Starts from white, then decides by skill ID whether the skill's prerequisite is met. Met
        // prerequisites route to RequiredLevelLabelReset and return early. Unmet ones fall through
        // to write the requirement caption, and the production branch also greys the icon.
        skillIconSprite.color = Color.white;

        // isProductionSkill selects which rule table applies and which slot list the prerequisite
        // lookups search.
        if (skillItemData.isProductionSkill == false)
        {
            // The battle rules form three chains, each with a root that needs only player level 1:
            // 1, 6, 18, 10, 16, then 2, 7, 9, 12, 15, then 8, 11, 13, 17. Each later skill needs
            // its predecessor at levels 1, 2, 3 and 5 in turn. Example: skill 18 unlocks once
            // skill 6 reaches level 2, and skill 16 once skill 10 reaches level 5.
            switch (skillItemData.skillID)      // Battle skill check level
            {
                case 1:
                    // A root skill of a chain. Unless PlayerLevel is below 1, this returns at
                    // once.
                    if (GameInformation.PlayerLevel >= 1)
                    {
                        RequiredLevelLabelReset();
                        return;
                    }
                    break;

                case 6:
                    if (AllCheckSkillLevel(1,1))
                    {
                        RequiredLevelLabelReset();
                        return;
                    }
                    break;
                case 18:
                    if (AllCheckSkillLevel(6, 2))
                    {
                        RequiredLevelLabelReset();
                        return;
                    }
                    break;
                case 10:
                    if (AllCheckSkillLevel(18,3))
                    {
                        RequiredLevelLabelReset();
                        return;
                    }
                    break;
                case 16:
                    if (AllCheckSkillLevel(10,5))
                    {
                        RequiredLevelLabelReset();
                        return;
                    }
                    break;

                case 2:
                    if (GameInformation.PlayerLevel >= 1)
                    {
                        RequiredLevelLabelReset();
                        return;
                    }
                    break;

                case 7:
                    if (AllCheckSkillLevel(2,1))
                    {
                        RequiredLevelLabelReset();
                        return;
                    }
                    break;
                case 9:
                    if (AllCheckSkillLevel(7,2))
                    {
                        RequiredLevelLabelReset();
                        return;
                    }
                    break;
                case 12:
                    if (AllCheckSkillLevel(9,3))
                    {
                        RequiredLevelLabelReset();
                        return;
                    }
                    break;
                case 15:
                    if (AllCheckSkillLevel(12,5))
                    {
                        RequiredLevelLabelReset();
                        return;
                    }
                    break;

                case 8:
                    if (GameInformation.PlayerLevel >= 1)
                    {
                        RequiredLevelLabelReset();
                        return;
                    }
                    break;
                case 11:
                    if (AllCheckSkillLevel(8,1))
                    {
                        RequiredLevelLabelReset();
                        return;
                    }
                    break;
                case 13:
                    if (AllCheckSkillLevel(11,2))
                    {
                        RequiredLevelLabelReset();
                        return;
                    }
                    break;
                case 17:
                    if (AllCheckSkillLevel(13,3))
                    {
                        RequiredLevelLabelReset();
                        return;
                    }
                    break;
            }

            // Reached when the prerequisite fails or the ID has no case here, such as 3. The short
            // condition text from SkillNames is shown, while the icon keeps the white set at the
            // top of the method.
            if (skillRequiredLevelLabel != null)
            {
                skillRequiredLevelLabel.text = SkillNames.Get_Short_Condition(skillItemData.skillID);
            }
        }
        else
        {
            // The whole production check is skipped when the caption label is missing. In that
            // case the icon simply stays white with no caption, whatever the skill's
            // prerequisites.
            if (skillRequiredLevelLabel != null)
            {
                switch(skillItemData.skillID) //Production skill check level
                {
                    // Production rules: 101 needs player level 1; 102 needs 101 at level 4; 103
                    // needs 102 at level 5; 104 needs player level 8; 105 needs 104 at level 4;
                    // 106 needs 105 at level 4; 107 needs player level 10; 108 needs player level
                    // 20.
                    case 101:
                        if(GameInformation.PlayerLevel >= 1)
                        {
                            RequiredLevelLabelReset();
                            return;
                        }
                        break;

                    case 102 :
                        if (CheckSkillLevel(101,4))
                        {
                            RequiredLevelLabelReset();
                            return;
                        }
                        break;

                    case 103:
                        if (CheckSkillLevel(102,5))
                        {
                            RequiredLevelLabelReset();
                            return;
                        }
                        break;

                    case 104:
                        if (GameInformation.PlayerLevel >= 8)
                        {
                            RequiredLevelLabelReset();
                            return;
                        }
                        break;

                    case 105:
                        if (CheckSkillLevel(104,4))
                        {
                            RequiredLevelLabelReset();
                            return;
                        }
                        break;

                    case 106:
                        if (CheckSkillLevel(105,4))
                        {
                            RequiredLevelLabelReset();
                            return;
                        }
                        break;
                    case 107:
                        if (GameInformation.PlayerLevel >= 10)
                        {
                            RequiredLevelLabelReset();
                            return;
                        }
                        break;
                    case 108:
                        if (GameInformation.PlayerLevel >= 20)
                        {
                            RequiredLevelLabelReset();
                            return;
                        }
                        break;
                }
                // Reached when the prerequisite fails or the ID is not listed. Unlike the battle
                // branch, it uses the full condition text and also greys the icon.
                skillRequiredLevelLabel.text = SkillNames.GetCondition(skillItemData.skillID);
                skillIconSprite.color = Color.grey;
            }
        }
    }

    /// <summary>
    /// Runs only when data exists and the skill has a non-empty name. An unnamed skill leaves the
    /// icon and its color as they were and never reaches InitializeSkillColor.
    /// </summary>
    public void InitializeSkillIconSpriteAndRequiredLevel()
    {
        if (skillItemData != null)
        {
            if (!string.IsNullOrEmpty(skillItemData.skillName))
            {
                // Loads the icon from the skills asset bundle, using the skill name as the asset
                // name and the bundle version stored in GameInformation.
                skillIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://game.example/DatabasePhp/AssetBundles/NewVer3/skillsbundle", GameInformation.skillsBundleVersion, skillItemData.skillName);

                // Copies the loaded sprite onto the data object as well as onto the Image.
                skillItemData.skillSprite = skillIconSprite.sprite;
                // Special case for the skill named "Sword Impact". When it is AVAILABLE and
                // already learned, its status is rewritten to EQUIPPED or UNEQUIPPED according to
                // whether an equipped slot holds a skill of the same name.
                if (SkillItemData.skillName == "Sword Impact" && SkillItemData.skillStatus == SkillsItem.SkillStatus.AVAILABLE
                    && SkillItemData.skillLevel >= 1)
                {
                    // List.Find returns null when no equipped slot carries this name, which is the
                    // unequipped case.
                    if (SkillsDataHandler.Instance.EquippedSkillsSlotList.Find(x => x.SkillItemData.skillName.Equals(SkillItemData.skillName)) == null)
                    {
                        SkillItemData.skillStatus = SkillsItem.SkillStatus.UNEQUIPPED;

                    }
                    else
                    {
                        SkillItemData.skillStatus = SkillsItem.SkillStatus.EQUIPPED;
                        // The equip position is fixed at 2 for this skill, not read from where it
                        // was found.
                        SkillItemData.skillEquipSlotIndex = 2;
                    }
                }

                // Runs last so the lock or unlock coloring is applied after the sprite and status
                // are in place.
                InitializeSkillColor();
            }
        }
    }

    //Method to initialize the skill level.
    public void InitializeSkillLevel()
    {
        if (skillItemData != null)
        {
            // Level 0 leaves both the label and the icon color untouched, so a grey from
            // InitializeSkillColor survives.
            if (skillItemData.skillLevel > 0)
            {
                if (skillLevelLabel != null)
                {
                    // The icon is turned white only when the level label exists. A slot without
                    // that label keeps whatever color InitializeSkillColor chose even at level 1
                    // or higher.
                    skillIconSprite.color = Color.white;
                    // Example: level 3 gives the localized form of "Lvl." followed by " 3".
                    skillLevelLabel.text = Localization.Localize("Lvl.") + " " + skillItemData.skillLevel.ToString();
                }
            }
        }
    }

    //Method to initialize the skill required sp.
    public void InitializeRequriedSP()
    {
		if (skillItemData != null)
        {
            if (skillRequiredSPLabel != null)
            {
                // Uses the data's own skillMaxLevel, not the SkillMaxLevel field. Example: level 2
                // with a maximum of 5 shows "2/5".
                skillRequiredSPLabel.text = skillItemData.skillLevel.ToString() + "/" + skillItemData.skillMaxLevel.ToString();
            }
        }
    }

    //Method to initialize skill slot display variables.
    public void InitializeSlotDetails()
    {
        // Order matters. The color chosen by InitializeSkillColor inside the first call can be
        // overridden to white by InitializeSkillLevel for learned skills, and the SP text is
        // written last.
        InitializeSkillIconSpriteAndRequiredLevel();
        InitializeSkillLevel();
        InitializeRequriedSP();
    }

    //Databse Methods
    public IEnumerator Display_Additional_Skill_Info(string skillname, int skillLevel, int skillslot)
    {
        // Fetches the stats of the skill at index skillslot in AllSkillsSlotList. The loading
        // panel is only opened if it is not already active, so retries do not stack copies.
        if (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") == null)
            UIScreenManager.Instance.Show("LoadingWindowPanel2");

        string passcode = timerLoadingScreen.key_val;
        // The codec field is the MD5 of user ID, character number and the key held by
        // timerLoadingScreen, concatenated in that order.
        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
        string load_skill_info_Url = "https://game.example/DatabasePhp/LoadPlayer_V2/PlayerSkills/LoadPlayer_Skills_Information_PerTouch.php";

        WWWForm Skill_Info_Form = new WWWForm();
        Skill_Info_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        Skill_Info_Form.AddField("chargen", GameInformation.CharacterPlayer);
        Skill_Info_Form.AddField("name", skillname);
        Skill_Info_Form.AddField("level", skillLevel);
        Skill_Info_Form.AddField("codec", code);

        // WWW and WWWForm are the SendLog types aliased at the top, not Unity's built-in ones.
        WWW load_skill_info_post = new WWW(load_skill_info_Url, Skill_Info_Form);

        // The coroutine waits here until the request's Get completes.
        yield return load_skill_info_post.Get;
        if (load_skill_info_post.error != null)
        {
            MonoBehaviour.print("error getting skill info");
            // On any error, the same request is started again with the same arguments and waited
            // on. The retries have no count limit and no delay, and the loading panel stays open
            // throughout.
            yield return StartCoroutine(Display_Additional_Skill_Info(skillname, skillLevel, skillslot));
        }
        else
        {
            // The reply is split on commas. Which index holds which value depends only on
            // skillslot and on whether skillLevel is 0 or SkillMaxLevel. A reply shorter than the
            // branch expects throws an index error, and non-numeric text throws from Parse.
            string[] result = load_skill_info_post.text.Split(new char[] { ',' });

            // skillslot serves both as the index into AllSkillsSlotList and as the selector of the
            // reply layout.
            if (skillslot == 1)
            {
                // At level 0 or 5, the reply carries only current values. At any other level it
                // adds next-level values after them.
                if (skillLevel == 0 || skillLevel == SkillMaxLevel)
                {
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillDamageMultiplier = float.Parse(result[0]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillCooldown = float.Parse(result[1]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillMPCost = int.Parse(result[2]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(result[3]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredName = result[4];

                }
                else
                {
                    // Long layout for slot 1: fields 0 to 3 are current values, 4 to 7 are
                    // next-level values, and 8 is a name. skillRequiredSP is written twice, so
                    // field 7 ends up stored. Example: with fields 3 and 7 equal to 10 and 15,
                    // skillRequiredSP becomes 15.
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillDamageMultiplier = float.Parse(result[0]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillCooldown = float.Parse(result[1]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillMPCost = int.Parse(result[2]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(result[3]);

                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.nextSkillDamageMultiplier = float.Parse(result[4]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.nextSkillCooldown = float.Parse(result[5]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.nextSkillMPCost = int.Parse(result[6]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(result[7]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredName = result[8];
                }
            }
            else if (skillslot == 2)
            {
                // Slot 2 has one layout whatever the level: cooldown, MP cost and SP. It has no
                // damage value, so the multiplier is forced to 0.
                SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillCooldown = float.Parse(result[0]);
                SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillMPCost = int.Parse(result[1]);
                SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(result[2]);

                SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillDamageMultiplier = 0.0f;

            }
            else if (skillslot == 3)
            {
                if (skillLevel == 0 || skillLevel == SkillMaxLevel)
                {
                    // Slot 3 is tagged as a stun effect. Field 3 is its effect rate, and field 4
                    // is the SP cost.
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.firstSkillEffectType = SkillsItem.SkillEffectType.STUN;
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillDamageMultiplier = float.Parse(result[0]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillCooldown = float.Parse(result[1]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillMPCost = int.Parse(result[2]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.firstSkillEffectRate = float.Parse(result[3]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(result[4]);
                }
                else
                {
                    // In the long layout, both effect types are set to stun. The second effect
                    // rate comes from field 8, and field 9 overwrites the SP read from field 4.
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.firstSkillEffectType = SkillsItem.SkillEffectType.STUN;
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.secondSkillEffectType = SkillsItem.SkillEffectType.STUN;
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillDamageMultiplier = float.Parse(result[0]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillCooldown = float.Parse(result[1]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillMPCost = int.Parse(result[2]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.firstSkillEffectRate = float.Parse(result[3]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(result[4]);

                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.nextSkillDamageMultiplier = float.Parse(result[5]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.nextSkillCooldown = float.Parse(result[6]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.nextSkillMPCost = int.Parse(result[7]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.secondSkillEffectRate = float.Parse(result[8]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(result[9]);
                }
            }
            else if (skillslot == 4)
            {
                if (skillLevel == 0 || skillLevel == SkillMaxLevel)
                {
                    // Slots 4, 9, 12 and 15 carry a separate last-hit multiplier in field 1,
                    // shifting cooldown, MP and SP one place to the right of the slot 1 layout.
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillDamageMultiplier = float.Parse(result[0]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillLastHitDamageMultiplier = float.Parse(result[1]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillCooldown = float.Parse(result[2]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillMPCost = int.Parse(result[3]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(result[4]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredName = result[5];
                }
                else
                {
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillDamageMultiplier = float.Parse(result[0]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillLastHitDamageMultiplier = float.Parse(result[1]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillCooldown = float.Parse(result[2]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillMPCost = int.Parse(result[3]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(result[4]);

                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.nextSkillDamageMultiplier = float.Parse(result[5]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.nextSkillLastHitDamageMultiplier = float.Parse(result[6]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.nextSkillCooldown = float.Parse(result[7]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.nextSkillMPCost = int.Parse(result[8]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(result[9]);
                    // Field 10 is the required name in the long layout for slots 4 and 9. Slots 12
                    // and 15 stop at field 9 and read no name.
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredName = result[10];
                }
            }
            else if (skillslot == 5)
            {
                if (skillLevel == 0 || skillLevel == SkillMaxLevel)
                {
                    // Slot 5 is an effect-only skill with strength boost. It reads just a rate and
                    // an SP value, and the long layout adds a second rate and a second SP value.
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.firstSkillEffectType = SkillsItem.SkillEffectType.STR_BOOST;
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.firstSkillEffectRate = float.Parse(result[0]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(result[1]);
                }
                else
                {
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.firstSkillEffectType = SkillsItem.SkillEffectType.STR_BOOST;
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.firstSkillEffectRate = float.Parse(result[0]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(result[1]);

                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.secondSkillEffectType = SkillsItem.SkillEffectType.STR_BOOST;
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.secondSkillEffectRate = float.Parse(result[2]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(result[3]);
                }
            }
            else if (skillslot == 8)
            {
                if (skillLevel == 0 || skillLevel == SkillMaxLevel)
                {
                    // Slot 8 reads fields 0 and 2 and does not read field 1.
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.firstSkillEffectType = SkillsItem.SkillEffectType.HP_REGEN;
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.firstSkillEffectRate = float.Parse(result[0]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(result[2]);
                }
                else
                {
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.firstSkillEffectType = SkillsItem.SkillEffectType.HP_REGEN;
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.firstSkillEffectRate = float.Parse(result[0]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(result[2]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.secondSkillEffectType = SkillsItem.SkillEffectType.HP_REGEN;
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.secondSkillEffectRate = float.Parse(result[3]);

                    // In the long layout for slot 8, SP is finally taken from field 5, and fields
                    // 1 and 4 are not read.
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(result[5]);
                }
            }
            else if (skillslot == 9)
            {
                if (skillLevel == 0 || skillLevel == SkillMaxLevel)
                {
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillDamageMultiplier = float.Parse(result[0]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillLastHitDamageMultiplier = float.Parse(result[1]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillCooldown = float.Parse(result[2]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillMPCost = int.Parse(result[3]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(result[4]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredName = result[5];

                }
                else
                {
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillDamageMultiplier = float.Parse(result[0]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillLastHitDamageMultiplier = float.Parse(result[1]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillCooldown = float.Parse(result[2]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillMPCost = int.Parse(result[3]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(result[4]);

                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.nextSkillDamageMultiplier = float.Parse(result[5]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.nextSkillLastHitDamageMultiplier = float.Parse(result[6]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.nextSkillCooldown = float.Parse(result[7]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.nextSkillMPCost = int.Parse(result[8]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(result[9]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredName = result[10];
                }
            }
            else if (skillslot == 10)
            {
                if (skillLevel == 0 || skillLevel == SkillMaxLevel)
                {
                    // Slot 10 follows the same two-value pattern as slot 5 with a max HP effect.
                    // Slots 11 and 14 repeat it with damage boost and damage reduction.
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.firstSkillEffectType = SkillsItem.SkillEffectType.MAX_HP;
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.firstSkillEffectRate = float.Parse(result[0]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(result[1]);
                }
                else
                {
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.firstSkillEffectType = SkillsItem.SkillEffectType.MAX_HP;
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.firstSkillEffectRate = float.Parse(result[0]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(result[1]);

                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.secondSkillEffectType = SkillsItem.SkillEffectType.MAX_HP;
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.secondSkillEffectRate = float.Parse(result[2]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(result[3]);
                }
            }
            else if (skillslot == 11)
            {
                if (skillLevel == 0 || skillLevel == SkillMaxLevel)
                {
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.firstSkillEffectType = SkillsItem.SkillEffectType.DMG_BOOST;
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.firstSkillEffectRate = float.Parse(result[0]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(result[1]);
                }
                else
                {
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.firstSkillEffectType = SkillsItem.SkillEffectType.DMG_BOOST;
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.firstSkillEffectRate = float.Parse(result[0]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(result[1]);

                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.secondSkillEffectType = SkillsItem.SkillEffectType.DMG_BOOST;
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.secondSkillEffectRate = float.Parse(result[2]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(result[3]);
                }
            }
            else if (skillslot == 12)
            {
                if (skillLevel == 0 || skillLevel == SkillMaxLevel)
                {
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillDamageMultiplier = float.Parse(result[0]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillLastHitDamageMultiplier = float.Parse(result[1]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillCooldown = float.Parse(result[2]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillMPCost = int.Parse(result[3]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(result[4]);
                }
                else
                {
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillDamageMultiplier = float.Parse(result[0]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillLastHitDamageMultiplier = float.Parse(result[1]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillCooldown = float.Parse(result[2]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillMPCost = int.Parse(result[3]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(result[4]);

                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.nextSkillDamageMultiplier = float.Parse(result[5]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.nextSkillLastHitDamageMultiplier = float.Parse(result[6]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.nextSkillCooldown = float.Parse(result[7]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.nextSkillMPCost = int.Parse(result[8]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(result[9]);
                }
            }
            else if (skillslot == 14)
            {
                if (skillLevel == 0 || skillLevel == SkillMaxLevel)
                {
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.firstSkillEffectType = SkillsItem.SkillEffectType.DMG_REDUCE;
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.firstSkillEffectRate = float.Parse(result[0]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(result[1]);
                }
                else
                {
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.firstSkillEffectType = SkillsItem.SkillEffectType.DMG_REDUCE;
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.firstSkillEffectRate = float.Parse(result[0]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(result[1]);

                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.secondSkillEffectType = SkillsItem.SkillEffectType.DMG_REDUCE;
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.secondSkillEffectRate = float.Parse(result[2]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(result[3]);
                }
            }
            else if (skillslot == 15)
            {
                if (skillLevel == 0 || skillLevel == SkillMaxLevel)
                {
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillDamageMultiplier = float.Parse(result[0]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillLastHitDamageMultiplier = float.Parse(result[1]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillCooldown = float.Parse(result[2]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillMPCost = int.Parse(result[3]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(result[4]);
                }
                else
                {
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillDamageMultiplier = float.Parse(result[0]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillLastHitDamageMultiplier = float.Parse(result[1]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillCooldown = float.Parse(result[2]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillMPCost = int.Parse(result[3]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(result[4]);

                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.nextSkillDamageMultiplier = float.Parse(result[5]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.nextSkillLastHitDamageMultiplier = float.Parse(result[6]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.nextSkillCooldown = float.Parse(result[7]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.nextSkillMPCost = int.Parse(result[8]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(result[9]);
                }
            }
            else
            {
                // Every index not matched above, including 0, 6, 7, 13 and those above 15, uses
                // the plain layout of damage, cooldown, MP and SP, plus next-level values when not
                // at 0 or 5.
                if (skillLevel == 0 || skillLevel == SkillMaxLevel)
                {
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillDamageMultiplier = float.Parse(result[0]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillCooldown = float.Parse(result[1]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillMPCost = int.Parse(result[2]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(result[3]);
                }
                else
                {
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillDamageMultiplier = float.Parse(result[0]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillCooldown = float.Parse(result[1]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillMPCost = int.Parse(result[2]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(result[3]);

                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.nextSkillDamageMultiplier = float.Parse(result[4]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.nextSkillCooldown = float.Parse(result[5]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.nextSkillMPCost = int.Parse(result[6]);
                    SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(result[7]);
                }
            }

            // Caches the fetch. The click handlers only request data again when isTouched is
            // false.
            SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.isTouched = true;

            {
                // Closes the loading panel opened at the start. The null check covers the case
                // where something else already closed it.
                LoadingWindowScreen screen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                if (screen != null)
                    screen.OnBack();
            }

            // Hides any skill notice panel and refreshes this slot's SP text. That text describes
            // this slot, not necessarily the slot at index skillslot.
            UIScreenManager.Instance.ForceHide("SkillNoticePanel");
            InitializeRequriedSP();

            {
                // Expects the SkillsPanel screen to be active. The cast yields null otherwise, and
                // the next line would throw. The screen's own AllSkillsSlotList is indexed with
                // the same skillslot.
                SkillsScreen screen = UIScreenManager.Instance.GetActiveScreen("SkillsPanel") as SkillsScreen;
                screen.CurrentSlot = screen.AllSkillsSlotList[skillslot];
                StartCoroutine(screen.InitializedRightWindowData());
            }
        }

    }

    /// <summary>
    /// Fetches stats by skill ID instead of by list index and uses skill_Type to pick the reply
    /// layout. IDs above 100 are handled as production skills. Like Display_Additional_Skill_Info,
    /// it retries on transport errors and ends by refreshing the SkillsScreen detail window.
    /// </summary>
    public IEnumerator Skill_Data(int skill_Type, int skill_ID, int skill_Level)
    {
        if (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") == null)
            UIScreenManager.Instance.Show("LoadingWindowPanel2");

        string passcode = timerLoadingScreen.key_val;
        // The hash is computed here and again below from the same inputs, so both give the same
        // codec value.
        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

        string SkillStat_url = "https://game.example/DatabasePhp/LoadPlayerData_SP/Player_Skills/Skills_Stats.php";
        code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

        WWWForm SkillStat_Form = new WWWForm();
        SkillStat_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        SkillStat_Form.AddField("chargen", GameInformation.CharacterPlayer);
        SkillStat_Form.AddField("id", skill_ID);
        SkillStat_Form.AddField("level", skill_Level);
        // The type field is sent alongside ID and level, and the reply layout parsed below depends
        // on it.
        SkillStat_Form.AddField("type", skill_Type);
        SkillStat_Form.AddField("codec", code);

        WWW SkillStat_post = new WWW(SkillStat_url, SkillStat_Form);

        yield return SkillStat_post.Get;
        if (SkillStat_post.error != null)
        {
            // A transport error restarts the whole request with the same arguments, with no limit
            // or delay.
            yield return StartCoroutine(Skill_Data(skill_Type, skill_ID, skill_Level));
        }
        else
        {
            // The exact text "0data" means the server had nothing for this skill. The loading
            // panel closes, an error panel shows "No Skill Data", and the coroutine ends without
            // marking the skill as touched, so the next click asks again.
            if (SkillStat_post.text == "0data")
            {
                LoadingWindowScreen screen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                if (screen != null)
                    screen.OnBack();

                UIScreenManager.Instance.Show("DynamicErrorPanel");
                DynamicErrorScreen screen1 = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                screen1.InitializeMessage("No Skill Data");
                yield break;
            }
            // Only yield break appears inside this try. C# forbids yield return inside a try block
            // that has a catch clause, so any waiting must stay outside it. Any parse, index or
            // null error inside goes to the catch below.
            try
            {
               

                // Production skills use IDs above 100, matching the 101 to 108 cases in
                // InitializeSkillColor, and are looked up in the production list.
                if (skill_ID > 100)
                {
                    // The skill is marked as touched before its reply is parsed. If parsing below
                    // throws, it stays marked, and later clicks show the cached values without
                    // fetching again.
                    SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID)).SkillItemData.isTouched = true;
                    {
                        LoadingWindowScreen screen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                        if (screen != null)
                            screen.OnBack();
                    }

                    UIScreenManager.Instance.ForceHide("SkillNoticePanel");
                    InitializeRequriedSP();

                    {
                        SkillsScreen screen = UIScreenManager.Instance.GetActiveScreen("SkillsPanel") as SkillsScreen;
                        // The detail window's current slot becomes the production slot with this
                        // ID on the active screen. The values below are written into that slot's
                        // data.
                        screen.CurrentSlot = screen.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID));

                        string[] result = SkillStat_post.text.Split(new char[] { ',' });

                        // Production reply: current value, next value, current count and required
                        // SP, in fields 0 to 3.
                        screen.CurrentSlot.skillItemData.currentProductionSkillValue = Int32.Parse(result[0]);
                        screen.CurrentSlot.skillItemData.nextProductionSkillValue = Int32.Parse(result[1]);
                        screen.CurrentSlot.skillItemData.nowProductionSkillCount = Int32.Parse(result[2]);
                        screen.CurrentSlot.skillItemData.skillRequiredSP = Int32.Parse(result[3]);

                        // StartCoroutine on an inactive GameObject fails, so the detail window
                        // refresh is only started while this slot is active.
                        if (this.gameObject.activeSelf)
                        {
                            StartCoroutine(screen.InitializedRightWindowData());
                        }
                    }

					// Ends here so production replies never reach the battle parsing below.
					yield break;
				}

                string[] result2 = SkillStat_post.text.Split(new char[] { ',' });

                // skill_Type 1 is parsed as an active skill. Type 2 with an ID of 100 or less is
                // parsed as a passive effect skill. Any other type gets no stat fields, only the
                // touched flag and the refresh.
                if (skill_Type == 1)
                {
                    // At level 0 or 5 the reply has six fields. Otherwise it has twelve, with the
                    // next-level set in fields 6 to 11 mirroring the current set.
                    if (skill_Level == 0 || skill_Level == 5)
                    {
                        SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID)).SkillItemData.currentSkillDamageMultiplier = float.Parse(result2[0]);
                        SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID)).SkillItemData.currentSkillCooldown = float.Parse(result2[1]);
                        SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID)).SkillItemData.currentSkillMPCost = Int32.Parse(result2[2]);
                        SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID)).SkillItemData.skillRequiredSP = Int32.Parse(result2[3]);
                        // Active skills also carry a last-hit multiplier and an effect chance, in
                        // fields 4 and 5.
                        SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID)).SkillItemData.currentSkillLastHitDamageMultiplier = float.Parse(result2[4]);
                        SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID)).SkillItemData.activeSkillEffect_Chance = float.Parse(result2[5]);
                    }
                    else
                    {
                        SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID)).SkillItemData.currentSkillDamageMultiplier = float.Parse(result2[0]);
                        SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID)).SkillItemData.currentSkillCooldown = float.Parse(result2[1]);
                        SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID)).SkillItemData.currentSkillMPCost = Int32.Parse(result2[2]);
                        SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID)).SkillItemData.skillRequiredSP = Int32.Parse(result2[3]);
                        SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID)).SkillItemData.currentSkillLastHitDamageMultiplier = float.Parse(result2[4]);
                        SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID)).SkillItemData.activeSkillEffect_Chance = float.Parse(result2[5]);

                        SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID)).SkillItemData.nextSkillDamageMultiplier = float.Parse(result2[6]);
                        SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID)).SkillItemData.nextSkillCooldown = float.Parse(result2[7]);
                        SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID)).SkillItemData.nextSkillMPCost = Int32.Parse(result2[8]);
                        // skillRequiredSP is written again from field 9, so the value from field 3
                        // does not remain.
                        SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID)).SkillItemData.skillRequiredSP = Int32.Parse(result2[9]);
                        SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID)).SkillItemData.nextSkillLastHitDamageMultiplier = float.Parse(result2[10]);
                        SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID)).SkillItemData.nextactiveSkillEffect_Chance = float.Parse(result2[11]);

                    }
                }
                else if (skill_Type == 2 && skill_ID <= 100)
                {
                    // The passive effect type is chosen by skill ID. IDs without a case here keep
                    // whatever firstSkillEffectType they already had.
                    if (skill_ID == 8)
                        SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID)).SkillItemData.firstSkillEffectType = SkillsItem.SkillEffectType.STR_BOOST;
                    else if (skill_ID == 11)
                        SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID)).SkillItemData.firstSkillEffectType = SkillsItem.SkillEffectType.HP_REGEN;
                    else if (skill_ID == 13)
                        SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID)).SkillItemData.firstSkillEffectType = SkillsItem.SkillEffectType.MAX_HP;
                    else if (skill_ID == 14)
                        SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID)).SkillItemData.firstSkillEffectType = SkillsItem.SkillEffectType.DMG_BOOST;
                    else if (skill_ID == 17)
                        SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID)).SkillItemData.firstSkillEffectType = SkillsItem.SkillEffectType.DMG_REDUCE;

                    // Passive reply: rate, SP and time interval. Outside level 0 and 5, a second
                    // rate, SP and next interval follow in fields 3 to 5, and field 4 replaces the
                    // SP from field 1.
                    if (skill_Level == 0 || skill_Level == 5)
                    {
                        SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID)).SkillItemData.firstSkillEffectRate = float.Parse(result2[0]);
                        SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID)).SkillItemData.skillRequiredSP = Int32.Parse(result2[1]);
                        SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID)).SkillItemData.passiveSkillEffect_TimeInterval = Int32.Parse(result2[2]);
                    }
                    else
                    {
                        SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID)).SkillItemData.firstSkillEffectRate = float.Parse(result2[0]);
                        SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID)).SkillItemData.skillRequiredSP = Int32.Parse(result2[1]);
                        SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID)).SkillItemData.passiveSkillEffect_TimeInterval = Int32.Parse(result2[2]);
                        SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID)).SkillItemData.secondSkillEffectRate = float.Parse(result2[3]);
                        SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID)).SkillItemData.skillRequiredSP = Int32.Parse(result2[4]);
                        SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID)).SkillItemData.nextpassiveSkillEffect_TimeInterval = Int32.Parse(result2[5]);
                    }
                }
                // Marks the battle skill as touched. If no slot in AllSkillsSlotList has this ID,
                // Find returns null, the access throws, and the catch shows the exception's
                // message.
                SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID)).SkillItemData.isTouched = true;
                {
                    LoadingWindowScreen screen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                    if (screen != null)
                        screen.OnBack();
                }

                UIScreenManager.Instance.ForceHide("SkillNoticePanel");
                InitializeRequriedSP();

                {
                    SkillsScreen screen = UIScreenManager.Instance.GetActiveScreen("SkillsPanel") as SkillsScreen;
                    // The active screen's current slot becomes its own slot with this ID. The
                    // refresh is only started while this slot is active, for the same reason as
                    // the production branch.
                    screen.CurrentSlot = screen.AllSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID));
                    if (this.gameObject.activeSelf)
                    {
                        StartCoroutine(screen.InitializedRightWindowData());
                    }
                }

            }
            catch (Exception e)
            {
                // Any failure in parsing or lookup closes the loading panel and shows the
                // exception message in the dynamic error panel. The coroutine then ends.
                LoadingWindowScreen screen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                if (screen != null)
                    screen.OnBack();
                UIScreenManager.Instance.Show("DynamicErrorPanel");
                DynamicErrorScreen screen1 = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                screen1.InitializeMessage(e.Message);
            }
        }
    }
    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        // Expects SkillsPanel to be active. The battle or production choice below reads
        // m_BattleSkill from it.
        SkillsScreen skillsScreen = UIScreenManager.Instance.GetActiveScreen("SkillsPanel") as SkillsScreen;

        // When no throttle window is open, the click is accepted and a new 15 second window
        // starts, but g_strName is not updated. Example: the first click on slot A passes. A
        // second click on A inside the window differs from the stored name, so it records A and
        // passes. A third click on A inside the window is dropped.
        if (g_fCount <= 0)
        {
            g_fCount = COOLTIME_CLICK;
        }
        else
        {
            // Inside an open window, a click from an object whose name matches the recorded one is
            // ignored. Any other name is recorded and restarts the full window.
            if (g_strName.Equals(this.gameObject.name))
            {
                return;
            }
            else
            {
                g_strName = this.gameObject.name;
                g_fCount = COOLTIME_CLICK;
            }
        }


        // m_BattleSkill on the screen decides which list and rules the click uses, not any field
        // of this slot.
        if (skillsScreen.m_BattleSkill)
        {
            BattileSkillClick();
        }
        else
        {
            ProductionSkillClick();
        }
    }
    /// <summary>
    /// Production counterpart of BattileSkillClick, with the same steps but searching the
    /// production slot lists.
    /// </summary>
    void ProductionSkillClick()
    {
        SkillsScreen skillsScreen = UIScreenManager.Instance.GetActiveScreen("SkillsPanel") as SkillsScreen;
        // A non-interactable screen ignores the click entirely, with no sound and no selection
        // change.
        if (skillsScreen.GetComponent<CanvasGroup>().interactable == false)
            return;
        SoundManager.Instance.PlaySFX("SkillButtonTap");
        skillsScreen.CurrentSlot = null;
        // CurrentSlot is cleared and then set to this slot, so the screen briefly holds null
        // before the assignment.
        skillsScreen.CurrentSlot = this;

        // Checks the first eight equipped cells. If the clicked slot is one of them, the click
        // means unequip: the index goes to nSelectSlotIndex, OnUnequipButtonClick runs, and the
        // method returns before OnInfo.
        for (int i = 0; i < 8; i++)
        {
            if (this == skillsScreen.EquippedSkillsSlot[i])
            {
                skillsScreen.nSelectSlotIndex = i;
                skillsScreen.OnUnequipButtonClick();
                return;
            }
        }
        // Locked skills skip both the fetch and the refresh, but still reach OnInfo at the end.
        if (skillItemData.skillStatus != SkillsItem.SkillStatus.LOCKED)
        {
            // The loop count comes from SkillsDataHandler's production list while the body indexes
            // the screen's production list, so the two are expected to be the same length.
            // Matching is by skill name, and the first match wins.
            for (int i = 0; i < SkillsDataHandler.Instance.ProductionSkillsSlotList.Count; i++)
            {
                if (skillsScreen.CurrentSlot.skillItemData.skillName == skillsScreen.ProductionSkillsSlotList[i].skillItemData.skillName)
                {
                    skillsScreen.CurrentSlot = skillsScreen.ProductionSkillsSlotList[i];
                    break;
                }
            }

            // An untouched skill has no stats cached yet, so the server is asked. A touched one is
            // redisplayed straight from its data.
            if (skillsScreen.CurrentSlot.SkillItemData.isTouched == false)
            {
                // The coroutine object comes from ServerFunction.Skill, but StartCoroutine here
                // makes this slot host it. Deactivating this slot's GameObject stops the fetch.
                StartCoroutine(ServerFunction.Skill.Skill_Data(skillsScreen.CurrentSlot.skillItemData.skillType, skillsScreen.CurrentSlot.skillItemData.skillID, skillsScreen.CurrentSlot.skillItemData.skillLevel));
            }
            else
            {
                // Closes any loading panel left open before redrawing the detail window from
                // cached data.
                LoadingWindowScreen screen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                if (screen != null)
                    screen.OnBack();
                StartCoroutine(skillsScreen.InitializedRightWindowData());
                InitializeRequriedSP();
            }
        }

        // Runs for unlocked and locked skills alike. Only the unequip path returns before it.
        skillsScreen.OnInfo();
    }
    /// <summary>
    /// Battle counterpart of ProductionSkillClick, with a tutorial step first and lookups in
    /// AllSkillsSlotList.
    /// </summary>
    void BattileSkillClick()
    {
        // While the skill tutorial is unfinished and its hand panel is showing, the panel is
        // closed and reopened at its third position, with canLearn set. This happens before the
        // interactable check, so it runs even when the click is then ignored.
        if (!GameInformation.IsSkillTutorialDone)
        {
            var screen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            if (screen != null)
            {
                screen.OnBack();
                UIScreenManager.Instance.Show("HandTutorialPanel");
                // The screen is fetched again after Show because OnBack may have released the
                // instance held in screen.
                var screen2 = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
                screen2.SkillTutorialThirdPosition();
                screen2.canLearn = true;
            }
        }

        SkillsScreen skillsScreen = UIScreenManager.Instance.GetActiveScreen("SkillsPanel") as SkillsScreen;
        if (skillsScreen.GetComponent<CanvasGroup>().interactable == false)
            return;
        SoundManager.Instance.PlaySFX("SkillButtonTap");
        
        skillsScreen.CurrentSlot = null;
        skillsScreen.CurrentSlot = this;

        // Same unequip rule as the production handler: clicking one of the eight equipped cells
        // unequips it and returns.
        for (int i = 0; i < 8; i++)
        {
            if (this == skillsScreen.EquippedSkillsSlot[i])
            {
                skillsScreen.nSelectSlotIndex = i;
                skillsScreen.OnUnequipButtonClick();
                return;
            }
        }
        if (skillItemData.skillStatus != SkillsItem.SkillStatus.LOCKED)
        {
            // Loop bound from SkillsDataHandler.AllSkillsSlotList, indexing the screen's
            // AllSkillsSlotList, with matching by skill name.
            for (int i = 0; i < SkillsDataHandler.Instance.AllSkillsSlotList.Count; i++)
            {
                if (skillsScreen.CurrentSlot.skillItemData.skillName == skillsScreen.AllSkillsSlotList[i].skillItemData.skillName)
                {
                    skillsScreen.CurrentSlot = skillsScreen.AllSkillsSlotList[i];
                    break;
                }
            }

            // Only skills not yet touched by Skill_Data or Display_Additional_Skill_Info trigger a
            // server request.
            if (skillsScreen.CurrentSlot.SkillItemData.isTouched == false)
            {
                StartCoroutine(ServerFunction.Skill.Skill_Data(skillsScreen.CurrentSlot.skillItemData.skillType, skillsScreen.CurrentSlot.skillItemData.skillID, skillsScreen.CurrentSlot.skillItemData.skillLevel));
            }
            else
            {
                LoadingWindowScreen screen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                if (screen != null)
                    screen.OnBack();
                StartCoroutine(skillsScreen.InitializedRightWindowData());
                InitializeRequriedSP();
            }
        }

        // Always reached except on the unequip path, so locked battle skills still open the info
        // view.
        skillsScreen.OnInfo();
    }
}
