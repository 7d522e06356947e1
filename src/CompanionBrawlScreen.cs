/*
 * Runs the companion-versus-companion PvP lobby screen. When it is shown, it fills the player's
 * currency and ranking labels, posts the player's identifiers to the backend, and parses the reply
 * into four opponents with four companions each. Those companions' icons, grade stars and levels
 * are drawn into fixed Inspector slots. The parsed reply is kept in parallel string arrays, where
 * opponent k owns companion rows 4k to 4k+3. Once the player has four companions equipped, a
 * challenge button copies that opponent's displayed card into the Enemy properties, pushes the
 * matching companion stats into PVPPetDataHandler, and opens the confirm panel, so challenges
 * depend on FindCompanionOpponents having run first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Inherits Show and OnBack from ActiveScreen. Every serialized slot below must be assigned in the
/// Inspector, because the handlers use them directly.
/// </summary>
public class CompanionBrawlScreen : ActiveScreen
{
    /// <summary>
    /// Hash sent to the backend as the "codec" form field. Show assigns it from username, level and
    /// getcode, and FindCompanionOpponents reassigns it from its own inputs just before posting.
    /// </summary>
    public string codec;

    /// <summary>
    /// Top-bar currency labels, rewritten by InitializePlayerCurrencies each time the screen is
    /// shown.
    /// </summary>
    [Space(10)]
    [Header("PLAYER CURRENCIES")]
    [SerializeField]
    private Text goldValueLabel;
    [SerializeField]
    private Text gemValueLabel;
    [SerializeField]
    private Text arenaPointsValueLabel;

    /// <summary>
    /// Profile labels filled from GameInformation strings by InitializePlayerRankingDetails.
    /// </summary>
    [Space(10)]
    [Header("PLAYER PROFILE")]
    [SerializeField]
    private Text classValueLabel;
    [SerializeField]
    private Text rankValueLabel;
    [SerializeField]
    private Text reputationValueLabel;

    /// <summary>
    /// Opponent one's header labels. The challenge handler parses level and rank back out of these
    /// texts, so they must hold integers when a challenge button is pressed. The rank label shows
    /// the reply's OPPONENT_REPOINTS value.
    /// </summary>
    [Space(10)]
    [Header("ENEMY ONE")]
    [SerializeField]
    private Text enemyOneNameLabel;
    [SerializeField]
    private Text enemyOneLevelLabel;
    [SerializeField]
    private Text enemyOneRankLabel;
    /// <summary>
    /// Gender code parsed from the reply. No label shows it; it is only copied into enemyGender
    /// when opponent one is challenged.
    /// </summary>
    [SerializeField]
    private int enemyOneGender;

    /// <summary>
    /// Grade star images in display order. FindCompanionOpponents activates the first N for a grade
    /// of N, and the challenge handler counts the leading active ones back into a grade, so the
    /// order of this list matters.
    /// </summary>
    [Space(10)]
    [Header("ENEMY ONE PET ONE")]
    [SerializeField]
    private List<Image> enemyOnePetOneGradeList;
    /// <summary>
    /// Receives the sprite looked up by this companion's name from the reply.
    /// </summary>
    [SerializeField]
    private Image enemyOnePetOneIconSprite;
    /// <summary>
    /// Shows "Lvl. " followed by the reply's level text for this companion.
    /// </summary>
    [SerializeField]
    private Text enemyOnePetOneLevel;

    [Space(10)]
    [Header("ENEMY ONE PET TWO")]
    [SerializeField]
    private List<Image> enemyOnePetTwoGradeList;
    [SerializeField]
    private Image enemyOnePetTwoIconSprite;
    [SerializeField]
    private Text enemyOnePetTwoLevel;

    [Space(10)]
    [Header("ENEMY ONE PET THREE")]
    [SerializeField]
    private List<Image> enemyOnePetThreeGradeList;
    [SerializeField]
    private Image enemyOnePetThreeIconSprite;
    [SerializeField]
    private Text enemyOnePetThreeLevel;

    [Space(10)]
    [Header("ENEMY ONE PET FOUR")]
    [SerializeField]
    private List<Image> enemyOnePetFourGradeList;
    [SerializeField]
    private Image enemyOnePetFourIconSprite;
    [SerializeField]
    private Text enemyOnePetFourLevel;

    /// <summary>
    /// The same label, gender and per-pet slot layout repeats for opponents two to four. These are
    /// bound to reply companion rows 4 to 7, 8 to 11 and 12 to 15.
    /// </summary>
    [Space(10)]
    [Header("ENEMY TWO")]
    [SerializeField]
    private Text enemyTwoNameLabel;
    [SerializeField]
    private Text enemyTwoLevelLabel;
    [SerializeField]
    private Text enemyTwoRankLabel;
    [SerializeField]
    private int enemyTwoGender;

    [Space(10)]
    [Header("ENEMY TWO PET ONE")]
    [SerializeField]
    private List<Image> enemyTwoPetOneGradeList;
    [SerializeField]
    private Image enemyTwoPetOneIconSprite;
    [SerializeField]
    private Text enemyTwoPetOneLevel;

    [Space(10)]
    [Header("ENEMY TWO PET TWO")]
    [SerializeField]
    private List<Image> enemyTwoPetTwoGradeList;
    [SerializeField]
    private Image enemyTwoPetTwoIconSprite;
    [SerializeField]
    private Text enemyTwoPetTwoLevel;

    [Space(10)]
    [Header("ENEMY TWO PET THREE")]
    [SerializeField]
    private List<Image> enemyTwoPetThreeGradeList;
    [SerializeField]
    private Image enemyTwoPetThreeIconSprite;
    [SerializeField]
    private Text enemyTwoPetThreeLevel;

    [Space(10)]
    [Header("ENEMY TWO PET FOUR")]
    [SerializeField]
    private List<Image> enemyTwoPetFourGradeList;
    [SerializeField]
    private Image enemyTwoPetFourIconSprite;
    [SerializeField]
    private Text enemyTwoPetFourLevel;

    [Space(10)]
    [Header("ENEMY THREE")]
    [SerializeField]
    private Text enemyThreeNameLabel;
    [SerializeField]
    private Text enemyThreeLevelLabel;
    [SerializeField]
    private Text enemyThreeRankLabel;
    [SerializeField]
    private int enemyThreeGender;

    [Space(10)]
    [Header("ENEMY THREE PET ONE")]
    [SerializeField]
    private List<Image> enemyThreePetOneGradeList;
    [SerializeField]
    private Image enemyThreePetOneIconSprite;
    [SerializeField]
    private Text enemyThreePetOneLevel;

    [Space(10)]
    [Header("ENEMY THREE PET TWO")]
    [SerializeField]
    private List<Image> enemyThreePetTwoGradeList;
    [SerializeField]
    private Image enemyThreePetTwoIconSprite;
    [SerializeField]
    private Text enemyThreePetTwoLevel;

    [Space(10)]
    [Header("ENEMY THREE PET THREE")]
    [SerializeField]
    private List<Image> enemyThreePetThreeGradeList;
    [SerializeField]
    private Image enemyThreePetThreeIconSprite;
    [SerializeField]
    private Text enemyThreePetThreeLevel;

    [Space(10)]
    [Header("ENEMY THREE PET FOUR")]
    [SerializeField]
    private List<Image> enemyThreePetFourGradeList;
    [SerializeField]
    private Image enemyThreePetFourIconSprite;
    [SerializeField]
    private Text enemyThreePetFourLevel;

    [Space(10)]
    [Header("ENEMY FOUR")]
    [SerializeField]
    private Text enemyFourNameLabel;
    [SerializeField]
    private Text enemyFourLevelLabel;
    [SerializeField]
    private Text enemyFourRankLabel;
    [SerializeField]
    private int enemyFourGender;

    [Space(10)]
    [Header("ENEMY FOUR PET ONE")]
    [SerializeField]
    private List<Image> enemyFourPetOneGradeList;
    [SerializeField]
    private Image enemyFourPetOneIconSprite;
    [SerializeField]
    private Text enemyFourPetOneLevel;

    [Space(10)]
    [Header("ENEMY FOUR PET TWO")]
    [SerializeField]
    private List<Image> enemyFourPetTwoGradeList;
    [SerializeField]
    private Image enemyFourPetTwoIconSprite;
    [SerializeField]
    private Text enemyFourPetTwoLevel;

    [Space(10)]
    [Header("ENEMY FOUR PET THREE")]
    [SerializeField]
    private List<Image> enemyFourPetThreeGradeList;
    [SerializeField]
    private Image enemyFourPetThreeIconSprite;
    [SerializeField]
    private Text enemyFourPetThreeLevel;

    [Space(10)]
    [Header("ENEMY FOUR PET FOUR")]
    [SerializeField]
    private List<Image> enemyFourPetFourGradeList;
    [SerializeField]
    private Image enemyFourPetFourIconSprite;
    [SerializeField]
    private Text enemyFourPetFourLevel;

    /// <summary>
    /// Snapshot of the opponent picked by the last challenge button, exposed through the read-only
    /// properties below. It keeps its defaults until a challenge passes the equip check.
    /// </summary>
    private string enemyName;
    private int enemyLevel;
    private int enemyRank;
    private int enemyGender;
    /// <summary>
    /// Four sprites and four star counts in pet order one to four. Both lists are cleared and
    /// refilled on every successful challenge rather than reallocated.
    /// </summary>
    private List<Sprite> enemyPetIcons = new List<Sprite>();
    private List<int> enemyPetGradeCountList = new List<int>();
    private List<string> enemyPetNameList;

    /// <summary>
    /// Opponent columns from the first '*' section of the reply. Each holds one comma-separated
    /// entry per opponent, with index 0 to 3 matching opponent one to four.
    /// </summary>
    string[] OPPONENT_NAME;
    string[] OPPONENT_GENDER;
    string[] OPPONENT_LEVEL;
    string[] OPPONENT_REPOINTS;

    /// <summary>
    /// Companion columns from the second section, all parallel: entry i of each array describes the
    /// same companion, and rows are grouped four per opponent in opponent order.
    /// </summary>
    string[] COMPANION_CHARACTER_ID;
    string[] COMPANION_NAME;
    /// <summary>
    /// Companion IDs kept as text. The challenge handlers parse slices of it to int, and
    /// InitializePVP_PetData parses every entry again to match against them.
    /// </summary>
    string[] COMPANION_ID;
    string[] COMPANION_GRADE;
    string[] COMPANION_ATKMIN;
    string[] COMPANION_ATKMAX;
    string[] COMPANION_HP;
    string[] COMPANION_DEF;
    string[] COMPANION_CRITRATE;
    string[] COMPANION_LEVEL;
    string[] COMPANION_TYPE;
    string[] COMPANION_SKILL_COOLDOWN;
    string[] COMPANION_SKILL_DAMAGEMULTIPLIER;
    
    /// <summary>
    /// Read from timerLoadingScreen.key_val once, when this component is created, so a later change
    /// to key_val is not seen here. It is appended to both hash inputs.
    /// </summary>
    public string getcode = timerLoadingScreen.key_val;
	/// <summary>
	/// EnemyName through EnemyGender return what the most recent successful challenge copied from
	/// the chosen opponent's labels and gender field.
	/// </summary>
	public string EnemyName
    {
        get
        {
            return this.enemyName;
        }
    }

    public int EnemyLevel
    {
        get
        {
            return this.enemyLevel;
        }
    }

    public int EnemyRank
    {
        get
        {
            return this.enemyRank;
        }
    }

    public int EnemyGender
    {
        get
        {
            return this.enemyGender;
        }
    }

    /// <summary>
    /// Returns the live list rather than a copy, so a caller that keeps the reference sees it
    /// cleared and refilled by the next challenge.
    /// </summary>
    public List<Sprite> EnemyPetIcons
    {
        get
        {
            return this.enemyPetIcons;
        }
    }

    /// <summary>
    /// Star counts per pet, derived from how many leading grade icons were active. Like
    /// EnemyPetIcons, this is the live list.
    /// </summary>
    public List<int> EnemyPetGradeCountList
    {
        get
        {
            return this.enemyPetGradeCountList;
        }
    }

    /// <summary>
    /// The gold, gem, arena-point and mail handlers are empty, so those buttons do nothing when
    /// pressed.
    /// </summary>
    public void OnGoldPlusButtonClick()
    {

    }

    public void OnGemPlusButtonClick()
    {

    }

    public void OnArenaPointsPlusButtonClick()
    {

    }

    public void OnMailButtonClick()
    {

    }

    /// <summary>
    /// Plays the tap sound and shows SettingsPanel through UIScreenManager; this screen itself is
    /// not closed here.
    /// </summary>
    public void OnSettingsButtonClick()
    {
		SoundManager.Instance.PlaySFX("ButtonTap");
        UIScreenManager.Instance.Show("SettingsPanel");
    }

    /// <summary>
    /// Routes the back button through OnBack, which only defers to ActiveScreen.
    /// </summary>
    public void OnBackButtonClick()
    {
		SoundManager.Instance.PlaySFX("ButtonTap");
        this.OnBack();
    }

    /// <summary>
    /// Re-runs the whole opponent fetch through InitializeEnemies, which shows the loading panel
    /// first if it is not already active.
    /// </summary>
    public void OnRefreshButtonClick()
    {
		SoundManager.Instance.PlaySFX("ButtonTap");
        StartCoroutine(this.InitializeEnemies());
    }

    /// <summary>
    /// Only plays the tap sound; no reward logic runs.
    /// </summary>
    public void OnRewardButtonClick()
    {
		SoundManager.Instance.PlaySFX("ButtonTap");
    }

    /// <summary>
    /// Shows the loading panel and calls For_PVP_Companion on the active LobbyHUDPanel. The cast
    /// result is used directly, so LobbyHUDPanel must be active and be a LobbyHUDScreen.
    /// </summary>
    public void OnSetupTeamButtonClick()
    {
        UIScreenManager.Instance.Show("LoadingWindowPanel2");
        SoundManager.Instance.PlaySFX("ButtonTap");
        LobbyHUDScreen lobbyHudScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        lobbyHudScreen.For_PVP_Companion();
    }

    /// <summary>
    /// Challenge handler for opponent one. The other three handlers are the same except for which
    /// slots they read and which block of four companion IDs they take.
    /// </summary>
    public void OnChallengeOneButtonClick()
    {
        // Counts EQUIPPED slots in the player's PvP pet equipment. With fewer than four, the
        // method stops after the error message and leaves the previous enemy snapshot untouched.
        int PET_COUNT = 0;

        for (int i = 0; i < PetPVPEquipmentDataHandler.Instance.PetEquipSlotList.Count; i++)
        {
            if (PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[i].PetEquipmentSlotStatus == PetEquipmentSlot.SlotStatus.EQUIPPED)
            {
                PET_COUNT++;
            }
        }

        if (PET_COUNT < 4)
        {
            SoundManager.Instance.PlaySFX("Restrict");
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            dynamicErrorScreen.InitializeMessage("Player must equip 4 Companions.");
            return;
        }

        SoundManager.Instance.PlaySFX("ButtonTap");

        // Cleared before filling, so each list ends with exactly four entries for the chosen
        // opponent.
        enemyPetGradeCountList.Clear();
        enemyPetIcons.Clear();

        enemyName = enemyOneNameLabel.text;
        // Level and rank come back from the label text, so int.Parse throws if either label holds
        // non-numeric text.
        enemyLevel = int.Parse(enemyOneLevelLabel.text);
        enemyRank = int.Parse(enemyOneRankLabel.text);
        enemyGender = enemyOneGender;

        // Icons are taken from the Image components as currently displayed, which is what
        // FindCompanionOpponents loaded into them.
        enemyPetIcons.Add(enemyOnePetOneIconSprite.sprite);
        enemyPetIcons.Add(enemyOnePetTwoIconSprite.sprite);
        enemyPetIcons.Add(enemyOnePetThreeIconSprite.sprite);
        enemyPetIcons.Add(enemyOnePetFourIconSprite.sprite);

        // Turns displayed stars back into a grade: count becomes the 1-based position of the last
        // icon in the unbroken run of active icons from the start. For example, active, active,
        // active, inactive sets count to 1, 2, 3 for i = 0, 1, 2, then breaks at i = 3, so 3 is
        // added.
        int count = 1;
        for (int i = 0; i < enemyOnePetOneGradeList.Count; i++)
        {
            if (enemyOnePetOneGradeList[i].gameObject.activeSelf)
            {
                count = i + 1;
            }
            else
            {
                break;
            }
        }
        // Appended in pet order, so entry 0 of EnemyPetGradeCountList lines up with entry 0 of
        // EnemyPetIcons.
        enemyPetGradeCountList.Add(count);

        for (int i = 0; i < enemyOnePetTwoGradeList.Count; i++)
        {
            if (enemyOnePetTwoGradeList[i].gameObject.activeSelf)
            {
                count = i + 1;
            }
            else
            {
                break;
            }
        }
        enemyPetGradeCountList.Add(count);

        for (int i = 0; i < enemyOnePetThreeGradeList.Count; i++)
        {
            if (enemyOnePetThreeGradeList[i].gameObject.activeSelf)
            {
                count = i + 1;
            }
            else
            {
                break;
            }
        }
        enemyPetGradeCountList.Add(count);

        for (int i = 0; i < enemyOnePetFourGradeList.Count; i++)
        {
            if (enemyOnePetFourGradeList[i].gameObject.activeSelf)
            {
                count = i + 1;
            }
            else
            {
                break;
            }
        }
        enemyPetGradeCountList.Add(count);

        // This local list shadows the COMPANION_ID field, which is reached through
        // this.COMPANION_ID.
        List<int> COMPANION_ID = new List<int>();

        // Takes entries 0 to 3 of the reply's ID column, which are opponent one's companions, and
        // stops early if the column is shorter. Each entry must parse as an int.
        for (int i = 0; i < this.COMPANION_ID.Length; i++)
        {
            if (i <= 3)
            {
                COMPANION_ID.Add(int.Parse(this.COMPANION_ID[i]));
            }
            else { break; }
        }

        // Loads this opponent's companion stat rows into PVPPetDataHandler before
        // CompanionBrawlConfirmPanel is shown.
        InitializePVP_PetData(COMPANION_ID.ToArray());

        // The confirm panel opens only after both the enemy snapshot and PVPPetDataHandler are
        // filled.
        UIScreenManager.Instance.Show("CompanionBrawlConfirmPanel");
    }

    /// <summary>
    /// Same flow as OnChallengeOneButtonClick, reading opponent two's slots.
    /// </summary>
    public void OnChallengeTwoButtonClick()
    {
        int PET_COUNT = 0;

        for (int i = 0; i < PetPVPEquipmentDataHandler.Instance.PetEquipSlotList.Count; i++)
        {
            if (PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[i].PetEquipmentSlotStatus == PetEquipmentSlot.SlotStatus.EQUIPPED)
            {
                PET_COUNT++;
            }
        }

        if (PET_COUNT < 4)
        {
            SoundManager.Instance.PlaySFX("Restrict");
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            dynamicErrorScreen.InitializeMessage("Player must equip 4 Companions.");
            return;
        }

        SoundManager.Instance.PlaySFX("ButtonTap");

        enemyPetGradeCountList.Clear();
        enemyPetIcons.Clear();

        enemyName = enemyTwoNameLabel.text;
        enemyLevel = int.Parse(enemyTwoLevelLabel.text);
        enemyRank = int.Parse(enemyTwoRankLabel.text);
        enemyGender = enemyTwoGender;

        enemyPetIcons.Add(enemyTwoPetOneIconSprite.sprite);
        enemyPetIcons.Add(enemyTwoPetTwoIconSprite.sprite);
        enemyPetIcons.Add(enemyTwoPetThreeIconSprite.sprite);
        enemyPetIcons.Add(enemyTwoPetFourIconSprite.sprite);

        int count = 1;
        for (int i = 0; i < enemyTwoPetOneGradeList.Count; i++)
        {
            if (enemyTwoPetOneGradeList[i].gameObject.activeSelf)
            {
                count = i + 1;
            }
            else
            {
                break;
            }
        }
        enemyPetGradeCountList.Add(count);

        for (int i = 0; i < enemyTwoPetTwoGradeList.Count; i++)
        {
            if (enemyTwoPetTwoGradeList[i].gameObject.activeSelf)
            {
                count = i + 1;
            }
            else
            {
                break;
            }
        }
        enemyPetGradeCountList.Add(count);

        for (int i = 0; i < enemyTwoPetThreeGradeList.Count; i++)
        {
            if (enemyTwoPetThreeGradeList[i].gameObject.activeSelf)
            {
                count = i + 1;
            }
            else
            {
                break;
            }
        }
        enemyPetGradeCountList.Add(count);

        for (int i = 0; i < enemyTwoPetFourGradeList.Count; i++)
        {
            if (enemyTwoPetFourGradeList[i].gameObject.activeSelf)
            {
                count = i + 1;
            }
            else
            {
                break;
            }
        }
        enemyPetGradeCountList.Add(count);

        List<int> COMPANION_ID = new List<int>();

        // Opponent two's IDs are entries 4 to 7: the loop starts at 4 and breaks once i passes 7.
        for (int i = 4; i < this.COMPANION_ID.Length; i++)
        {
            if (i <= 7)
            {
                COMPANION_ID.Add(int.Parse(this.COMPANION_ID[i]));
            }
            else { break; }
        }

        InitializePVP_PetData(COMPANION_ID.ToArray());

        UIScreenManager.Instance.Show("CompanionBrawlConfirmPanel");
    }

    /// <summary>
    /// Same flow as OnChallengeOneButtonClick, reading opponent three's slots.
    /// </summary>
    public void OnChallengeThreeButtonClick()
    {
        int PET_COUNT = 0;

        for (int i = 0; i < PetPVPEquipmentDataHandler.Instance.PetEquipSlotList.Count; i++)
        {
            if (PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[i].PetEquipmentSlotStatus == PetEquipmentSlot.SlotStatus.EQUIPPED)
            {
                PET_COUNT++;
            }
        }

        if (PET_COUNT < 4)
        {
            SoundManager.Instance.PlaySFX("Restrict");
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            dynamicErrorScreen.InitializeMessage("Player must equip 4 Companions.");
            return;
        }

        SoundManager.Instance.PlaySFX("ButtonTap");

        enemyPetGradeCountList.Clear();
        enemyPetIcons.Clear();

        enemyName = enemyThreeNameLabel.text;
        enemyLevel = int.Parse(enemyThreeLevelLabel.text);
        enemyRank = int.Parse(enemyThreeRankLabel.text);
        enemyGender = enemyThreeGender;

        enemyPetIcons.Add(enemyThreePetOneIconSprite.sprite);
        enemyPetIcons.Add(enemyThreePetTwoIconSprite.sprite);
        enemyPetIcons.Add(enemyThreePetThreeIconSprite.sprite);
        enemyPetIcons.Add(enemyThreePetFourIconSprite.sprite);

        int count = 1;
        for (int i = 0; i < enemyThreePetOneGradeList.Count; i++)
        {
            if (enemyThreePetOneGradeList[i].gameObject.activeSelf)
            {
                count = i + 1;
            }
            else
            {
                break;
            }
        }
        enemyPetGradeCountList.Add(count);

        for (int i = 0; i < enemyThreePetTwoGradeList.Count; i++)
        {
            if (enemyThreePetTwoGradeList[i].gameObject.activeSelf)
            {
                count = i + 1;
            }
            else
            {
                break;
            }
        }
        enemyPetGradeCountList.Add(count);

        for (int i = 0; i < enemyThreePetThreeGradeList.Count; i++)
        {
            if (enemyThreePetThreeGradeList[i].gameObject.activeSelf)
            {
                count = i + 1;
            }
            else
            {
                break;
            }
        }
        enemyPetGradeCountList.Add(count);

        for (int i = 0; i < enemyThreePetFourGradeList.Count; i++)
        {
            if (enemyThreePetFourGradeList[i].gameObject.activeSelf)
            {
                count = i + 1;
            }
            else
            {
                break;
            }
        }
        enemyPetGradeCountList.Add(count);

        List<int> COMPANION_ID = new List<int>();

        // Entries 8 to 11 belong to opponent three.
        for (int i = 8; i < this.COMPANION_ID.Length; i++)
        {
            if (i <= 11)
            {
                COMPANION_ID.Add(int.Parse(this.COMPANION_ID[i]));
            }
            else { break; }
        }

        InitializePVP_PetData(COMPANION_ID.ToArray());

        UIScreenManager.Instance.Show("CompanionBrawlConfirmPanel");
    }

    /// <summary>
    /// Same flow as OnChallengeOneButtonClick, reading opponent four's slots.
    /// </summary>
    public void OnChallengeFourButtonClick()
    {
        int PET_COUNT = 0;

        for (int i = 0; i < PetPVPEquipmentDataHandler.Instance.PetEquipSlotList.Count; i++)
        {
            if (PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[i].PetEquipmentSlotStatus == PetEquipmentSlot.SlotStatus.EQUIPPED)
            {
                PET_COUNT++;
            }
        }

        if (PET_COUNT < 4)
        {
            SoundManager.Instance.PlaySFX("Restrict");
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            dynamicErrorScreen.InitializeMessage("Player must equip 4 Companions.");
            return;
        }

        SoundManager.Instance.PlaySFX("ButtonTap");

        enemyPetGradeCountList.Clear();
        enemyPetIcons.Clear();

        enemyName = enemyFourNameLabel.text;
        enemyLevel = int.Parse(enemyFourLevelLabel.text);
        enemyRank = int.Parse(enemyFourRankLabel.text);
        enemyGender = enemyFourGender;

        enemyPetIcons.Add(enemyFourPetOneIconSprite.sprite);
        enemyPetIcons.Add(enemyFourPetTwoIconSprite.sprite);
        enemyPetIcons.Add(enemyFourPetThreeIconSprite.sprite);
        enemyPetIcons.Add(enemyFourPetFourIconSprite.sprite);

        int count = 1;
        for (int i = 0; i < enemyFourPetOneGradeList.Count; i++)
        {
            if (enemyFourPetOneGradeList[i].gameObject.activeSelf)
            {
                count = i + 1;
            }
            else
            {
                break;
            }
        }
        enemyPetGradeCountList.Add(count);

        for (int i = 0; i < enemyFourPetTwoGradeList.Count; i++)
        {
            if (enemyFourPetTwoGradeList[i].gameObject.activeSelf)
            {
                count = i + 1;
            }
            else
            {
                break;
            }
        }
        enemyPetGradeCountList.Add(count);

        for (int i = 0; i < enemyFourPetThreeGradeList.Count; i++)
        {
            if (enemyFourPetThreeGradeList[i].gameObject.activeSelf)
            {
                count = i + 1;
            }
            else
            {
                break;
            }
        }
        enemyPetGradeCountList.Add(count);

        for (int i = 0; i < enemyFourPetFourGradeList.Count; i++)
        {
            if (enemyFourPetFourGradeList[i].gameObject.activeSelf)
            {
                count = i + 1;
            }
            else
            {
                break;
            }
        }
        enemyPetGradeCountList.Add(count);

        List<int> COMPANION_ID = new List<int>();

        // Entries 12 to 15 belong to opponent four.
        for (int i = 12; i < this.COMPANION_ID.Length; i++)
        {
            if (i <= 15)
            {
                COMPANION_ID.Add(int.Parse(this.COMPANION_ID[i]));
            }
            else { break; }
        }

        InitializePVP_PetData(COMPANION_ID.ToArray());

        UIScreenManager.Instance.Show("CompanionBrawlConfirmPanel");
    }

    /// <summary>
    /// Rebuilds every PVPPetDataHandler list and fills them in parallel with one entry per matching
    /// companion row, so index k of each list describes the same companion.
    /// </summary>
    void InitializePVP_PetData(int[] Opponent_Companion_ID)
    {
        // Fresh lists replace any earlier ones, so stats from a previous challenge never mix in.
        PVPPetDataHandler.Instance.PetName = new List<string>();
        PVPPetDataHandler.Instance.PetGrade = new List<int>();
        PVPPetDataHandler.Instance.PetAtkMin = new List<int>();
        PVPPetDataHandler.Instance.PetAtkMax = new List<int>();
        PVPPetDataHandler.Instance.PetHp = new List<int>();
        PVPPetDataHandler.Instance.PetDef = new List<int>();
        PVPPetDataHandler.Instance.PetCritRate = new List<float>();
        PVPPetDataHandler.Instance.PetLevel = new List<int>();
        PVPPetDataHandler.Instance.PetType = new List<string>();

        PVPPetDataHandler.Instance.PetSkillTime = new List<float>();
        PVPPetDataHandler.Instance.PetSkillDamageMultiplier = new List<float>();

        // Walks every companion row in reply order and keeps those whose ID is among the requested
        // ones, so the output follows reply order, not the order of Opponent_Companion_ID. An ID
        // that appears in several rows adds an entry for each of them. For example, requested IDs
        // {12, 40, 7, 3} found in rows 0 to 3 add four entries.
        for (int i = 0; i < COMPANION_CHARACTER_ID.Length; i++)
        {
            for (int j = 0; j < Opponent_Companion_ID.Length; j++)
            {
                // Numeric fields are parsed here. float.Parse uses the current culture, so the
                // crit rate, cooldown and multiplier text must use its decimal separator.
                if (int.Parse(COMPANION_ID[i]) == Opponent_Companion_ID[j])
                {
                    PVPPetDataHandler.Instance.PetName.Add(COMPANION_NAME[i]);
                    PVPPetDataHandler.Instance.PetGrade.Add(int.Parse(COMPANION_GRADE[i]));
                    PVPPetDataHandler.Instance.PetAtkMin.Add(int.Parse(COMPANION_ATKMIN[i]));
                    PVPPetDataHandler.Instance.PetAtkMax.Add(int.Parse(COMPANION_ATKMAX[i]));
                    PVPPetDataHandler.Instance.PetHp.Add(int.Parse(COMPANION_HP[i]));
                    PVPPetDataHandler.Instance.PetDef.Add(int.Parse(COMPANION_DEF[i]));
                    PVPPetDataHandler.Instance.PetCritRate.Add(float.Parse(COMPANION_CRITRATE[i]));
                    PVPPetDataHandler.Instance.PetLevel.Add(int.Parse(COMPANION_LEVEL[i]));
                    PVPPetDataHandler.Instance.PetType.Add(COMPANION_TYPE[i]);
                    PVPPetDataHandler.Instance.PetSkillTime.Add(float.Parse(COMPANION_SKILL_COOLDOWN[i]));
                    PVPPetDataHandler.Instance.PetSkillDamageMultiplier.Add(float.Parse(COMPANION_SKILL_DAMAGEMULTIPLIER[i]));

                    // Stops scanning the requested IDs once this row has matched, so one row adds
                    // at most one entry.
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Makes sure the loading panel is up, then waits for the fetch to finish. Callers start it as
    /// a coroutine.
    /// </summary>
    public IEnumerator InitializeEnemies()
    {
        // Checked first, so a panel that is already showing is not shown a second time during a
        // refresh.
        if (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") == null)
        {
            UIScreenManager.Instance.Show("LoadingWindowPanel2");
        }
        // Yielding on the nested coroutine makes InitializeEnemies finish only when the fetch
        // does.
        yield return StartCoroutine(this.FindCompanionOpponents());
    }

    /// <summary>
    /// Gold and gem come from GameInformation. Arena points are not read from anywhere and always
    /// show N/A.
    /// </summary>
    private void InitializePlayerCurrencies()
    {
        this.goldValueLabel.text = GameInformation.PlayerGold.ToString();
        this.gemValueLabel.text = GameInformation.PlayerGem.ToString();
        this.arenaPointsValueLabel.text = "N/A";
    }

    /// <summary>
    /// Copies GameInformation's class rank, rank and reputation strings straight into the labels.
    /// </summary>
    private void InitializePlayerRankingDetails()
    {
        this.classValueLabel.text = GameInformation.PlayerClassRank;
        this.rankValueLabel.text = GameInformation.PlayerRank;
        this.reputationValueLabel.text = GameInformation.PlayerReputationPoints;
    }

    /// <summary>
    /// Runs on each display. It closes any loading panel still active, refreshes the player labels,
    /// then starts the opponent fetch, which reopens the loading panel while it waits.
    /// </summary>
    public override void Show()
    {
        base.Show();

        // A null result means no loading panel is active, and closing it is skipped.
        LoadingWindowScreen loadingScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
        if(loadingScreen != null)
        {
            loadingScreen.OnBack();
        }

        this.InitializePlayerCurrencies();
        this.InitializePlayerRankingDetails();
		// Computes codec from the final username, player level and getcode. FindCompanionOpponents
		// overwrites it with its own inputs before sending.
		codec = GameInformation.Md5Sum (GameInformation.FinalUsername+GameInformation.PlayerLevel.ToString ()+getcode);
        StartCoroutine(this.InitializeEnemies());
    }

    /// <summary>
    /// Adds nothing to ActiveScreen's back handling.
    /// </summary>
    public override void OnBack()
    {
        base.OnBack();
    }

    /// <summary>
    /// Hides every grade star on all sixteen companion slots, so a new reply's grades start from
    /// zero. FindCompanionOpponents calls it right before activating stars.
    /// </summary>
    public void ResetAllGradeIcons()
    {
        for (int i = 0; i < enemyOnePetOneGradeList.Count; i++)
        {
            enemyOnePetOneGradeList[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < enemyOnePetTwoGradeList.Count; i++)
        {
            enemyOnePetTwoGradeList[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < enemyOnePetThreeGradeList.Count; i++)
        {
            enemyOnePetThreeGradeList[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < enemyOnePetFourGradeList.Count; i++)
        {
            enemyOnePetFourGradeList[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < enemyTwoPetOneGradeList.Count; i++)
        {
            enemyTwoPetOneGradeList[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < enemyTwoPetTwoGradeList.Count; i++)
        {
            enemyTwoPetTwoGradeList[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < enemyTwoPetThreeGradeList.Count; i++)
        {
            enemyTwoPetThreeGradeList[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < enemyTwoPetFourGradeList.Count; i++)
        {
            enemyTwoPetFourGradeList[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < enemyThreePetOneGradeList.Count; i++)
        {
            enemyThreePetOneGradeList[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < enemyThreePetTwoGradeList.Count; i++)
        {
            enemyThreePetTwoGradeList[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < enemyThreePetThreeGradeList.Count; i++)
        {
            enemyThreePetThreeGradeList[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < enemyThreePetFourGradeList.Count; i++)
        {
            enemyThreePetFourGradeList[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < enemyFourPetOneGradeList.Count; i++)
        {
            enemyFourPetOneGradeList[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < enemyFourPetTwoGradeList.Count; i++)
        {
            enemyFourPetTwoGradeList[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < enemyFourPetThreeGradeList.Count; i++)
        {
            enemyFourPetThreeGradeList[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < enemyFourPetFourGradeList.Count; i++)
        {
            enemyFourPetFourGradeList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Coroutine that posts idnum, chargen and codec to the backend and, when the reply parses,
    /// redraws all four opponent cards. Every path closes LoadingWindowPanel2, if it is active,
    /// before any error panel is shown.
    /// </summary>
    public IEnumerator FindCompanionOpponents()
    {
        string FindPlayer_url = "https://www.game-backend.example/DatabasePhp/PVP_Opponent_Data/CompanionVsCompanion/FourOpponent_CompanionVsCompanion.php";

        // The request hash combines UserIDRandNumber, CharacterPlayer and getcode through
        // GameInformation.Md5Sum. The same two identifiers are also sent as plain fields.
        codec = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + getcode);

        WWWForm FindPlayer_Form = new WWWForm();
        FindPlayer_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        FindPlayer_Form.AddField("chargen", GameInformation.CharacterPlayer);
        FindPlayer_Form.AddField("codec", codec);

        // Constructing WWW with a form sends a POST. Yielding the object suspends the coroutine
        // until the request completes.
        WWW Invoke_OpponentInfo_post = new WWW(FindPlayer_url, FindPlayer_Form);

        yield return Invoke_OpponentInfo_post;

        // Transport failures show the WWW error text and end the coroutine without touching the
        // displayed opponents.
        if (Invoke_OpponentInfo_post.error != null)
        {
            LoadingWindowScreen errorLoadingScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (errorLoadingScreen != null)
            {
                errorLoadingScreen.OnBack();
            }
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            errorScreen.InitializeMessage(Invoke_OpponentInfo_post.error);
            yield break;
        }
        else
        {
            // Everything up to the last label is inside the try. A malformed reply, such as a
            // missing section, a bad number or too many stars for a slot, shows the exception
            // message here.
            try
            {
                // The loading panel is closed as soon as a reply arrives and before it is checked,
                // so every outcome below leaves it hidden.
                LoadingWindowScreen loadingScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                if (loadingScreen != null)
                {
                    loadingScreen.OnBack();
                }

                // A reply of exactly "err" is treated as failure and reported as a sync error.
                if (Invoke_OpponentInfo_post.text == "err")
                {

                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    dynamicErrorScreen.InitializeMessage("Error Data Sync");
                    yield break;
                }

                // Reply layout: two sections joined by '*'; each section is a list of columns
                // joined by '+'; each column is a comma-separated list of values.
                string data_to_split = Invoke_OpponentInfo_post.text;

                string[] splitElements = data_to_split.Split(new char[] { '*' });

                // Only sections 0 and 1 are read. A reply with fewer than two sections throws
                // IndexOutOfRangeException, which the catch handles.
                string[] FIRST_SET_OF_DATA = splitElements[0].Split(new char[] { '+' });
                string[] SECOND_SET_OF_DATA = splitElements[1].Split(new char[] { '+' });

                // Opponent columns used are 0 for names, 2 for gender codes, 3 for levels and 4
                // for the values shown in the rank label.
                OPPONENT_NAME = new string[FIRST_SET_OF_DATA[0].Split(new char[] { ',' }).Length];
                OPPONENT_NAME = FIRST_SET_OF_DATA[0].Split(new char[] { ',' });

                OPPONENT_GENDER = new string[FIRST_SET_OF_DATA[2].Split(new char[] { ',' }).Length];
                OPPONENT_GENDER = FIRST_SET_OF_DATA[2].Split(new char[] { ',' });

                OPPONENT_LEVEL = new string[FIRST_SET_OF_DATA[3].Split(new char[] { ',' }).Length];
                OPPONENT_LEVEL = FIRST_SET_OF_DATA[3].Split(new char[] { ',' });

                OPPONENT_REPOINTS = new string[FIRST_SET_OF_DATA[4].Split(new char[] { ',' }).Length];
                OPPONENT_REPOINTS = FIRST_SET_OF_DATA[4].Split(new char[] { ',' });


                // Companion columns used are 0 for character IDs, 1 names, 2 IDs, 3 grades, 4 and
                // 5 attack min and max, 6 HP, 7 defence, 8 crit rate, 9 level, 10 type, 13 skill
                // cooldown and 14 skill damage multiplier. The second section therefore needs at
                // least 15 columns.
                COMPANION_CHARACTER_ID = new string[SECOND_SET_OF_DATA[0].Split(new char[] { ',' }).Length];
                COMPANION_CHARACTER_ID = SECOND_SET_OF_DATA[0].Split(new char[] { ',' });

                COMPANION_NAME = new string[SECOND_SET_OF_DATA[1].Split(new char[] { ',' }).Length];
                COMPANION_NAME = SECOND_SET_OF_DATA[1].Split(new char[] { ',' });

                COMPANION_ID = new string[SECOND_SET_OF_DATA[2].Split(new char[] { ',' }).Length];
                COMPANION_ID = SECOND_SET_OF_DATA[2].Split(new char[] { ',' });

                COMPANION_GRADE = new string[SECOND_SET_OF_DATA[3].Split(new char[] { ',' }).Length];
                COMPANION_GRADE = SECOND_SET_OF_DATA[3].Split(new char[] { ',' });

                COMPANION_ATKMIN = new string[SECOND_SET_OF_DATA[4].Split(new char[] { ',' }).Length];
                COMPANION_ATKMIN = SECOND_SET_OF_DATA[4].Split(new char[] { ',' });

                COMPANION_ATKMAX = new string[SECOND_SET_OF_DATA[5].Split(new char[] { ',' }).Length];
                COMPANION_ATKMAX = SECOND_SET_OF_DATA[5].Split(new char[] { ',' });

                COMPANION_HP = new string[SECOND_SET_OF_DATA[6].Split(new char[] { ',' }).Length];
                COMPANION_HP = SECOND_SET_OF_DATA[6].Split(new char[] { ',' });

                COMPANION_DEF = new string[SECOND_SET_OF_DATA[7].Split(new char[] { ',' }).Length];
                COMPANION_DEF = SECOND_SET_OF_DATA[7].Split(new char[] { ',' });

                COMPANION_CRITRATE = new string[SECOND_SET_OF_DATA[8].Split(new char[] { ',' }).Length];
                COMPANION_CRITRATE = SECOND_SET_OF_DATA[8].Split(new char[] { ',' });

                COMPANION_LEVEL = new string[SECOND_SET_OF_DATA[9].Split(new char[] { ',' }).Length];
                COMPANION_LEVEL = SECOND_SET_OF_DATA[9].Split(new char[] { ',' });

                COMPANION_TYPE = new string[SECOND_SET_OF_DATA[10].Split(new char[] { ',' }).Length];
                COMPANION_TYPE = SECOND_SET_OF_DATA[10].Split(new char[] { ',' });

                COMPANION_SKILL_COOLDOWN = new string[SECOND_SET_OF_DATA[13].Split(new char[] { ',' }).Length];
                COMPANION_SKILL_COOLDOWN = SECOND_SET_OF_DATA[13].Split(new char[] { ',' });

                COMPANION_SKILL_DAMAGEMULTIPLIER = new string[SECOND_SET_OF_DATA[14].Split(new char[] { ',' }).Length];
                COMPANION_SKILL_DAMAGEMULTIPLIER = SECOND_SET_OF_DATA[14].Split(new char[] { ',' });

                // Splitting an empty names column yields one empty string, so an empty first name
                // means no opponents came back. The message is shown and the cards are left as
                // they were.
                if (string.IsNullOrEmpty(OPPONENT_NAME[0]))
                {
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    dynamicErrorScreen.InitializeMessage("No Available PvP Battle. Player with companion equipped in pvp is 3 only or less.");
                    yield break;
                }

                // Stars are cleared first because the loops below only ever turn icons on.
                this.ResetAllGradeIcons();

                // Opponent one uses index 0 of the opponent columns and companion rows 0 to 3. The
                // reply must hold four opponents and sixteen companion rows, otherwise an index
                // error reaches the catch.
                enemyOneNameLabel.text = OPPONENT_NAME[0];
                enemyOneRankLabel.text = OPPONENT_REPOINTS[0];
                enemyOneLevelLabel.text = OPPONENT_LEVEL[0];
                // Gender must parse as an int. It is stored for the challenge handler rather than
                // displayed.
                enemyOneGender = int.Parse(OPPONENT_GENDER[0]);

                // Each icon is looked up by companion name in the pet icon bundle, at the version
                // held in GameInformation.petIconBundleVersion.
                enemyOnePetOneIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                    ("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, COMPANION_NAME[0]);
                enemyOnePetTwoIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                    ("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, COMPANION_NAME[1]);
                enemyOnePetThreeIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                    ("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, COMPANION_NAME[2]);
                enemyOnePetFourIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                    ("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, COMPANION_NAME[3]);

                // A grade of N activates stars 0 to N-1, so grade "3" turns on the first three
                // icons. A grade larger than the star list throws ArgumentOutOfRangeException into
                // the catch; zero or a negative grade activates none.
                for (int i = 0; i < int.Parse(COMPANION_GRADE[0]); i++)
                {
                    enemyOnePetOneGradeList[i].gameObject.SetActive(true);
                }
                for (int i = 0; i < int.Parse(COMPANION_GRADE[1]); i++)
                {
                    enemyOnePetTwoGradeList[i].gameObject.SetActive(true);
                }
                for (int i = 0; i < int.Parse(COMPANION_GRADE[2]); i++)
                {
                    enemyOnePetThreeGradeList[i].gameObject.SetActive(true);
                }
                for (int i = 0; i < int.Parse(COMPANION_GRADE[3]); i++)
                {
                    enemyOnePetFourGradeList[i].gameObject.SetActive(true);
                }

                // Levels are shown as text without parsing, so any value passes through unchanged.
                enemyOnePetOneLevel.text = "Lvl. " + COMPANION_LEVEL[0];
                enemyOnePetTwoLevel.text = "Lvl. " + COMPANION_LEVEL[1];
                enemyOnePetThreeLevel.text = "Lvl. " + COMPANION_LEVEL[2];
                enemyOnePetFourLevel.text = "Lvl. " + COMPANION_LEVEL[3];

                // Opponent two uses index 1 and companion rows 4 to 7.
                enemyTwoNameLabel.text = OPPONENT_NAME[1];
                enemyTwoRankLabel.text = OPPONENT_REPOINTS[1];
                enemyTwoLevelLabel.text = OPPONENT_LEVEL[1];
                enemyTwoGender = int.Parse(OPPONENT_GENDER[1]);

                enemyTwoPetOneIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                    ("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, COMPANION_NAME[4]);
                enemyTwoPetTwoIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                    ("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, COMPANION_NAME[5]);
                enemyTwoPetThreeIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                    ("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, COMPANION_NAME[6]);
                enemyTwoPetFourIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                    ("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, COMPANION_NAME[7]);

                for (int i = 0; i < int.Parse(COMPANION_GRADE[4]); i++)
                {
                    enemyTwoPetOneGradeList[i].gameObject.SetActive(true);
                }
                for (int i = 0; i < int.Parse(COMPANION_GRADE[5]); i++)
                {
                    enemyTwoPetTwoGradeList[i].gameObject.SetActive(true);
                }
                for (int i = 0; i < int.Parse(COMPANION_GRADE[6]); i++)
                {
                    enemyTwoPetThreeGradeList[i].gameObject.SetActive(true);
                }
                for (int i = 0; i < int.Parse(COMPANION_GRADE[7]); i++)
                {
                    enemyTwoPetFourGradeList[i].gameObject.SetActive(true);
                }

                enemyTwoPetOneLevel.text = "Lvl. " + COMPANION_LEVEL[4];
                enemyTwoPetTwoLevel.text = "Lvl. " + COMPANION_LEVEL[5];
                enemyTwoPetThreeLevel.text = "Lvl. " + COMPANION_LEVEL[6];
                enemyTwoPetFourLevel.text = "Lvl. " + COMPANION_LEVEL[7];

                // Opponent three uses index 2 and companion rows 8 to 11.
                enemyThreeNameLabel.text = OPPONENT_NAME[2];
                enemyThreeRankLabel.text = OPPONENT_REPOINTS[2];
                enemyThreeLevelLabel.text = OPPONENT_LEVEL[2];
                enemyThreeGender = int.Parse(OPPONENT_GENDER[2]);

                enemyThreePetOneIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                    ("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, COMPANION_NAME[8]);
                enemyThreePetTwoIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                    ("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, COMPANION_NAME[9]);
                enemyThreePetThreeIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                    ("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, COMPANION_NAME[10]);
                enemyThreePetFourIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                    ("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, COMPANION_NAME[11]);

                for (int i = 0; i < int.Parse(COMPANION_GRADE[8]); i++)
                {
                    enemyThreePetOneGradeList[i].gameObject.SetActive(true);
                }
                for (int i = 0; i < int.Parse(COMPANION_GRADE[9]); i++)
                {
                    enemyThreePetTwoGradeList[i].gameObject.SetActive(true);
                }
                for (int i = 0; i < int.Parse(COMPANION_GRADE[10]); i++)
                {
                    enemyThreePetThreeGradeList[i].gameObject.SetActive(true);
                }
                for (int i = 0; i < int.Parse(COMPANION_GRADE[11]); i++)
                {
                    enemyThreePetFourGradeList[i].gameObject.SetActive(true);
                }

                enemyThreePetOneLevel.text = "Lvl. " + COMPANION_LEVEL[8];
                enemyThreePetTwoLevel.text = "Lvl. " + COMPANION_LEVEL[9];
                enemyThreePetThreeLevel.text = "Lvl. " + COMPANION_LEVEL[10];
                enemyThreePetFourLevel.text = "Lvl. " + COMPANION_LEVEL[11];

                // Opponent four uses index 3 and companion rows 12 to 15.
                enemyFourNameLabel.text = OPPONENT_NAME[3];
                enemyFourRankLabel.text = OPPONENT_REPOINTS[3];
                enemyFourLevelLabel.text = OPPONENT_LEVEL[3];
                enemyFourGender = int.Parse(OPPONENT_GENDER[3]);

                enemyFourPetOneIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                    ("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, COMPANION_NAME[12]);
                enemyFourPetTwoIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                    ("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, COMPANION_NAME[13]);
                enemyFourPetThreeIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                    ("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, COMPANION_NAME[14]);
                enemyFourPetFourIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite
                    ("https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, COMPANION_NAME[15]);

                for (int i = 0; i < int.Parse(COMPANION_GRADE[12]); i++)
                {
                    enemyFourPetOneGradeList[i].gameObject.SetActive(true);
                }
                for (int i = 0; i < int.Parse(COMPANION_GRADE[13]); i++)
                {
                    enemyFourPetTwoGradeList[i].gameObject.SetActive(true);
                }
                for (int i = 0; i < int.Parse(COMPANION_GRADE[14]); i++)
                {
                    enemyFourPetThreeGradeList[i].gameObject.SetActive(true);
                }
                for (int i = 0; i < int.Parse(COMPANION_GRADE[15]); i++)
                {
                    enemyFourPetFourGradeList[i].gameObject.SetActive(true);
                }

                enemyFourPetOneLevel.text = "Lvl. " + COMPANION_LEVEL[12];
                enemyFourPetTwoLevel.text = "Lvl. " + COMPANION_LEVEL[13];
                enemyFourPetThreeLevel.text = "Lvl. " + COMPANION_LEVEL[14];
                enemyFourPetFourLevel.text = "Lvl. " + COMPANION_LEVEL[15];
            }
            catch (Exception e)
            {
                // Any parse or index failure above lands here and shows the exception message.
                // Labels, stars and arrays already written before the failure keep their new
                // values.
                UIScreenManager.Instance.Show("DynamicErrorPanel");
                DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                dynamicErrorScreen.InitializeMessage(e.Message);

            }
        }
    }
}
