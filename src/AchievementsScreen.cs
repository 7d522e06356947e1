/*
 * Shows the player's achievements in pages of ten, fills pooled row objects with text, up to three
 * reward slots, a progress bar and a claim state, and routes claim and Go taps to the server or to
 * other screens. Two loaders feed it: one parses a JSON reply and the other a '|' and ','
 * delimited text reply. Both rebuild the flat achievements list, split it into
 * achievementMasterList, set maxChunk and render the page at currentChunk through
 * SetAchievementInfo. The prev and next buttons move currentChunk inside the page range, and tab
 * and filter buttons reset it before asking for a new list. Claims replace the cached gold, gem,
 * experience or stamina in GameInformation, refresh the labels, open the obtain panel from data
 * stored on the tapped row, and clear inventory first-load flags. Each server call has a JSON
 * version and a text version, picked by ReadOnlyValue.LocalServer in small dispatcher coroutines.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Linq;
using System.Collections.Generic;
using Spine.Unity;
using SimpleJSON;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public class AchievementsScreen : ActiveScreen {

    /// <summary>
    /// Sprite names passed to the asset bundle lookups. GOLD_ICON_STRING and GEM_ICON_STRING also
    /// serve as the JSON keys read from claim replies, so renaming either one changes both the icon
    /// lookup and the parsed balance fields.
    /// </summary>
    public const string GOLD_ICON_STRING = "Gold";
    public const string GEM_ICON_STRING = "Gem";
    public const string STAMINA_ICON_STRING = "StaminaIcon";
    public const string COMPANION_ICON_STRING = "CompanionIcon";
    public const string EXP_ICON_STRING = "EXP Icon";
    public const string BASIC_HP_POTION_ICON_STRING = "BasicHPPotion";
    public const string BASIC_MP_POTION_ICON_STRING = "BasicMPPotion";
    public const string ACHIEVEMENT_ICON_PATH_STRING = "NewUI/AchievementIcons/";
    public const string RANDOM_FRAGMENT_ICON_STRING = "Random Fragment Box";

    /// <summary>
    /// Header labels written by initializeCurrencies from the cached GameInformation values. The
    /// claim handlers call it after they overwrite those values.
    /// </summary>
    [SerializeField]
    private Text goldValueLabel;

    [SerializeField]
    private Text gemValueLabel;

    [SerializeField]
    private Text staminaValueLabel;

    [SerializeField]
    private Image adventureWindow;

    [SerializeField]
    private Image achievementWindow;

    /// <summary>
    /// Scroll view that RefreshWindow snaps back to the top after every page change or tab switch.
    /// </summary>
    [SerializeField]
    private ScrollRect adventureScrollView;

    /// <summary>
    /// Moved sideways once in Start and stored in ButtonImageHolder on each Show.
    /// </summary>
    [SerializeField]
    private Image adventureButton;

    /// <summary>
    /// The All and Unachieved filter buttons. Their sprites swap between the blue and grey button
    /// images to show which filter is active.
    /// </summary>
    [SerializeField]
    private Image allButton;

    [SerializeField]
    private Image unachievedButton;

    [SerializeField]
    private GameObject achievementInfoContainer;

    /// <summary>
    /// Parent of the pooled row objects. Each child carries an AchievementReward, and
    /// SetAchievementInfo binds children to achievements by index, so the number of children caps
    /// how many rows a page can show. With pages of ten, fewer than ten children leave the end of a
    /// full page undrawn.
    /// </summary>
    [SerializeField]
    private GameObject achievementTab;

    [SerializeField]
    private GameObject companionAchievementSelectionPanel;

    /// <summary>
    /// Its Text shows the page number counted from one, so currentChunk 0 reads as "1".
    /// </summary>
    [SerializeField]
    private GameObject navigationLabel;

    [SerializeField]
    private LobbyHUDScreen lobbyHudScreen;

    [SerializeField]
    private BlacksmithClickNPC blacksmithClickNPC;

    [SerializeField]
    private Merchant_Talk merchant_Talk;

    [SerializeField]
    private GameObject[] achievementTitleLabel;

    [SerializeField]
    private GameObject[] achievementDescriptionLabel;

    [SerializeField]
    private GameObject[] claimBackground;

    [SerializeField]
    private GameObject[] achievmentStar;

    [SerializeField]
    private GameObject[] progressSlider;

    [SerializeField]
    private GameObject[] panel;

    /// <summary>
    /// Its content is pointed at achievementTab in Start and in the tab handlers, so scrolling
    /// moves the row container.
    /// </summary>
    [SerializeField]
    private ScrollRect scrollViewPanel;

    /// <summary>
    /// Set in Show to the adventure and All buttons.
    /// </summary>
    private Image ButtonImageHolder;
    private Image ButtonImageHolderV2;

    /// <summary>
    /// Zero-based index of the page taken from achievementMasterList. The prev and next handlers
    /// keep it within 0 to maxChunk - 1 by putting back the old value when a step would leave that
    /// range.
    /// </summary>
    [SerializeField]
    private int currentChunk;

    /// <summary>
    /// Page count, recomputed as achievementMasterList.Count on every reload. For example, 23
    /// achievements give 3 pages.
    /// </summary>
    [SerializeField]
    private int maxChunk;

    /// <summary>
    /// Page index before the last prev or next step, used to undo a step past either end.
    /// </summary>
    [SerializeField]
    private int prevChunk;

    /// <summary>
    /// Lets OnDungeonTabButtonClick skip its reload when the dungeon tab is already showing. Start
    /// sets it to true.
    /// </summary>
    private bool isDungeonTabOpen;

    /// <summary>
    /// Flags for the All and Unachieved filters. Start and both filter handlers leave exactly one
    /// of them true, and each handler returns early when its own flag is set, so repeated taps do
    /// not reload.
    /// </summary>
    private bool isAllButtonTabActive;

    private bool isUnachievedTabActive;

    /// <summary>
    /// Built in Show from the random user id, the character index and the loading-screen key. The
    /// text claim requests send code as the "codec" form field.
    /// </summary>
    private string passcode;

    private string code;

    /// <summary>
    /// Flat list for the current category and filter. Each loader and the Achievements setter
    /// replace or refill it.
    /// </summary>
    private List<Achievement> achievements = new List<Achievement>();

    /// <summary>
    /// Pages of achievements made by splitList. GetRange makes a shallow copy for each page, so the
    /// pages share the Achievement objects, but items added to achievements do not appear in the
    /// pages until the list is split again.
    /// </summary>
    private List<List<Achievement>> achievementMasterList = new List<List<Achievement>>();

    public bool toLoadCompanion = true;

    /// <summary>
    /// Category last requested by OLD_GetAchievementsV2. The All and Unachieved filter handlers
    /// reload this category. It starts at 1.
    /// </summary>
    public int previousCategorySet = 1;

    /// <summary>
    /// Copies gold, gem and stamina from GameInformation into the header labels. Stamina shows as
    /// current/max, for example 35/60.
    /// </summary>
    public void initializeCurrencies()
    {
        goldValueLabel.text = GameInformation.PlayerGold.ToString();
        gemValueLabel.text = GameInformation.PlayerGem.ToString();
        staminaValueLabel.text = GameInformation.PlayerStamina.ToString() + "/" + GameInformation.PlayerMaxStamina.ToString();
    }

    /// <summary>
    /// Opens on the dungeon tab with the All filter, shows the row container and makes it the
    /// scroll content, then stops any NPC sound before playing the captain's clip once.
    /// </summary>
    void Start()
    {
        isDungeonTabOpen = true;
        isAllButtonTabActive = true;
        isUnachievedTabActive = false;
        achievementTab.gameObject.SetActive(true);

        scrollViewPanel.content = achievementTab.GetComponent<RectTransform>();
        SoundManager.Instance.StopNPCSFX();
        SoundManager.Instance.PlaySFX("Captain", loop: false);

        // Translate uses the button's own axes by default, and this runs once per Start, so the
        // button layout carries this fixed offset.
        adventureButton.transform.Translate(0.5333f, 0f, 0f);
    }

    /// <summary>
    /// Waits for ServerFunction.Achievement.GetAchievements. OLD_GetAchievementsV2 restarts through
    /// this wrapper when its request fails.
    /// </summary>
    public IEnumerator GetAchievementsV2(int category, bool isUnachievedTab = false)
    {
        yield return (StartCoroutine(ServerFunction.Achievement.GetAchievements(category, isUnachievedTab)));
    }

    /// <summary>
    /// JSON loader. It posts the unique id and category, then parses CharacterAchievementList in
    /// the callback given to WWWUtility.CreateWWW. On success it rebuilds achievements, pages them,
    /// renders the current page and closes the loading and obtain panels.
    /// </summary>
    public IEnumerator renew_GetAchievementsV2(int category, bool isUnachievedTab = false)
    {
        string url = "https://www.gamestudio.example/DatabasePhp/Achievement/Version3/renew_Character_AchievementList.php";

        WWWForm form = new WWWForm();
        // The JSON requests identify the player by UserUniqueID alone. The text requests send the
        // id number, the character index and the session hash instead.
        form.AddField("uuid", GameInformation.UserUniqueID);
        form.AddField("cat", category);

        WWWUtility wwwUtility = new WWWUtility();
        // The callback's return value tells CreateWWW the outcome: null means success, and an
        // Exception, either built from the retCode or caught while parsing, means failure. This
        // coroutine waits until CreateWWW finishes.
        yield return (StartCoroutine(wwwUtility.CreateWWW(url, form, (string EchoData) =>
        {
            try
            {
                JSONNode json = JSON.Parse(EchoData);

                // A retCode below 1 is a server failure. Returning before achievements.Clear
                // leaves the previous list and rows on screen.
                if (json["CharacterAchievementList"]["retCode"].AsInt < 1)
                {
                    return new Exception(wwwUtility.ErrorString(json["CharacterAchievementList"]["retCode"].AsInt));
                }

                // Cleared first so a reload replaces the list instead of appending to it.
                achievements.Clear();
                for (int i = 0; i < json["CharacterAchievementList"]["AchievementList"].Count; i++)
                {
                    // Starts from a blank Achievement and fills it from the JSON node. Any field
                    // not assigned below keeps the value the constructor gave it.
                    Achievement achievement = new Achievement(0, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                        string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                        string.Empty, string.Empty, 0, 0, 0, 0, 0, 0, 0, 0);

                    JSONNode achievementJN = json["CharacterAchievementList"]["AchievementList"][i];

                    achievement.achievementID = achievementJN["AchievementID"].AsInt;
                    achievement.achievementName = Localization.Localize(achievementJN["AchievementName"].ToString());
                    achievement.achievementDescription = Localization.Localize(achievementJN["AchievementDescription"].ToString());
                    // The JSON keys do not line up with the field names: achievementType comes
                    // from Progress_Count and achievementState from AchievementType.
                    // OnGoButtonClick routes on achievementType, so keep this mapping as it is if
                    // the server keys change.
                    achievement.achievementType = achievementJN["Progress_Count"].AsInt;
                    // Current and total progress start from the same count. Only
                    // achievementCurProgress is clamped below, so achievementTotalProgress keeps
                    // the raw count, which the row later passes to claim requests. For example, a
                    // count of 12 against a requirement of 10 gives current 10 and total 12.
                    achievement.achievementCurProgress = achievementJN["Achievement_COUNTING_CURRENT"].AsInt;
                    achievement.achievementTotalProgress = achievementJN["Achievement_COUNTING_CURRENT"].AsInt;
                    achievement.achievementMaxProgress = achievementJN["AchievementRequiredCount"].AsInt;
                    achievement.achievementState = achievementJN["AchievementType"].AsInt;

                    // Each reward field falls back to an empty string when its lookup compares
                    // equal to null. SetAchievementInfo skips a reward slot whose type is empty or
                    // "0".
                    achievement.achievementRewardType = achievementJN["AchievementRewardType"] != null ? achievementJN["AchievementRewardType"].ToString() : string.Empty;
                    achievement.achievementRewardName = achievementJN["AchievementEquipmentReward"] != null ? achievementJN["AchievementEquipmentReward"].ToString() : string.Empty;
                    achievement.achievementRewardValue = achievementJN["AchievementRewardValue"] != null ? achievementJN["AchievementRewardValue"].ToString() : string.Empty;
                    achievement.achievementRewardStar = achievementJN["AchievementEquipmentStar"] != null ? achievementJN["AchievementEquipmentStar"].ToString() : string.Empty;
                    achievement.achievementRewardReqLevel = achievementJN["AchievementEquipmentReqLevel"] != null ? achievementJN["AchievementEquipmentReqLevel"].ToString() : string.Empty;
                    achievement.achievementRewardType2 = achievementJN["AchievementRewardType2"] != null ? achievementJN["AchievementRewardType2"].ToString() : string.Empty;
                    achievement.achievementRewardName2 = achievementJN["AchievementEquipmentReward2"] != null ? achievementJN["AchievementEquipmentReward2"].ToString() : string.Empty;
                    achievement.achievementRewardValue2 = achievementJN["AchievementRewardValue2"] != null ? achievementJN["AchievementRewardValue2"].ToString() : string.Empty;
                    achievement.achievementRewardStar2 = achievementJN["AchievementEquipmentStar2"] != null ? achievementJN["AchievementEquipmentStar2"].ToString() : string.Empty;
                    achievement.achievementRewardReqLevel2 = achievementJN["AchievementEquipmentReqLevel2"] != null ? achievementJN["AchievementEquipmentReqLevel2"].ToString() : string.Empty;
                    achievement.achievementRewardType3 = achievementJN["AchievementRewardType3"] != null ? achievementJN["AchievementRewardType3"].ToString() : string.Empty;
                    achievement.achievementRewardName3 = achievementJN["AchievementEquipmentReward3"] != null ? achievementJN["AchievementEquipmentReward3"].ToString() : string.Empty;
                    achievement.achievementRewardValue3 = achievementJN["AchievementRewardValue3"] != null ? achievementJN["AchievementRewardValue3"].ToString() : string.Empty;
                    achievement.achievementRewardStar3 = achievementJN["AchievementEquipmentStar3"] != null ? achievementJN["AchievementEquipmentStar3"].ToString() : string.Empty;
                    achievement.achievementRewardReqLevel3 = achievementJN["AchievementEquipmentReqLevel3"] != null ? achievementJN["AchievementEquipmentReqLevel3"].ToString() : string.Empty;

                    // In the All view, progress is clamped and state 0 becomes 1 once the count
                    // reaches the requirement, so the row shows as claimable. For example, 12 of
                    // 10 with state 0 becomes 10 / 10 with state 1. The Unachieved view keeps the
                    // server values unchanged.
                    if (!isUnachievedTab)
                    {
                        if (achievement.achievementCurProgress > achievement.achievementMaxProgress)
                        {
                            achievement.achievementCurProgress = achievement.achievementMaxProgress;
                        }
                        if (achievement.achievementState == 0 && achievement.achievementCurProgress >= achievement.achievementMaxProgress)
                        {
                            achievement.achievementState = 1;
                        }
                    }

                    achievements.Add(achievement);
                }

                // Re-paged after every reload. For example, 25 achievements give pages of 10, 10
                // and 5 and set maxChunk to 3.
                achievementMasterList = splitList(achievements);
                maxChunk = achievementMasterList.Count;

                // currentChunk is not reset here, so the page index from before the reload is
                // reused. Callers reset it first through resetAchievementNavigation. ElementAt
                // throws when the index is past the new page count. An empty list renders no rows.
                if (achievements.Count != 0)
                {
                    SetAchievementInfo(achievementTab, achievementMasterList.ElementAt(currentChunk));
                }
                else
                {
                    SetAchievementInfo(achievementTab, achievements);
                }

                // Closes the loading panel and the obtain panel if either is the active screen,
                // once the new rows are drawn.
                LoadingWindowScreen windowLoader = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                if (windowLoader != null)
                {
                    windowLoader.OnBack();
                }
                ObtainScreen screenO = UIScreenManager.Instance.GetActiveScreen("ObtainPanel") as ObtainScreen;
                if (screenO != null)
                {
                    screenO.OnBack();
                }

                // Records in shared GameInformation that the achievement list has been loaded.
                GameInformation.isAlreadyAchievement = true;
                return null;
            }
            catch (Exception ex)
            {
                return ex;
            }
        })));
    }

    /// <summary>
    /// Text loader. It sends the id number, character, session hash and category, then polls the
    /// request each frame. A reply of exactly "0" means no achievements. Any other reply is read as
    /// 22 '|'-separated columns, each a ','-separated list with one entry per achievement in the
    /// same order. Rows are built with int.Parse, then paged and rendered the same way as in the
    /// JSON loader.
    /// </summary>
    public IEnumerator OLD_GetAchievementsV2(int category, bool isUnachievedTab = false)
    {
        // Remembered so that the All and Unachieved filter buttons reload this same category.
        previousCategorySet = category;

        string passcode = timerLoadingScreen.key_val;
        // The hash input is the plain concatenation of id, character and key. For example, id
        // 1234, character 0 and key k give "12340k" before Md5Sum.
        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

        string Load_Achievements_URL = "https://www.gamestudio.example/DatabasePhp/Achievement/Version3/Character_AchievementList.php";

        WWWForm Load_Achievements_URL_Form = new WWWForm();

        Load_Achievements_URL_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        Load_Achievements_URL_Form.AddField("chargen", GameInformation.CharacterPlayer);
        Load_Achievements_URL_Form.AddField("codec", code);
        Load_Achievements_URL_Form.AddField("cat", category);

        // The success branches below close this loading panel once the reply is handled.
        UIScreenManager.Instance.Show("LoadingWindowPanel2");
        WWW Load_Achievements_post = new WWW(Load_Achievements_URL, Load_Achievements_URL_Form);
        // Waits one frame, then polls isDone every frame instead of yielding the request itself.
        yield return null;

        while (!Load_Achievements_post.isDone)
        {

            yield return null;
        }
        // On a transport error it starts the request again through GetAchievementsV2 with the same
        // category and waits for that call to finish.
        if (Load_Achievements_post.error != null)
        {
            yield return (StartCoroutine(GetAchievementsV2(category)));
        }
        else
        {

            // An empty result hides every pooled row, renders the empty list and closes the
            // loading panel, without re-paging.
            if (Load_Achievements_post.text == "0")
            {
                ClearAchievements();

                SetAchievementInfo(achievementTab, achievements);
                LoadingWindowScreen windowLoader = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                if (windowLoader != null)
                {
                    windowLoader.OnBack();
                }
            }
            else
            {
                ClearAchievements();
                // Column layout by index: 0 id, 1 name, 2 description, 3 current count, 4 required
                // count, 5 state, 6 type. Three reward groups follow at 7-11, 12-16 and 17-21,
                // each laid out as type, equipment name, value, star, required level. A reply with
                // fewer than 22 columns throws on the first missing index.
                string[] RawData = Load_Achievements_post.text.Split('|');
                List<string> achievementID = new List<string>();
                List<string> achievementName = new List<string>();
                List<string> achievementDesc = new List<string>();
                List<string> achievementRequiredCount = new List<string>();
                List<string> achievementRewardType = new List<string>();
                List<string> achievementRewardValue = new List<string>();
                List<string> achievementEquipmentReward = new List<string>();
                List<string> achievementRewardType_2 = new List<string>();
                List<string> achievementRewardValue_2 = new List<string>();
                List<string> achievementEquipmentReward2 = new List<string>();
                List<string> achievementRewardType3 = new List<string>();
                List<string> achievementRewardValue3 = new List<string>();
                List<string> achievementEquipmentReward3 = new List<string>();
                List<string> achievementCount = new List<string>();
                List<string> achievementState = new List<string>();
                List<string> achievementType = new List<string>();
                List<string> achievementEquipmentStar = new List<string>();
                List<string> achievementEquipmentStar2 = new List<string>();
                List<string> achievementEquipmentStar3 = new List<string>();
                List<string> achievementEquipmentReqLevel = new List<string>();
                List<string> achievementEquipmentReqLevel2 = new List<string>();
                List<string> achievementEquipmentReqLevel3 = new List<string>();


                // Entry i of every column belongs to achievement i. For example, a reply starting
                // "5,6|A,B|..." describes two achievements, with ids 5 and 6 and names A and B.
                string[] AchievementID = RawData[0].Split(new char[] { ',' });
                string[] AchievementName = RawData[1].Split(new char[] { ',' });
                string[] AchievementDescription = RawData[2].Split(new char[] { ',' });
                string[] AchievementRequiredCount = RawData[4].Split(new char[] { ',' });
                string[] AchievementRewardType = RawData[7].Split(new char[] { ',' });
                string[] AchievementRewardValue = RawData[9].Split(new char[] { ',' });
                string[] AchievementEquipmentReward = RawData[8].Split(new char[] { ',' });
                string[] AchievementRewardType2 = RawData[12].Split(new char[] { ',' });
                string[] AchievementRewardValue2 = RawData[14].Split(new char[] { ',' });
                string[] AchievementEquipmentReward2 = RawData[13].Split(new char[] { ',' });
                string[] AchievementRewardType3 = RawData[17].Split(new char[] { ',' });
                string[] AchievementRewardValue3 = RawData[19].Split(new char[] { ',' });
                string[] AchievementEquipmentReward3 = RawData[18].Split(new char[] { ',' });
                string[] AchievementCount = RawData[3].Split(new char[] { ',' });
                string[] AchievementState = RawData[5].Split(new char[] { ',' });
                string[] AchievementType = RawData[6].Split(new char[] { ',' });
                string[] AchievementEquipmentStar = RawData[10].Split(new char[] { ',' });
                string[] AchievementEquipmentStar2 = RawData[15].Split(new char[] { ',' });
                string[] AchievementEquipmentStar3 = RawData[20].Split(new char[] { ',' });
                string[] AchievementEquipmentReqLevel = RawData[11].Split(new char[] { ',' });
                string[] AchievementEquipmentReqLevel2 = RawData[16].Split(new char[] { ',' });
                string[] AchievementEquipmentReqLevel3 = RawData[21].Split(new char[] { ',' });


                // The loops below read every column at the position taken from the id column, so
                // each column needs at least as many entries as there are ids.
                achievementID.AddRange(AchievementID);
                achievementName.AddRange(AchievementName);
                achievementDesc.AddRange(AchievementDescription);
                achievementRequiredCount.AddRange(AchievementRequiredCount);
                achievementEquipmentStar.AddRange(AchievementEquipmentStar);
                achievementRewardType.AddRange(AchievementRewardType);
                achievementCount.AddRange(AchievementCount);
                achievementState.AddRange(AchievementState);
                achievementRewardValue.AddRange(AchievementRewardValue);
                achievementEquipmentReward.AddRange(AchievementEquipmentReward);
                achievementRewardType3.AddRange(AchievementRewardType3);
                achievementRewardValue3.AddRange(AchievementRewardValue3);
                achievementEquipmentReward3.AddRange(AchievementEquipmentReward3);
                achievementRewardType_2.AddRange(AchievementRewardType2);
                achievementRewardValue_2.AddRange(AchievementRewardValue2);
                achievementEquipmentReward2.AddRange(AchievementEquipmentReward2);
                achievementType.AddRange(AchievementType);
                achievementEquipmentStar2.AddRange(AchievementEquipmentStar2);
                achievementEquipmentStar3.AddRange(AchievementEquipmentStar3);
                achievementEquipmentReqLevel.AddRange(AchievementEquipmentReqLevel);
                achievementEquipmentReqLevel2.AddRange(AchievementEquipmentReqLevel2);
                achievementEquipmentReqLevel3.AddRange(AchievementEquipmentReqLevel3);

                // The Unachieved view keeps only rows whose count is below the requirement. It
                // appends at count so the kept rows stay contiguous. For example, counts 3/5, 5/5
                // and 1/2 keep the first and third rows as entries 0 and 1. Progress is not
                // clamped and state is not promoted here.
                if (isUnachievedTab)
                {
                    int count = 0;
                    achievements.Clear();
                    for (int sourceIndex = 0; sourceIndex < achievementID.Count; sourceIndex++)
                    {
                        // Both columns go through int.Parse. A count of 4 against 10 keeps the
                        // row, and 10 against 10 drops it.
                        if (int.Parse(achievementCount[sourceIndex]) < int.Parse(achievementRequiredCount[sourceIndex]))
                        {
                            achievements.Add(new Achievement(0, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                        string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                        string.Empty, string.Empty, 0, 0, 0, 0, 0, 0, 0, 0));
                            achievements[count].achievementID = int.Parse(achievementID[sourceIndex]);
                            achievements[count].achievementName = Localization.Localize(achievementName[sourceIndex]);
                            achievements[count].achievementDescription = Localization.Localize(achievementDesc[sourceIndex]);
                            achievements[count].achievementType = int.Parse(achievementType[sourceIndex]);
                            achievements[count].achievementRewardValue = achievementRewardValue[sourceIndex];
                            achievements[count].achievementRewardType = achievementRewardType[sourceIndex];
                            achievements[count].achievementRewardName = achievementEquipmentReward[sourceIndex];
                            // A star or required-level entry replaces the constructed value only
                            // when it is not empty.
                            if (!string.IsNullOrEmpty(achievementEquipmentStar[sourceIndex])
                                && achievementEquipmentStar[sourceIndex] != string.Empty)
                            {
                                achievements[count].achievementRewardStar =
                                    achievementEquipmentStar[sourceIndex];
                            }
                            if (!string.IsNullOrEmpty(achievementEquipmentReqLevel[sourceIndex])
                                && achievementEquipmentReqLevel[sourceIndex] != string.Empty)
                            {
                                achievements[count].achievementRewardReqLevel =
                                    achievementEquipmentReqLevel[sourceIndex];
                            }

                            // The second reward group is copied only when its name column differs
                            // from this fixed marker. Otherwise slot two keeps the values the
                            // constructor gave it.
                            if (achievementEquipmentReward2[sourceIndex] != "Varmint")
                            {
                                achievements[count].achievementRewardValue2 = achievementRewardValue_2[sourceIndex];
                                achievements[count].achievementRewardType2 = achievementRewardType_2[sourceIndex];
                                achievements[count].achievementRewardName2 = achievementEquipmentReward2[sourceIndex];
                                if (!string.IsNullOrEmpty(achievementEquipmentStar2[sourceIndex])
                                    && achievementEquipmentStar2[sourceIndex] != string.Empty)
                                {
                                    achievements[count].achievementRewardStar2 =
                                        achievementEquipmentStar2[sourceIndex];
                                }
                                if (!string.IsNullOrEmpty(achievementEquipmentReqLevel2[sourceIndex])
                                    && achievementEquipmentReqLevel2[sourceIndex] != string.Empty)
                                {
                                    achievements[count].achievementRewardReqLevel2 =
                                        achievementEquipmentReqLevel2[sourceIndex];
                                }
                            }
                            achievements[count].achievementRewardValue3 = achievementRewardValue3[sourceIndex];
                            achievements[count].achievementRewardType3 = achievementRewardType3[sourceIndex];
                            achievements[count].achievementRewardName3 = achievementEquipmentReward3[sourceIndex];
                            if (!string.IsNullOrEmpty(achievementEquipmentStar3[sourceIndex])
                                && achievementEquipmentStar3[sourceIndex] != string.Empty)
                            {
                                achievements[count].achievementRewardStar3 =
                                    achievementEquipmentStar3[sourceIndex];
                            }
                            if (!string.IsNullOrEmpty(achievementEquipmentReqLevel3[sourceIndex])
                                && achievementEquipmentReqLevel3[sourceIndex] != string.Empty)
                            {
                                achievements[count].achievementRewardReqLevel3 =
                                    achievementEquipmentReqLevel3[sourceIndex];
                            }
                            // Counts are parsed last and kept unclamped in this view, so a row
                            // here can never show more than max, since only rows below the
                            // requirement are kept.
                            achievements[count].achievementCurProgress = int.Parse(achievementCount[sourceIndex]);
                            achievements[count].achievementTotalProgress = int.Parse(achievementCount[sourceIndex]);
                            achievements[count].achievementMaxProgress = int.Parse(achievementRequiredCount[sourceIndex]);
                            achievements[count].achievementState = int.Parse(achievementState[sourceIndex]);
                            count++;
                        }
                    }
                }
                else
                {
                    // All view: one Achievement per id, indexed in step with the columns.
                    achievements.Clear();
                    for (int sourceIndex = 0; sourceIndex < achievementID.Count; sourceIndex++)
                    {
                        achievements.Add(new Achievement(0, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                        string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                        string.Empty, string.Empty, 0, 0, 0, 0, 0, 0, 0, 0));
                        achievements[sourceIndex].achievementID = int.Parse(achievementID[sourceIndex]);
                        achievements[sourceIndex].achievementName = Localization.Localize(achievementName[sourceIndex]);
                        achievements[sourceIndex].achievementDescription = Localization.Localize(achievementDesc[sourceIndex]);
                        achievements[sourceIndex].achievementType = int.Parse(achievementType[sourceIndex]);
                        achievements[sourceIndex].achievementRewardValue = achievementRewardValue[sourceIndex];
                        achievements[sourceIndex].achievementRewardType = achievementRewardType[sourceIndex];
                        achievements[sourceIndex].achievementRewardName = achievementEquipmentReward[sourceIndex];
                        if (!string.IsNullOrEmpty(achievementEquipmentStar[sourceIndex])
                            && achievementEquipmentStar[sourceIndex] != string.Empty)
                        {
                            achievements[sourceIndex].achievementRewardStar =
                                achievementEquipmentStar[sourceIndex];
                        }
                        if (!string.IsNullOrEmpty(achievementEquipmentReqLevel[sourceIndex])
                            && achievementEquipmentReqLevel[sourceIndex] != string.Empty)
                        {
                            achievements[sourceIndex].achievementRewardReqLevel =
                                achievementEquipmentReqLevel[sourceIndex];
                        }
                        if (achievementEquipmentReward2[sourceIndex] != "Varmint")
                        {
                            achievements[sourceIndex].achievementRewardValue2 = achievementRewardValue_2[sourceIndex];
                            achievements[sourceIndex].achievementRewardType2 = achievementRewardType_2[sourceIndex];
                            achievements[sourceIndex].achievementRewardName2 = achievementEquipmentReward2[sourceIndex];
                            if (!string.IsNullOrEmpty(achievementEquipmentStar2[sourceIndex])
                                && achievementEquipmentStar2[sourceIndex] != string.Empty)
                            {
                                achievements[sourceIndex].achievementRewardStar2 =
                                    achievementEquipmentStar2[sourceIndex];
                            }
                            if (!string.IsNullOrEmpty(achievementEquipmentReqLevel2[sourceIndex])
                                && achievementEquipmentReqLevel2[sourceIndex] != string.Empty)
                            {
                                achievements[sourceIndex].achievementRewardReqLevel2 =
                                    achievementEquipmentReqLevel2[sourceIndex];
                            }
                        }

                        achievements[sourceIndex].achievementRewardValue3 = achievementRewardValue3[sourceIndex];
                        achievements[sourceIndex].achievementRewardType3 = achievementRewardType3[sourceIndex];
                        achievements[sourceIndex].achievementRewardName3 = achievementEquipmentReward3[sourceIndex];
                        if (!string.IsNullOrEmpty(achievementEquipmentStar3[sourceIndex])
                            && achievementEquipmentStar3[sourceIndex] != string.Empty)
                        {
                            achievements[sourceIndex].achievementRewardStar3 =
                                achievementEquipmentStar3[sourceIndex];
                        }
                        if (!string.IsNullOrEmpty(achievementEquipmentReqLevel3[sourceIndex])
                            && achievementEquipmentReqLevel3[sourceIndex] != string.Empty)
                        {
                            achievements[sourceIndex].achievementRewardReqLevel3 =
                                achievementEquipmentReqLevel3[sourceIndex];
                        }
                        achievements[sourceIndex].achievementCurProgress = int.Parse(achievementCount[sourceIndex]);
                        achievements[sourceIndex].achievementTotalProgress = int.Parse(achievementCount[sourceIndex]);
                        achievements[sourceIndex].achievementMaxProgress = int.Parse(achievementRequiredCount[sourceIndex]);
                        // Same clamp and promotion as in the JSON loader. For example, 7 of 5 with
                        // state 0 becomes 5 / 5 with state 1.
                        if (achievements[sourceIndex].achievementCurProgress > achievements[sourceIndex].achievementMaxProgress)
                        {
                            achievements[sourceIndex].achievementCurProgress = achievements[sourceIndex].achievementMaxProgress;
                        }
                        achievements[sourceIndex].achievementState = int.Parse(achievementState[sourceIndex]);
                        if (achievements[sourceIndex].achievementState == 0 && achievements[sourceIndex].achievementCurProgress >= achievements[sourceIndex].achievementMaxProgress)
                        {
                            achievements[sourceIndex].achievementState = 1;
                        }
                    }
                }

                // The text path ends with the same paging, rendering and panel closing as the JSON
                // loader.
                achievementMasterList = splitList(achievements);
                maxChunk = achievementMasterList.Count;

                if (achievements.Count != 0)
                {
                    SetAchievementInfo(achievementTab, achievementMasterList.ElementAt(currentChunk));
                }
                else
                {
                    SetAchievementInfo(achievementTab, achievements);
                }

                LoadingWindowScreen windowLoader = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                if (windowLoader != null)
                {
                    windowLoader.OnBack();
                }
                ObtainScreen screenO = UIScreenManager.Instance.GetActiveScreen("ObtainPanel") as ObtainScreen;
                if (screenO != null)
                {
                    screenO.OnBack();
                }

                GameInformation.isAlreadyAchievement = true;
            }
        }
    }

    /// <summary>
    /// Hides every pooled row and empties the flat list and the pages. maxChunk and currentChunk
    /// stay as they were.
    /// </summary>
    public void ClearAchievements()
    {
        for (int index = 0; index < achievementTab.transform.childCount; index++)
        {
            achievementTab.transform.GetChild(index).gameObject.SetActive(false);
        }
        achievements.Clear();
        achievementMasterList.Clear();
    }

    /// <summary>
    /// Public entry that renders a list supplied by the caller straight into the row container
    /// without paging it, so only as many entries as there are row children appear.
    /// </summary>
    public void OldSetAchievementInfo(List<Achievement> achievements)
    {
        SetAchievementInfo(achievementTab, achievements);
    }

    /// <summary>
    /// Binds child i of windowTab to achievement i and hides every child past the end of the list.
    /// For example, a page of 5 on a container of 10 children shows rows 0-4 and hides rows 5-9.
    /// For each shown row it resets the AchievementReward, fills the text, up to three reward
    /// slots, the progress slider and the claim-state children, then copies the values that the
    /// claim and Go handlers later read back from the row.
    /// </summary>
    private void SetAchievementInfo(GameObject windowTab, List<Achievement> achievements)
    {
        Transform windowTabTransform = windowTab.GetComponent<Transform>();

        for (int tabChildCounter = 0; tabChildCounter < windowTabTransform.childCount; tabChildCounter++)
        {
            // Count - 1 turns this into a less-than test. With an empty list it is -1, so every
            // child is hidden.
            if (tabChildCounter <= achievements.Count - 1)
            {
                windowTabTransform.GetChild(tabChildCounter).gameObject.SetActive(true);
                AchievementReward ar = windowTabTransform.GetChild(tabChildCounter)
                .transform.GetComponent<AchievementReward>();
                // Called before any field of this row is filled. The reward slot blocks below only
                // switch their parts on.
                ar.ResetAchievement();

                ar.AchievementTitleLabel.text = achievements[tabChildCounter].achievementName;
                ar.AchievementDescLabel.text = achievements[tabChildCounter].achievementDescription;

                // A slot is drawn only when its type is non-empty and not "0". The star value
                // picks the background sprite name through GetCategory, and the type picks the
                // icon bundle and which amount label shows. InitializeObtainScreenValues stores
                // the same data on the row for the obtain panel after a claim. int.Parse throws
                // when the type is not numeric.
                if (!string.IsNullOrEmpty(achievements[tabChildCounter].achievementRewardType) && achievements[tabChildCounter].achievementRewardType != "0")
                {
                    string _assetBundleNameCategory = GetCategory(achievements[tabChildCounter].achievementRewardStar);

                    ar.RewardBgColor1.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, _assetBundleNameCategory);
                    ar.RewardBgColor1.color = Color.white;

                    RewardIconImageSetting(ar.RewardIcon1, int.Parse(achievements[tabChildCounter].achievementRewardType), achievements[tabChildCounter].achievementRewardName);

                    RewardIconTextSetting(int.Parse(achievements[tabChildCounter].achievementRewardType), ar.RewardAmount1,
                        ar.RewardXAmount1, ar.RewardRequiredLevel1, achievements[tabChildCounter].achievementRewardValue, achievements[tabChildCounter].achievementRewardReqLevel,
                        ar.StarItemContainer1.transform, achievements[tabChildCounter].achievementRewardStar);

                    ar.RewardIcon1.color = Color.white;
                    ar.RewardBgColor1.gameObject.SetActive(true);
                    ar.RewardIcon1.gameObject.SetActive(true);
                    ar.StarItemContainer1.gameObject.SetActive(true);

                    // Slot index 0 fills the row's first set of reward fields. The second and
                    // third blocks pass 1 and 2 for the second and third sets.
                    InitializeObtainScreenValues(ar, 0, int.Parse(achievements[tabChildCounter].achievementRewardType), achievements[tabChildCounter].achievementRewardValue,
                        achievements[tabChildCounter].achievementRewardName, achievements[tabChildCounter].achievementRewardStar, _assetBundleNameCategory,
                        achievements[tabChildCounter].achievementRewardReqLevel);
                }

                if (!string.IsNullOrEmpty(achievements[tabChildCounter].achievementRewardType2) && achievements[tabChildCounter].achievementRewardType2 != "0")
                {
                    string _assetBundleNameCategory = GetCategory(achievements[tabChildCounter].achievementRewardStar2);

                    ar.RewardBgColor2.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, _assetBundleNameCategory);
                    ar.RewardBgColor2.color = Color.white;

                    RewardIconImageSetting(ar.RewardIcon2, int.Parse(achievements[tabChildCounter].achievementRewardType2), achievements[tabChildCounter].achievementRewardName2);

                    RewardIconTextSetting(int.Parse(achievements[tabChildCounter].achievementRewardType2), ar.RewardAmount2,
                        ar.RewardXAmount2, ar.RewardRequiredLevel2, achievements[tabChildCounter].achievementRewardValue2, achievements[tabChildCounter].achievementRewardReqLevel2,
                        ar.StarItemContainer2.transform, achievements[tabChildCounter].achievementRewardStar2);

                    ar.RewardIcon2.color = Color.white;
                    ar.RewardBgColor2.gameObject.SetActive(true);
                    ar.RewardIcon2.gameObject.SetActive(true);
                    ar.StarItemContainer2.gameObject.SetActive(true);

                    InitializeObtainScreenValues(ar, 1, int.Parse(achievements[tabChildCounter].achievementRewardType2), achievements[tabChildCounter].achievementRewardValue2,
                        achievements[tabChildCounter].achievementRewardName2, achievements[tabChildCounter].achievementRewardStar2, _assetBundleNameCategory,
                        achievements[tabChildCounter].achievementRewardReqLevel2);
                }

                if (!string.IsNullOrEmpty(achievements[tabChildCounter].achievementRewardType3) && achievements[tabChildCounter].achievementRewardType3 != "0")
                {
                    string _assetBundleNameCategory = GetCategory(achievements[tabChildCounter].achievementRewardStar3);

                    ar.RewardBgColor3.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, _assetBundleNameCategory);
                    ar.RewardBgColor3.color = Color.white;

                    RewardIconImageSetting(ar.RewardIcon3, int.Parse(achievements[tabChildCounter].achievementRewardType3), achievements[tabChildCounter].achievementRewardName3);

                    RewardIconTextSetting(int.Parse(achievements[tabChildCounter].achievementRewardType3), ar.RewardAmount3,
                            ar.RewardXAmount3, ar.RewardRequiredLevel3, achievements[tabChildCounter].achievementRewardValue3, achievements[tabChildCounter].achievementRewardReqLevel3,
                            ar.StarItemContainer3.transform, achievements[tabChildCounter].achievementRewardStar3);

                    ar.RewardIcon3.color = Color.white;
                    ar.RewardBgColor3.gameObject.SetActive(true);
                    ar.RewardIcon3.gameObject.SetActive(true);
                    ar.StarItemContainer3.gameObject.SetActive(true);

                    InitializeObtainScreenValues(ar, 2, int.Parse(achievements[tabChildCounter].achievementRewardType3), achievements[tabChildCounter].achievementRewardValue3,
                        achievements[tabChildCounter].achievementRewardName3, achievements[tabChildCounter].achievementRewardStar3, _assetBundleNameCategory,
                        achievements[tabChildCounter].achievementRewardReqLevel3);
                }

                // The slider runs from 0 to the requirement, with the clamped current value. For
                // example, 10 of 10 fills it and sets the label to "10 / 10".
                ar.ProgressSlider.transform.GetComponent<Slider>().minValue = 0;
                ar.ProgressSlider.GetComponent<Slider>().maxValue = achievements[tabChildCounter].achievementMaxProgress;
                ar.ProgressSlider.GetComponent<Slider>().value = achievements[tabChildCounter].achievementCurProgress;
                // Child 2 of the slider holds the progress text, so this depends on the slider
                // prefab's child order.
                ar.ProgressSlider.transform.GetChild(2).GetComponent<Text>().text = achievements[tabChildCounter].achievementCurProgress + " / " + achievements[tabChildCounter].achievementMaxProgress;

                Transform claimBGTransform = ar.ClaimBG.GetComponent<Transform>();

                // The state decides which ClaimBG children show. State 0 shows child 4 and state 1
                // shows child 3, and both keep children 0-2 visible. Any other value, such as 2,
                // hides children 0-4 and shows ClearedPanel. These indices follow the prefab's
                // child order.
                if (achievements[tabChildCounter].achievementState == 0)
                {
                    claimBGTransform.GetChild(3).gameObject.SetActive(false);
                    claimBGTransform.GetChild(4).gameObject.SetActive(true);
                    ar.ClearedPanel.gameObject.SetActive(false);
                    claimBGTransform.GetChild(0).gameObject.SetActive(true);
                    claimBGTransform.GetChild(1).gameObject.SetActive(true);
                    claimBGTransform.GetChild(2).gameObject.SetActive(true);
                }
                else if (achievements[tabChildCounter].achievementState == 1)
                {
                    claimBGTransform.GetChild(3).gameObject.SetActive(true);
                    claimBGTransform.GetChild(4).gameObject.SetActive(false);
                    ar.ClearedPanel.gameObject.SetActive(false);
                    claimBGTransform.GetChild(0).gameObject.SetActive(true);
                    claimBGTransform.GetChild(1).gameObject.SetActive(true);
                    claimBGTransform.GetChild(2).gameObject.SetActive(true);
                }
                else
                {
                    claimBGTransform.GetChild(3).gameObject.SetActive(false);
                    claimBGTransform.GetChild(4).gameObject.SetActive(false);
                    ar.ClearedPanel.gameObject.SetActive(true);
                    claimBGTransform.GetChild(0).gameObject.SetActive(false);
                    claimBGTransform.GetChild(1).gameObject.SetActive(false);
                    claimBGTransform.GetChild(2).gameObject.SetActive(false);
                }

                // Copied onto the row so that OnGoButtonClick and OnClaimButtonClick can read the
                // type, id and raw total progress from the tapped row.
                ar.AchievementType = achievements[tabChildCounter].achievementType;
                ar.AchievementCategory = achievements[tabChildCounter].achievementCategory;
                ar.AchievementID = achievements[tabChildCounter].achievementID;
                ar.TotolProgressCount = achievements[tabChildCounter].achievementTotalProgress;
            }
            else
            {
                windowTabTransform.GetChild(tabChildCounter).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Picks a slot's icon by numeric type. Types 1 and 2 use the fixed gold and gem currency
    /// sprites, and 7 and 10 use fixed icons from the icon bundle. Types 3, 4, 5, 6, 8 and 9 look
    /// up rewardName in the pet icon, item, weapon, armour or material bundle. Any other type
    /// leaves the image's sprite unchanged.
    /// </summary>
    private void RewardIconImageSetting(Image image, int rewardType, string rewardName)
    {
        switch (rewardType)
        {
            case 1:
                image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/currencybundle", GameInformation.currencyBundleVersion, GOLD_ICON_STRING);
                break;
            case 2:
                image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/currencybundle", GameInformation.currencyBundleVersion, GEM_ICON_STRING);
                break;
            case 3:
                image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, rewardName);
                break;
            case 4:
                image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, rewardName);
                break;
            case 5:
                image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/weaponbundle", GameInformation.weaponBundleVersion, rewardName);
                break;
            case 6:
                // Armour icons depend on the character: CharacterPlayer 0 reads the male armour
                // bundle, and any other value reads the female one.
                if (GameInformation.CharacterPlayer == 0)
                {
                    image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/malearmoritembundle", GameInformation.malearmoritemBundleVersion, rewardName);
                }
                else
                {
                    image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/femalearmoritembundle", GameInformation.femaleArmorItemBundleVersion, rewardName);
                }
                break;
            case 7:
                image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion, EXP_ICON_STRING);
                break;
            case 8:
                image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, rewardName);
                break;
            case 9:
                image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, rewardName);
                break;
            case 10:
                image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion, STAMINA_ICON_STRING);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Chooses the labels for one slot. Types 1, 2 and 7 show the plain amount. Types 4, 8, 9 and
    /// 10 show the amount in the second, "x" label. Every other type hides both and switches on one
    /// star child per point of the star value. Types 5 and 6 also show the required level.
    /// </summary>
    private void RewardIconTextSetting(int type, Text amountText, Text amountXText, Text requiredLevelText, string valueAmount, string valueLevel,
        Transform starItemCounter, string star)
    {
        if (type == 1 || type == 2 || type == 7)
        {
            amountText.text = valueAmount;
            amountText.gameObject.SetActive(true);
            amountXText.gameObject.SetActive(false);
        }
        else if (type == 4 || type == 8 || type == 9 || type == 10)
        {
            amountXText.text = valueAmount;
            amountXText.gameObject.SetActive(true);
            amountText.gameObject.SetActive(false);
        }
        else
        {
            amountXText.gameObject.SetActive(false);
            amountText.gameObject.SetActive(false);

            // A missing or non-numeric star leaves starCount at 0, so no stars are switched on. A
            // value of "3" switches on star children 0-2, and the container needs at least that
            // many children or GetChild throws.
            int starCount = 0;
            Int32.TryParse(star, out starCount);

            for (int index = 0; index < starCount; index++)
            {
                starItemCounter.GetChild(index).gameObject.SetActive(true);
            }
        }

        if (type == 5 || type == 6)
        {
            // The "LVL." prefix goes through Localization before the level is appended. For
            // example, a level of "15" shows as the localised prefix followed by 15.
            requiredLevelText.text = Localization.Localize("LVL.") + valueLevel;
            requiredLevelText.gameObject.SetActive(true);
        }
        else
        {
            requiredLevelText.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Stores one slot's reward data on the row. stateCounter 0, 1 or 2 selects the first, second
    /// or third set of fields. rewardType 1-10 maps in order to GOLD, GEM, COMPANION, CONSUMABLES,
    /// WEAPON, ARMOR, EXP, MATERIAL, FRAGMENT and STAMINA in that slot's enum. A type outside 1-10
    /// leaves that slot's enum and amount unchanged, but the name, star, category and level are
    /// still written. OpenObtainScreen and the claim handlers read these values back.
    /// </summary>
    public void InitializeObtainScreenValues(AchievementReward ar, int stateCounter, int rewardType, string rewardValue, string rewardName, string rewardStar,
        string rewardCategory, string rewardReqLevel)
    {
        if (stateCounter == 0)
        {
            ar.RewardName = rewardName;
            if (rewardType == 1)
            {
                ar.RewardTypeEnum = AchievementReward.RewardType.GOLD;
                ar.Amount = rewardValue;
            }
            else if (rewardType == 2)
            {
                ar.RewardTypeEnum = AchievementReward.RewardType.GEM;
                ar.Amount = rewardValue;
            }
            else if (rewardType == 3)
            {
                ar.RewardTypeEnum = AchievementReward.RewardType.COMPANION;
                ar.Amount = rewardValue;
            }
            else if (rewardType == 4)
            {
                ar.RewardTypeEnum = AchievementReward.RewardType.CONSUMABLES;
                ar.Amount = rewardValue;
            }
            else if (rewardType == 5)
            {
                ar.RewardTypeEnum = AchievementReward.RewardType.WEAPON;
                ar.Amount = rewardValue;
            }
            else if (rewardType == 6)
            {
                ar.RewardTypeEnum = AchievementReward.RewardType.ARMOR;
                ar.Amount = rewardValue;
            }
            else if (rewardType == 7)
            {
                ar.RewardTypeEnum = AchievementReward.RewardType.EXP;
                ar.Amount = rewardValue;
            }
            else if (rewardType == 8)
            {
                ar.RewardTypeEnum = AchievementReward.RewardType.MATERIAL;
                ar.Amount = rewardValue;
            }
            else if (rewardType == 9)
            {
                ar.RewardTypeEnum = AchievementReward.RewardType.FRAGMENT;
                ar.Amount = rewardValue;
            }
            else if (rewardType == 10)
            {
                ar.RewardTypeEnum = AchievementReward.RewardType.STAMINA;
                ar.Amount = rewardValue;
            }
            ar.RewardStar = rewardStar;
            ar.RewardCategory = rewardCategory;
            ar.RewardReqLevel = rewardReqLevel;
        }
        else if (stateCounter == 1)
        {
            ar.RewardName2 = rewardName;
            if (rewardType == 1)
            {
                ar.Amount2 = rewardValue;
                ar.RewardTypeEnum2 = AchievementReward.RewardType2.GOLD;
            }
            else if (rewardType == 2)
            {
                ar.Amount2 = rewardValue;
                ar.RewardTypeEnum2 = AchievementReward.RewardType2.GEM;
            }
            else if (rewardType == 3)
            {
                ar.Amount2 = rewardValue;
                ar.RewardTypeEnum2 = AchievementReward.RewardType2.COMPANION;
            }
            else if (rewardType == 4)
            {
                ar.Amount2 = rewardValue;
                ar.RewardTypeEnum2 = AchievementReward.RewardType2.CONSUMABLES;
            }
            else if (rewardType == 5)
            {
                ar.Amount2 = rewardValue;
                ar.RewardTypeEnum2 = AchievementReward.RewardType2.WEAPON;
            }
            else if (rewardType == 6)
            {
                ar.Amount2 = rewardValue;
                ar.RewardTypeEnum2 = AchievementReward.RewardType2.ARMOR;
            }
            else if (rewardType == 7)
            {
                ar.RewardTypeEnum2 = AchievementReward.RewardType2.EXP;
                ar.Amount2 = rewardValue;
            }
            else if (rewardType == 8)
            {
                ar.RewardTypeEnum2 = AchievementReward.RewardType2.MATERIAL;
                ar.Amount2 = rewardValue;
            }
            else if (rewardType == 9)
            {
                ar.RewardTypeEnum2 = AchievementReward.RewardType2.FRAGMENT;
                ar.Amount2 = rewardValue;
            }
            else if (rewardType == 10)
            {
                ar.RewardTypeEnum2 = AchievementReward.RewardType2.STAMINA;
                ar.Amount2 = rewardValue;
            }
            ar.RewardStar2 = rewardStar;
            ar.RewardCategory2 = rewardCategory;
            ar.RewardReqLevel2 = rewardReqLevel;
        }
        else if (stateCounter == 2)
        {
            ar.RewardName3 = rewardName;
            if (rewardType == 1)
            {
                ar.Amount3 = rewardValue;
                ar.RewardTypeEnum3 = AchievementReward.RewardType3.GOLD;
            }
            else if (rewardType == 2)
            {
                ar.Amount3 = rewardValue;
                ar.RewardTypeEnum3 = AchievementReward.RewardType3.GEM;
            }
            else if (rewardType == 3)
            {
                ar.Amount3 = rewardValue;
                ar.RewardTypeEnum3 = AchievementReward.RewardType3.COMPANION;
            }
            else if (rewardType == 4)
            {
                ar.Amount3 = rewardValue;
                ar.RewardTypeEnum3 = AchievementReward.RewardType3.CONSUMABLES;
            }
            else if (rewardType == 5)
            {
                ar.Amount3 = rewardValue;
                ar.RewardTypeEnum3 = AchievementReward.RewardType3.WEAPON;
            }
            else if (rewardType == 6)
            {
                ar.Amount3 = rewardValue;
                ar.RewardTypeEnum3 = AchievementReward.RewardType3.ARMOR;
            }
            else if (rewardType == 7)
            {
                ar.RewardTypeEnum3 = AchievementReward.RewardType3.EXP;
                ar.Amount3 = rewardValue;
            }
            else if (rewardType == 8)
            {
                ar.RewardTypeEnum3 = AchievementReward.RewardType3.MATERIAL;
                ar.Amount3 = rewardValue;
            }
            else if (rewardType == 9)
            {
                ar.RewardTypeEnum3 = AchievementReward.RewardType3.FRAGMENT;
                ar.Amount3 = rewardValue;
            }
            else if (rewardType == 10)
            {
                ar.RewardTypeEnum3 = AchievementReward.RewardType3.STAMINA;
                ar.Amount3 = rewardValue;
            }
            ar.RewardStar3 = rewardStar;
            ar.RewardCategory3 = rewardCategory;
            ar.RewardReqLevel3 = rewardReqLevel;
        }
    }

    /// <summary>
    /// Public icon lookup that covers types 1-6 with the same bundles as RewardIconImageSetting. It
    /// sets the image colour to white even when no branch matched and the sprite was left as it
    /// was.
    /// </summary>
    public void GetSpriteByRewardTypeAndName(Image image, int rewardType, string rewardName)
    {
        if (rewardType == 1)
        {
            image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/currencybundle", GameInformation.currencyBundleVersion, GOLD_ICON_STRING);
        }
        else if (rewardType == 2)
        {
            image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/currencybundle", GameInformation.currencyBundleVersion, GEM_ICON_STRING);
        }
        else if (rewardType == 3)
        {
            image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, rewardName);
        }
        else if (rewardType == 4)
        {
            image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, rewardName);
        }
        else if (rewardType == 5)
        {
            image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/weaponbundle", GameInformation.weaponBundleVersion, rewardName);
        }
        else if (rewardType == 6)
        {
            if (GameInformation.CharacterPlayer == 0)
            {
                image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/malearmoritembundle", GameInformation.malearmoritemBundleVersion, rewardName);
            }
            else
            {
                image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/femalearmoritembundle", GameInformation.femaleArmorItemBundleVersion, rewardName);
            }
        }
        image.color = Color.white;
    }

    /// <summary>
    /// Jumps the adventure scroll view to the top and turns inertia off for 0.05 seconds, so scroll
    /// velocity left over from the previous page does not move the new page away from the top.
    /// Inertia then comes back on.
    /// </summary>
    IEnumerator RefreshWindow()
    {
        adventureScrollView.verticalNormalizedPosition = 1f;
        adventureScrollView.inertia = false;
        yield return new WaitForSeconds(.05f);
        adventureScrollView.inertia = true;
    }

    /// <summary>
    /// The setter replaces the list, re-pages it and renders the page at currentChunk, the same way
    /// the loaders do. Assigning null throws when splitList reads Count.
    /// </summary>
    public List<Achievement> Achievements
    {
        set
        {
            achievements = value;

            achievementMasterList = splitList(achievements);
            maxChunk = achievementMasterList.Count;
            
            // An empty list renders as itself, which hides every row and skips ElementAt, because
            // an empty list has no pages.
            if (value.Count != 0)
            {
                SetAchievementInfo(achievementTab, achievementMasterList.ElementAt(currentChunk));
            }
            else
            {
                SetAchievementInfo(achievementTab, achievements);
            }
        }
        get
        {
            return achievements;
        }
    }

    /// <summary>
    /// On each show it refreshes the currency labels, records the two button images, mirrors the
    /// captain skeleton, rebuilds the session hash used by the text claim requests, and requests
    /// category 1 with the All filter.
    /// </summary>
    public override void Show()
    {
        base.Show();
        initializeCurrencies();

        ButtonImageHolder = adventureButton;
        ButtonImageHolderV2 = allButton;

        // captainAnim needs a SkeletonAnimation on its own object. Setting flipX to true on every
        // show keeps the captain facing the same way.
        SkeletonAnimation captain = captainAnim.transform.GetComponent<SkeletonAnimation> ();
        captain.skeleton.flipX = true;

        // The hash uses the key held by timerLoadingScreen at this moment. The text claim requests
        // send this stored value, so it is only as current as the last Show.
        passcode = timerLoadingScreen.key_val;
        code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

        StartCoroutine(ServerFunction.Achievement.GetAchievements(1, false));
    }

    /// <summary>
    /// Shows the lobby HUD again and, when the chat toggle is off, sets ChatUI.hideChatUI to false
    /// before the base class closes this screen.
    /// </summary>
    public override void OnBack()
    {
        LobbyHUDScreen lobbyHud = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        if (lobbyHud != null)
        {
            lobbyHud.HudContainer.gameObject.SetActive(true);
            if (!lobbyHud.ChatToggleButton.isOn)
            {
                ChatUI.chatUi.hideChatUI = false;
            }
        }
        base.OnBack();
    }

    /// <summary>
    /// Captain character shown on this screen. It is hidden before the lobby purchase handlers open
    /// their panels.
    /// </summary>
    [SerializeField]
    GameObject captainAnim;

    public void HideCaptain()
    {
        captainAnim.SetActive(false);
    }
    public void ShowCaptain()
    {
        captainAnim.SetActive(true);
    }

    /// <summary>
    /// Steps back one page. On page 0 the decrement gives -1, which fails the check and puts back
    /// the saved index, so the first page stays put with no re-render. On success it draws the new
    /// page, resets the scroll and updates the one-based label.
    /// </summary>
    public void onPrevButtonClick()
    {
        prevChunk = currentChunk;
        currentChunk--;

        if (currentChunk >= 0)
        {
            SetAchievementInfo(achievementTab, achievementMasterList.ElementAt(currentChunk));
            StartCoroutine(RefreshWindow());
            navigationLabel.GetComponent<Text>().text = (currentChunk + 1).ToString();
        }
        else
        {
            currentChunk = prevChunk;
        }
    }

    /// <summary>
    /// Cuts a list into consecutive pages of nSize items, 10 by default, using GetRange. The last
    /// page holds the remainder, so 23 items give pages of 10, 10 and 3. An empty list gives no
    /// pages. nSize must be above zero: 0 never advances the loop, and a negative value makes
    /// GetRange throw.
    /// </summary>
    public static List<List<Achievement>> splitList(List<Achievement> locations, int nSize = 10)
    {
        var list = new List<List<Achievement>>();

        for (int i = 0; i < locations.Count; i += nSize)
        {
            list.Add(locations.GetRange(i, Math.Min(nSize, locations.Count - i)));
        }

        return list;
    }

    /// <summary>
    /// Steps forward one page. Moving onto index maxChunk fails the check and puts back the saved
    /// index. With maxChunk 0, as after an empty load, the first step already fails, so an empty
    /// list is never indexed.
    /// </summary>
    public void onNextButtonClick()
    {
        prevChunk = currentChunk;
        currentChunk++;

        if (currentChunk <= maxChunk - 1)
        {
            SetAchievementInfo(achievementTab, achievementMasterList.ElementAt(currentChunk));
            StartCoroutine(RefreshWindow());
            navigationLabel.GetComponent<Text>().text = (currentChunk + 1).ToString();
        }
        else
        {
            currentChunk = prevChunk;
        }
    }

    /// <summary>
    /// Returns to the first page and sets the label to 1. The tab and filter handlers call it
    /// before they request or show a list.
    /// </summary>
    public void resetAchievementNavigation()
    {
        prevChunk = 0;
        currentChunk = 0;
        navigationLabel.GetComponent<Text>().text = (currentChunk + 1).ToString();
    }

    /// <summary>
    /// Maps the star strings "1" to "6" to the background sprite names NORMAL, ENHANCED, MAGICAL,
    /// RARE, EPIC and LEGENDARY. Anything else, empty strings included, falls back to NORMAL.
    /// </summary>
    public string GetCategory(string starvalue)
    {
        if (starvalue == "1")
        {
            return "NORMAL";
        }
        else if (starvalue == "2")
        {
            return "ENHANCED";
        }
        else if (starvalue == "3")
        {
            return "MAGICAL";
        }
        else if (starvalue == "4")
        {
            return "RARE";
        }
        else if (starvalue == "5")
        {
            return "EPIC";
        }
        else if (starvalue == "6")
        {
            return "LEGENDARY";
        }
        return "NORMAL";
    }

    /// <summary>
    /// Shows the loading panel before loading friend data, because ShowFriends closes it only after
    /// the data has arrived.
    /// </summary>
    public void OnFriendButtonClick()
    {
        UIScreenManager.Instance.Show("LoadingWindowPanel2");
        SoundManager.Instance.PlaySFX("ButtonTap", loop: false);
        StartCoroutine(ShowFriends());
    }

    /// <summary>
    /// Sets the friends main button state to My Friends, waits for InitializeFriendsData to finish,
    /// closes the loading panel and this screen, and then opens the friend list.
    /// </summary>
    IEnumerator ShowFriends()
    {
        InitializeData.Instance.FriendsMainButtonState = InitializeData.PlayerFriendsMainButtonState.MyFriends;
        yield return StartCoroutine(InitializeData.Instance.InitializeFriendsData());

        LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;

        if (loadingWindowScreen != null)
        {
            loadingWindowScreen.OnBack();
        }

        OnBack();
        UIScreenManager.Instance.Show("FriendListPanel");
    }

    /// <summary>
    /// The tap sound plays even when the tab is already open. Otherwise it resets paging and
    /// scroll, requests category 1 with the All filter, and makes the row container the scroll
    /// content.
    /// </summary>
    public void OnDungeonTabButtonClick(Image image)
    {
        SoundManager.Instance.PlaySFX("ButtonTap", loop: false);

        if (isDungeonTabOpen)
        {
            return;
        }
        isDungeonTabOpen = true;

        resetAchievementNavigation();
        StartCoroutine(RefreshWindow());
        StartCoroutine(ServerFunction.Achievement.GetAchievements(1, false));
        achievementTab.gameObject.SetActive(true);

        scrollViewPanel.content = achievementTab.GetComponent<RectTransform>();
    }

    /// <summary>
    /// The arena and events tab handlers play the tap sound and nothing else.
    /// </summary>
    public void OnArenaTabButtonClick(Image image)
    {
        SoundManager.Instance.PlaySFX("ButtonTap", loop: false);
    }

    public void OnEventsTabButtonClick(Image image)
    {
        SoundManager.Instance.PlaySFX("ButtonTap", loop: false);
    }

    /// <summary>
    /// The equipment, challenges and social handlers reset paging and scroll and show the row
    /// container, but request no data, so the rows keep the last loaded list while the label reads
    /// 1.
    /// </summary>
    public void OnEquipmentTabButtonClick(Image image)
    {
        SoundManager.Instance.PlaySFX("ButtonTap", loop: false);

        resetAchievementNavigation();
        StartCoroutine(RefreshWindow());
        achievementTab.gameObject.SetActive(true);

        scrollViewPanel.content = achievementTab.GetComponent<RectTransform>();
    }

    public void OnChallengesTabButtonClick(Image image)
    {
        SoundManager.Instance.PlaySFX("ButtonTap", loop: false);

        resetAchievementNavigation();
        StartCoroutine(RefreshWindow());
        achievementTab.gameObject.SetActive(true);

        scrollViewPanel.content = achievementTab.GetComponent<RectTransform>();
    }

    public void OnSocialTabButtonClick(Image image)
    {
        SoundManager.Instance.PlaySFX("ButtonTap", loop: false);

        resetAchievementNavigation();
        StartCoroutine(RefreshWindow());
        achievementTab.gameObject.SetActive(true);

        scrollViewPanel.content = achievementTab.GetComponent<RectTransform>();
    }

    /// <summary>
    /// Starts the claim through ServerFunction.Achievement.ClaimAchievement with the row's id and
    /// raw total progress. The row itself is passed so the obtain panel can use its stored slot
    /// data.
    /// </summary>
    public void OnClaimButtonClick(AchievementReward reward)
    {
        SoundManager.Instance.PlaySFX("ButtonTap", loop: false);
        StartCoroutine(ServerFunction.Achievement.ClaimAchievement(reward.AchievementID, reward.TotolProgressCount, reward));
    }

    /// <summary>
    /// Chooses the JSON claim or the text claim based on ReadOnlyValue.LocalServer. The text
    /// version comes back here after a transport error, so each retry checks the flag again.
    /// </summary>
    private IEnumerator ClaimAchievement(int achievementID, int totalProgress, AchievementReward reward)
    {
        if (ReadOnlyValue.LocalServer)
        {
            yield return StartCoroutine(renew_ClaimAchievement(achievementID, totalProgress, reward));
        }
        else
        {
            yield return StartCoroutine(OLD_ClaimAchievement(achievementID, totalProgress, reward));
        }
    }

    /// <summary>
    /// JSON claim. It posts the unique id and achievement id, reads the new gold and gem from
    /// ClaimAchievement, refreshes the labels and opens the obtain panel. totalProgress is accepted
    /// but not sent on this path.
    /// </summary>
    private IEnumerator renew_ClaimAchievement(int achievementID, int totalProgress, AchievementReward reward)
    {
        string Claim_Achievement_URL = "https://www.gamestudio.example/DatabasePhp/Achievement/renew_Claim_Achievement.php";

        WWWForm Claim_Achievement_Form = new WWWForm();
        Claim_Achievement_Form.AddField("uuid", GameInformation.UserUniqueID);
        Claim_Achievement_Form.AddField("achievementid", achievementID);

        WWWUtility wwwUtility = new WWWUtility();
        yield return (StartCoroutine(wwwUtility.CreateWWW(Claim_Achievement_URL, Claim_Achievement_Form, (string EchoData) =>
        {
            try
            {
                JSONNode json = JSON.Parse(EchoData);

                int retCode = json["ClaimAchievement"]["retCode"].AsInt;
                if (retCode < 1)
                {
                    return new Exception(wwwUtility.ErrorString(retCode));
                }

                // The reply values replace the cached balances; they are not added to them.
                GameInformation.PlayerGold = json["ClaimAchievement"][GOLD_ICON_STRING].AsInt;
                GameInformation.PlayerGem = json["ClaimAchievement"][GEM_ICON_STRING].AsInt;
                initializeCurrencies();
                OpenObtainScreen(reward);

                // When any of the three slots held consumables, the item handler's first-load flag
                // is set to false. The next check does the same for companions and the pet
                // inventory handler.
                if (reward.RewardTypeEnum == AchievementReward.RewardType.CONSUMABLES ||
                    reward.RewardTypeEnum2 == AchievementReward.RewardType2.CONSUMABLES ||
                        reward.RewardTypeEnum3 == AchievementReward.RewardType3.CONSUMABLES)
                {
                    InventoryDataHandler.Instance.FirstLoadItem = false;
                }
                if (reward.RewardTypeEnum == AchievementReward.RewardType.COMPANION ||
                    reward.RewardTypeEnum2 == AchievementReward.RewardType2.COMPANION ||
                        reward.RewardTypeEnum3 == AchievementReward.RewardType3.COMPANION)
                {
                    PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = false;
                }
                return null;
            }
            catch (Exception ex)
            {
                return ex;
            }
        })));
    }

    /// <summary>
    /// Text claim. It sends the id number, character, the code stored in Show, the achievement id
    /// and the total progress. The replies "err" and "error" show fixed messages. Any other reply
    /// is read as '+'-separated gold, gem and companion-slot values: "1500+30+2" sets gold to 1500
    /// and gem to 30 and carries on. A third value of 0 shows the slots-full message and stops
    /// before any value changes. A gold or gem value of 0 leaves that balance as it was.
    /// </summary>
    private IEnumerator OLD_ClaimAchievement(int achievementID, int totalProgress, AchievementReward reward)
    {
        string Claim_Achievement_URL = "https://www.gamestudio.example/DatabasePhp/Achievement/Claim_Achievement.php";

        WWWForm Claim_Achievement_Form = new WWWForm();
        Claim_Achievement_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        Claim_Achievement_Form.AddField("chargen", GameInformation.CharacterPlayer);
        Claim_Achievement_Form.AddField("codec", code);
        Claim_Achievement_Form.AddField("achievementid", achievementID);
        Claim_Achievement_Form.AddField("totalProgressCount", totalProgress);

        WWW Claim_Achievement_post = new WWW(Claim_Achievement_URL, Claim_Achievement_Form);
        yield return Claim_Achievement_post;

        if (Claim_Achievement_post.error != null)
        {
            // A transport error retries through the dispatcher, so the loading panel stays up
            // until some reply arrives.
            yield return (StartCoroutine(ClaimAchievement(achievementID, totalProgress, reward)));
        }
        else
        {
            LoadingWindowScreen loadingWindowScreen =
            UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loadingWindowScreen != null)
            {
                loadingWindowScreen.OnBack();
            }

            if (Claim_Achievement_post.text == "err")
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel");
                DynamicErrorScreen dynamicErrorScreen =
                UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                dynamicErrorScreen.InitializeMessage("Invalid Code");
            }
            else if (Claim_Achievement_post.text == "error")
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel");
                DynamicErrorScreen dynamicErrorScreen =
                UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                dynamicErrorScreen.InitializeMessage("Data Error");
            }
            else
            {
                // A parse failure, such as a reply with fewer than three '+' fields, lands in the
                // catch below, which shows the exception message in the error panel.
                try
                {
                    int cgInvenCount = int.Parse(Claim_Achievement_post.text.Split('+')[2]);
                    if (cgInvenCount == 0)
                    {
                        UIScreenManager.Instance.Show("DynamicErrorPanel");
                        DynamicErrorScreen dynamicErrorScreen =
                        UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                        dynamicErrorScreen.InitializeMessage("Companion slots are full.");
                        yield break;
                    }

                    if (int.Parse(Claim_Achievement_post.text.Split('+')[0]) != 0)
                    {
                        GameInformation.PlayerGold = int.Parse(Claim_Achievement_post.text.Split('+')[0]);
                    }
                    if (int.Parse(Claim_Achievement_post.text.Split('+')[1]) != 0)
                    {
                        GameInformation.PlayerGem = int.Parse(Claim_Achievement_post.text.Split('+')[1]);
                    }

                    initializeCurrencies();

                    OpenObtainScreen(reward);

                    if (reward.RewardTypeEnum == AchievementReward.RewardType.CONSUMABLES ||
                    reward.RewardTypeEnum2 == AchievementReward.RewardType2.CONSUMABLES ||
                        reward.RewardTypeEnum3 == AchievementReward.RewardType3.CONSUMABLES)
                    {
                        InventoryDataHandler.Instance.FirstLoadItem = false;
                    }
                    if (reward.RewardTypeEnum == AchievementReward.RewardType.COMPANION ||
                    reward.RewardTypeEnum2 == AchievementReward.RewardType2.COMPANION ||
                        reward.RewardTypeEnum3 == AchievementReward.RewardType3.COMPANION)
                    {
                        PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = false;
                    }
                }
                catch (Exception ex)
                {
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen dynamicErrorScreen =
                    UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    dynamicErrorScreen.InitializeMessage(ex.Message);
                }
            }
        }
    }

    /// <summary>
    /// Chooses the JSON or text character claim based on ReadOnlyValue.LocalServer. The text
    /// version comes back here after a transport error.
    /// </summary>
    private IEnumerator ClaimAchievementV2(int achievementID, int totalProgress, AchievementReward reward)
    {
        if (ReadOnlyValue.LocalServer)
        {
            yield return StartCoroutine(renew_ClaimAchievementV2(achievementID, totalProgress, reward));
        }
        else
        {
            yield return StartCoroutine(OLD_ClaimAchievementV2(achievementID, totalProgress, reward));
        }
    }

    /// <summary>
    /// JSON character claim. Besides gold and gem it reads experience and stamina, refreshes the
    /// lobby HUD labels and EXP slider, and clears the first-load flags for materials, weapons and
    /// armour (with armour costumes), as well as for items and companions.
    /// </summary>
    private IEnumerator renew_ClaimAchievementV2(int achievementID, int totalProgress, AchievementReward reward)
    {
        string url = "https://www.gamestudio.example/DatabasePhp/Achievement/Version3/renew_Character_ClaimAchievement.php";

        WWWForm form = new WWWForm();
        form.AddField("uuid", GameInformation.UserUniqueID);
        form.AddField("achievementid", achievementID);

        WWWUtility wwwUtility = new WWWUtility();
        yield return (StartCoroutine(wwwUtility.CreateWWW(url, form, (string EchoData) =>
        {
            try
            {
                JSONNode json = JSON.Parse(EchoData);

                int retCode = json["ClaimCharacterAchievement"]["retCode"].AsInt;
                if (retCode < 1)
                {
                    return new Exception(wwwUtility.ErrorString(retCode));
                }

                GameInformation.PlayerGold = json["ClaimCharacterAchievement"][GOLD_ICON_STRING].AsInt;
                GameInformation.PlayerGem = json["ClaimCharacterAchievement"][GEM_ICON_STRING].AsInt;
                
                GameInformation.Expirience = json["ClaimCharacterAchievement"]["Exp"].AsInt;
                GameInformation.PlayerStamina = json["ClaimCharacterAchievement"]["Sta"].AsInt;
                
                initializeCurrencies();

                // This needs LobbyHUDPanel to be the active screen. A null result throws inside
                // the try, and the exception is returned to CreateWWW as the error.
                LobbyHUDScreen lobbyHud = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                lobbyHud.InitializeHUDLabels();
                lobbyHud.InitializeEXPSlider();

                OpenObtainScreen(reward);

                if (reward.RewardTypeEnum == AchievementReward.RewardType.CONSUMABLES ||
                    reward.RewardTypeEnum2 == AchievementReward.RewardType2.CONSUMABLES ||
                        reward.RewardTypeEnum3 == AchievementReward.RewardType3.CONSUMABLES)
                {
                    InventoryDataHandler.Instance.FirstLoadItem = false;
                }
                if (reward.RewardTypeEnum == AchievementReward.RewardType.COMPANION ||
                    reward.RewardTypeEnum2 == AchievementReward.RewardType2.COMPANION ||
                        reward.RewardTypeEnum3 == AchievementReward.RewardType3.COMPANION)
                {
                    PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = false;
                }
                if (reward.RewardTypeEnum == AchievementReward.RewardType.MATERIAL ||
                    reward.RewardTypeEnum2 == AchievementReward.RewardType2.MATERIAL ||
                        reward.RewardTypeEnum3 == AchievementReward.RewardType3.MATERIAL)
                {
                    InventoryDataHandler.Instance.FirstLoadMaterial = false;
                }
                if (reward.RewardTypeEnum == AchievementReward.RewardType.WEAPON ||
                    reward.RewardTypeEnum2 == AchievementReward.RewardType2.WEAPON ||
                        reward.RewardTypeEnum3 == AchievementReward.RewardType3.WEAPON)
                {
                    InventoryDataHandler.Instance.FirstLoadWeapon = false;
                }
                if (reward.RewardTypeEnum == AchievementReward.RewardType.ARMOR ||
                    reward.RewardTypeEnum2 == AchievementReward.RewardType2.ARMOR ||
                        reward.RewardTypeEnum3 == AchievementReward.RewardType3.ARMOR)
                {
                    InventoryDataHandler.Instance.FirstLoadArmor = false;
                    InventoryDataHandler.Instance.FirstLoadArmorCostume = false;
                }

                return null;
            }
            catch (Exception ex)
            {
                return ex;
            }
        })));
    }

    /// <summary>
    /// Text character claim. The first '+' field is a status code. Status 0 means success: fields
    /// 1-4 carry gold, gem, experience and stamina, and each is applied only when it is not zero.
    /// Status 1 reports a full companion inventory, and 2-5 report a full inventory; each of these
    /// stops before anything is updated. Any other status skips both the updates and the messages
    /// but still refreshes the HUD, opens the obtain panel and clears the flags.
    /// </summary>
    private IEnumerator OLD_ClaimAchievementV2(int achievementID, int totalProgress, AchievementReward reward)
    {
        string Claim_Achievement_URL = "https://www.gamestudio.example/DatabasePhp/Achievement/Version3/Character_ClaimAchievement.php";

        WWWForm Claim_Achievement_Form = new WWWForm();
        Claim_Achievement_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        Claim_Achievement_Form.AddField("chargen", GameInformation.CharacterPlayer);
        Claim_Achievement_Form.AddField("codec", code);
        Claim_Achievement_Form.AddField("achievementid", achievementID);

        WWW Claim_Achievement_post = new WWW(Claim_Achievement_URL, Claim_Achievement_Form);
        yield return Claim_Achievement_post.Get;

        if (Claim_Achievement_post.error != null)
        {
            yield return (StartCoroutine(ClaimAchievementV2(achievementID, totalProgress, reward)));
        }
        else
        {
            LoadingWindowScreen loadingWindowScreen =
            UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loadingWindowScreen != null)
            {
                loadingWindowScreen.OnBack();
            }

            if (Claim_Achievement_post.text == "err")
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel");
                DynamicErrorScreen dynamicErrorScreen =
                UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                dynamicErrorScreen.InitializeMessage("Invalid Code");
            }
            else if (Claim_Achievement_post.text == "error")
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel");
                DynamicErrorScreen dynamicErrorScreen =
                UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                dynamicErrorScreen.InitializeMessage("Data Error");
            }
            else
            {
                // Worked example: "0+1500+0+200+40" sets gold to 1500, experience to 200 and
                // stamina to 40, and keeps the cached gem count because its field is 0.
                if (int.Parse(Claim_Achievement_post.text.Split('+')[0]) == 0)
                {
                    if (int.Parse(Claim_Achievement_post.text.Split('+')[1]) != 0)
                    {
                        GameInformation.PlayerGold = int.Parse(Claim_Achievement_post.text.Split('+')[1]);
                    }
                    if (int.Parse(Claim_Achievement_post.text.Split('+')[2]) != 0)
                    {
                        GameInformation.PlayerGem = int.Parse(Claim_Achievement_post.text.Split('+')[2]);
                    }

                    if (int.Parse(Claim_Achievement_post.text.Split('+')[3]) != 0)
                    {
                        GameInformation.Expirience = int.Parse(Claim_Achievement_post.text.Split('+')[3]);
                    }
                    if (int.Parse(Claim_Achievement_post.text.Split('+')[4]) != 0)
                    {
                        GameInformation.PlayerStamina = int.Parse(Claim_Achievement_post.text.Split('+')[4]);
                    }
                }
                else
                {
                    if (int.Parse(Claim_Achievement_post.text.Split('+')[0]) == 1)
                    {
                        UIScreenManager.Instance.Show("DynamicErrorPanel");
                        DynamicErrorScreen dynamicErrorScreen =
                        UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                        dynamicErrorScreen.InitializeMessage("Companion Inventory is full. Achievement reward cannot be claimed.");
                        yield break;
                    }

                    if (int.Parse(Claim_Achievement_post.text.Split('+')[0]) == 2)
                    {
                        UIScreenManager.Instance.Show("DynamicErrorPanel");
                        DynamicErrorScreen dynamicErrorScreen =
                        UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                        dynamicErrorScreen.InitializeMessage("Inventory is full. Achievement reward cannot be claimed.");
                        yield break;
                    }

                    if (int.Parse(Claim_Achievement_post.text.Split('+')[0]) == 3)
                    {
                        UIScreenManager.Instance.Show("DynamicErrorPanel");
                        DynamicErrorScreen dynamicErrorScreen =
                        UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                        dynamicErrorScreen.InitializeMessage("Inventory is full. Achievement reward cannot be claimed.");
                        yield break;
                    }

                    if (int.Parse(Claim_Achievement_post.text.Split('+')[0]) == 4)
                    {
                        UIScreenManager.Instance.Show("DynamicErrorPanel");
                        DynamicErrorScreen dynamicErrorScreen =
                        UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                        dynamicErrorScreen.InitializeMessage("Inventory is full. Achievement reward cannot be claimed.");
                        yield break;
                    }

                    if (int.Parse(Claim_Achievement_post.text.Split('+')[0]) == 5)
                    {
                        UIScreenManager.Instance.Show("DynamicErrorPanel");
                        DynamicErrorScreen dynamicErrorScreen =
                        UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                        dynamicErrorScreen.InitializeMessage("Inventory is full. Achievement reward cannot be claimed.");
                        yield break;
                    }
                }

                initializeCurrencies();

                // As in the JSON version, the lobby HUD has to be the active screen here. There is
                // no try block, so a null result stops the coroutine.
                LobbyHUDScreen lobbyHud = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                lobbyHud.InitializeHUDLabels();
                lobbyHud.InitializeEXPSlider();

                OpenObtainScreen(reward);

                if (reward.RewardTypeEnum == AchievementReward.RewardType.CONSUMABLES ||
                reward.RewardTypeEnum2 == AchievementReward.RewardType2.CONSUMABLES ||
                    reward.RewardTypeEnum3 == AchievementReward.RewardType3.CONSUMABLES)
                {
                    InventoryDataHandler.Instance.FirstLoadItem = false;
                }
                if (reward.RewardTypeEnum == AchievementReward.RewardType.COMPANION ||
                reward.RewardTypeEnum2 == AchievementReward.RewardType2.COMPANION ||
                    reward.RewardTypeEnum3 == AchievementReward.RewardType3.COMPANION)
                {
                    PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = false;
                }
                if (reward.RewardTypeEnum == AchievementReward.RewardType.MATERIAL ||
                reward.RewardTypeEnum2 == AchievementReward.RewardType2.MATERIAL ||
                    reward.RewardTypeEnum3 == AchievementReward.RewardType3.MATERIAL)
                {
                    InventoryDataHandler.Instance.FirstLoadMaterial = false;
                }
                if (reward.RewardTypeEnum == AchievementReward.RewardType.WEAPON ||
                reward.RewardTypeEnum2 == AchievementReward.RewardType2.WEAPON ||
                    reward.RewardTypeEnum3 == AchievementReward.RewardType3.WEAPON)
                {
                    InventoryDataHandler.Instance.FirstLoadWeapon = false;
                }
                if (reward.RewardTypeEnum == AchievementReward.RewardType.ARMOR ||
                reward.RewardTypeEnum2 == AchievementReward.RewardType2.ARMOR ||
                    reward.RewardTypeEnum3 == AchievementReward.RewardType3.ARMOR)
                {
                    InventoryDataHandler.Instance.FirstLoadArmor = false;
                    InventoryDataHandler.Instance.FirstLoadArmorCostume = false;
                }
            }
        }
    }

    /// <summary>
    /// Chooses the JSON or text state update based on ReadOnlyValue.LocalServer. The text version
    /// comes back here after a transport error.
    /// </summary>
    private IEnumerator UpdateAchievementState(AchievementReward reward)
    {
        if (ReadOnlyValue.LocalServer)
        {
            yield return StartCoroutine(renew_UpdateAchievementState(reward));
        }
        else
        {
            yield return StartCoroutine(OLD_UpdateAchievementState(reward));
        }
    }

    /// <summary>
    /// JSON state update. It posts the unique id and the row's achievement id. When retCode is 1 or
    /// more, it replaces the cached gold with PlayerGold and refreshes the labels. The coroutine
    /// ends at the yield break once that request has finished.
    /// </summary>
    private IEnumerator renew_UpdateAchievementState(AchievementReward reward)
    {
        string Update_Achievement_State_URL = "https://www.gamestudio.example/DatabasePhp/Achievement/Update_Character_Achievement/renew_Update_Character_Achievement.php";

        WWWForm Update_Achievement_State_URL_Form = new WWWForm();
        Update_Achievement_State_URL_Form.AddField("uuid", GameInformation.UserUniqueID);
        Update_Achievement_State_URL_Form.AddField("achievementid", reward.AchievementID);

        WWWUtility wwwUtility = new WWWUtility();
        yield return (StartCoroutine(wwwUtility.CreateWWW(Update_Achievement_State_URL, Update_Achievement_State_URL_Form, (string EchoData) =>
        {
            try
            {
                JSONNode json = JSON.Parse(EchoData);

                int retCode = json["UpdateCharacterAchievement"]["retCode"].AsInt;
                if (retCode < 1)
                {
                    return new Exception(wwwUtility.ErrorString(retCode));
                }

                GameInformation.PlayerGold = json["UpdateCharacterAchievement"]["PlayerGold"].AsInt;
                initializeCurrencies();
                return null;
            }
            catch (Exception ex)
            {
                return ex;
            }
        })));

        yield break;

        WWW Update_Achievement_State_post = new WWW(Update_Achievement_State_URL, Update_Achievement_State_URL_Form);

        if (Update_Achievement_State_post.error != null)
        {
            yield return (StartCoroutine(UpdateAchievementState(reward)));
        }
        else
        {
            LoadingWindowScreen loadingWindowScreen =
            UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loadingWindowScreen != null)
            {
                loadingWindowScreen.OnBack();
            }

            if (Update_Achievement_State_post.text == "err")
            {
                yield break;
            }

            GameInformation.PlayerGold = int.Parse(Update_Achievement_State_post.text);
            initializeCurrencies();
        }
    }

    /// <summary>
    /// Text state update. It rebuilds the hash from the key at call time instead of using the code
    /// stored in Show, then reads the whole reply as the new gold total: "2500" sets gold to 2500.
    /// A reply of "err" returns without changing anything, and a transport error retries through
    /// the dispatcher.
    /// </summary>
    private IEnumerator OLD_UpdateAchievementState(AchievementReward reward)
    {
        string passcode = timerLoadingScreen.key_val;
        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

        string Update_Achievement_State_URL = "https://www.gamestudio.example/DatabasePhp/Achievement/Update_Character_Achievement/Update_Character_Achievement.php";

        WWWForm Update_Achievement_State_URL_Form = new WWWForm();
        Update_Achievement_State_URL_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        Update_Achievement_State_URL_Form.AddField("chargen", GameInformation.CharacterPlayer);
        Update_Achievement_State_URL_Form.AddField("codec", code);
        Update_Achievement_State_URL_Form.AddField("achievementid", reward.AchievementID);

        WWW Update_Achievement_State_post = new WWW(Update_Achievement_State_URL, Update_Achievement_State_URL_Form);
        yield return Update_Achievement_State_post.Get;

        if (Update_Achievement_State_post.error != null)
        {
            yield return (StartCoroutine(UpdateAchievementState(reward)));
        }
        else
        {
            LoadingWindowScreen loadingWindowScreen =
            UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loadingWindowScreen != null)
            {
                loadingWindowScreen.OnBack();
            }

            if (Update_Achievement_State_post.text == "err")
            {
                yield break;
            }

            GameInformation.PlayerGold = int.Parse(Update_Achievement_State_post.text);
            initializeCurrencies();
        }
    }

    /// <summary>
    /// Opens the obtain panel and copies each slot's reward enum to the panel's matching enum. An
    /// EMPTY slot leaves the panel's enum as it was. It then fills messages and icons for one, two
    /// or three slots.
    /// </summary>
    private void OpenObtainScreen(AchievementReward reward)
    {
        UIScreenManager.Instance.Show("ObtainPanel");

        ObtainScreen obtainScreen =
        UIScreenManager.Instance.GetActiveScreen("ObtainPanel") as ObtainScreen;

        if (reward.RewardTypeEnum == AchievementReward.RewardType.GOLD)
        {
            obtainScreen.RewardTypeEnum = ObtainScreen.RewardType.GOLD;
        }
        else if (reward.RewardTypeEnum == AchievementReward.RewardType.GEM)
        {
            obtainScreen.RewardTypeEnum = ObtainScreen.RewardType.GEM;
        }
        else if (reward.RewardTypeEnum == AchievementReward.RewardType.COMPANION)
        {
            obtainScreen.RewardTypeEnum = ObtainScreen.RewardType.COMPANION;
        }
        else if (reward.RewardTypeEnum == AchievementReward.RewardType.CONSUMABLES)
        {
            obtainScreen.RewardTypeEnum = ObtainScreen.RewardType.CONSUMABLES;
        }
        else if (reward.RewardTypeEnum == AchievementReward.RewardType.WEAPON)
        {
            obtainScreen.RewardTypeEnum = ObtainScreen.RewardType.WEAPON;
        }
        else if (reward.RewardTypeEnum == AchievementReward.RewardType.ARMOR)
        {
            obtainScreen.RewardTypeEnum = ObtainScreen.RewardType.ARMOR;
        }
        else if (reward.RewardTypeEnum == AchievementReward.RewardType.EXP)
        {
            obtainScreen.RewardTypeEnum = ObtainScreen.RewardType.EXP;
        }
        else if (reward.RewardTypeEnum == AchievementReward.RewardType.FRAGMENT)
        {
            obtainScreen.RewardTypeEnum = ObtainScreen.RewardType.FRAGMENT;
        }
        else if (reward.RewardTypeEnum == AchievementReward.RewardType.MATERIAL)
        {
            obtainScreen.RewardTypeEnum = ObtainScreen.RewardType.MATERIAL;
        }
        else if (reward.RewardTypeEnum == AchievementReward.RewardType.STAMINA)
        {
            obtainScreen.RewardTypeEnum = ObtainScreen.RewardType.STAMINA;
        }

        if (reward.RewardTypeEnum2 == AchievementReward.RewardType2.GOLD)
        {
            obtainScreen.RewardTypeEnum2 = ObtainScreen.RewardType2.GOLD;
        }
        else if (reward.RewardTypeEnum2 == AchievementReward.RewardType2.GEM)
        {
            obtainScreen.RewardTypeEnum2 = ObtainScreen.RewardType2.GEM;
        }
        else if (reward.RewardTypeEnum2 == AchievementReward.RewardType2.COMPANION)
        {
            obtainScreen.RewardTypeEnum2 = ObtainScreen.RewardType2.COMPANION;
        }
        else if (reward.RewardTypeEnum2 == AchievementReward.RewardType2.CONSUMABLES)
        {
            obtainScreen.RewardTypeEnum2 = ObtainScreen.RewardType2.CONSUMABLES;
        }
        else if (reward.RewardTypeEnum2 == AchievementReward.RewardType2.WEAPON)
        {
            obtainScreen.RewardTypeEnum2 = ObtainScreen.RewardType2.WEAPON;
        }
        else if (reward.RewardTypeEnum2 == AchievementReward.RewardType2.ARMOR)
        {
            obtainScreen.RewardTypeEnum2 = ObtainScreen.RewardType2.ARMOR;
        }
        else if (reward.RewardTypeEnum2 == AchievementReward.RewardType2.EXP)
        {
            obtainScreen.RewardTypeEnum2 = ObtainScreen.RewardType2.EXP;
        }
        else if (reward.RewardTypeEnum2 == AchievementReward.RewardType2.FRAGMENT)
        {
            obtainScreen.RewardTypeEnum2 = ObtainScreen.RewardType2.FRAGMENT;
        }
        else if (reward.RewardTypeEnum2 == AchievementReward.RewardType2.MATERIAL)
        {
            obtainScreen.RewardTypeEnum2 = ObtainScreen.RewardType2.MATERIAL;
        }
        else if (reward.RewardTypeEnum2 == AchievementReward.RewardType2.STAMINA)
        {
            obtainScreen.RewardTypeEnum2 = ObtainScreen.RewardType2.STAMINA;
        }

        if (reward.RewardTypeEnum3 == AchievementReward.RewardType3.GOLD)
        {
            obtainScreen.RewardTypeEnum3 = ObtainScreen.RewardType3.GOLD;
        }
        else if (reward.RewardTypeEnum3 == AchievementReward.RewardType3.GEM)
        {
            obtainScreen.RewardTypeEnum3 = ObtainScreen.RewardType3.GEM;
        }
        else if (reward.RewardTypeEnum3 == AchievementReward.RewardType3.COMPANION)
        {
            obtainScreen.RewardTypeEnum3 = ObtainScreen.RewardType3.COMPANION;
        }
        else if (reward.RewardTypeEnum3 == AchievementReward.RewardType3.CONSUMABLES)
        {
            obtainScreen.RewardTypeEnum3 = ObtainScreen.RewardType3.CONSUMABLES;
        }
        else if (reward.RewardTypeEnum3 == AchievementReward.RewardType3.WEAPON)
        {
            obtainScreen.RewardTypeEnum3 = ObtainScreen.RewardType3.WEAPON;
        }
        else if (reward.RewardTypeEnum3 == AchievementReward.RewardType3.ARMOR)
        {
            obtainScreen.RewardTypeEnum3 = ObtainScreen.RewardType3.ARMOR;
        }
        else if (reward.RewardTypeEnum3 == AchievementReward.RewardType3.EXP)
        {
            obtainScreen.RewardTypeEnum3 = ObtainScreen.RewardType3.EXP;
        }
        else if (reward.RewardTypeEnum3 == AchievementReward.RewardType3.FRAGMENT)
        {
            obtainScreen.RewardTypeEnum3 = ObtainScreen.RewardType3.FRAGMENT;
        }
        else if (reward.RewardTypeEnum3 == AchievementReward.RewardType3.MATERIAL)
        {
            obtainScreen.RewardTypeEnum3 = ObtainScreen.RewardType3.MATERIAL;
        }
        else if (reward.RewardTypeEnum3 == AchievementReward.RewardType3.STAMINA)
        {
            obtainScreen.RewardTypeEnum3 = ObtainScreen.RewardType3.STAMINA;
        }

        // The number of slots comes from which enums are EMPTY. All three non-empty fill three.
        // The first two non-empty fill two. Every other combination fills the first slot alone,
        // including a case where only the second slot is EMPTY.
        if (reward.RewardTypeEnum != AchievementReward.RewardType.EMPTY
            && reward.RewardTypeEnum2 != AchievementReward.RewardType2.EMPTY
                && reward.RewardTypeEnum3 != AchievementReward.RewardType3.EMPTY)
        {
            obtainScreen.ResetMessages();
            obtainScreen.InitializeMessage(reward.Amount, reward.RewardName);
            obtainScreen.InitializeMessage2(reward.Amount2, reward.RewardName2);
            obtainScreen.InitializeMessage3(reward.Amount3, reward.RewardName3);

            obtainScreen.ResetIcons();
            obtainScreen.InitializeIcon(reward.RewardCategory, reward.RewardStar, reward.RewardReqLevel);
            obtainScreen.InitializeIcon2(reward.RewardCategory2, reward.RewardStar2, reward.RewardReqLevel2);
            obtainScreen.InitializeIcon3(reward.RewardCategory3, reward.RewardStar3, reward.RewardReqLevel3);
        }
        else if (reward.RewardTypeEnum != AchievementReward.RewardType.EMPTY
            && reward.RewardTypeEnum2 != AchievementReward.RewardType2.EMPTY)
        {
            obtainScreen.ResetMessages();
            obtainScreen.InitializeMessage(reward.Amount, reward.RewardName);
            obtainScreen.InitializeMessage2(reward.Amount2, reward.RewardName2);

            obtainScreen.ResetIcons();
            obtainScreen.InitializeIcon(reward.RewardCategory, reward.RewardStar, reward.RewardReqLevel);
            obtainScreen.InitializeIcon2(reward.RewardCategory2, reward.RewardStar2, reward.RewardReqLevel2);

        }
        else
        {
            obtainScreen.ResetMessages();
            obtainScreen.ResetIcons();
            obtainScreen.InitializeMessage(reward.Amount, reward.RewardName);
            obtainScreen.InitializeIcon(reward.RewardCategory, reward.RewardStar, reward.RewardReqLevel);
        }
    }

    /// <summary>
    /// Switches to the All filter unless it is already active. It makes this button blue and the
    /// other grey, resets paging and scroll, and requests previousCategorySet without the
    /// unachieved flag. The tap sound plays only when the filter actually changes, unlike in
    /// OnUnachievedButtonClick.
    /// </summary>
    public void OnAllButtonClick(Image image)
    {
        if (isAllButtonTabActive)
        {
            return;
        }
        isAllButtonTabActive = true;
        isUnachievedTabActive = false;

        SoundManager.Instance.PlaySFX("ButtonTap", loop: false);

        Image imgA = allButton.GetComponent<Image>();
        imgA.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion,
            "button blue 2");
        Image imgB = unachievedButton.GetComponent<Image>();
        imgB.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion,
            "button grey 2");

        resetAchievementNavigation();
        StartCoroutine(RefreshWindow());
        StartCoroutine(ServerFunction.Achievement.GetAchievements(previousCategorySet, false));
    }

    /// <summary>
    /// Mirrors OnAllButtonClick for the Unachieved filter and requests previousCategorySet with the
    /// unachieved flag set. The tap sound plays before the early return.
    /// </summary>
    public void OnUnachievedButtonClick(Image image)
    {
        SoundManager.Instance.PlaySFX("ButtonTap", loop: false);

        if (isUnachievedTabActive)
        {
            return;
        }
        isAllButtonTabActive = false;
        isUnachievedTabActive = true;

        Image imgA = unachievedButton.transform.GetComponent<Image>();
        imgA.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion,
            "button blue 2");
        Image imgB = allButton.transform.GetComponent<Image>();
        imgB.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion,
            "button grey 2");

        resetAchievementNavigation();
        StartCoroutine(RefreshWindow());
        StartCoroutine(ServerFunction.Achievement.GetAchievements(previousCategorySet, true));
    }

    /// <summary>
    /// Also called directly by the Go button for type 1 and by the world-map button. With the
    /// weapon slot empty it does nothing. Outside a battle area it sets the world-map location,
    /// closes the chat box, picks the world map as the target scene and stores the unlocked stage
    /// as the temporary stage. The LoadingScreen scene is loaded in both of the remaining cases.
    /// </summary>
    void OnTriggerEnter()
    {
        if (EquipmentDataHandlerVer2.Instance.WeaponSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EMPTY)
        {
            return;
        }

        if (!GameInformation.InBattleArea)
        {
            GameInformation.Character_Location = "World Map";
            ChatUI.chatUi.OpenChatBox = false;
            GameInformation.ChangeToScene(GameInformation.EToScene.WORLDMAP);
            // The unlocked stage is stored as it is here, while GoToWorldMap stores stage - 1.
            GameInformation.TempStageNumber = GameInformation.ChangeStageAvail;
        }

        Application.LoadLevel("LoadingScreen");
    }

    void OnTriggerExit(Collider col)
    {
    }

    /// <summary>
    /// Sets the merchant shop main button state to Consumables, passes this screen to
    /// InitializeMerchantData and waits for it. It then closes the loading panel and this screen
    /// and opens the merchant and back panels.
    /// </summary>
    IEnumerator ShowMerchant()
    {
        InitializeData.Instance.MerchantShopMainButtonState = InitializeData.NPCMerchantShopMainButtonState.Consumables;
        yield return StartCoroutine(InitializeData.Instance.InitializeMerchantData(this));

        LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;

        if (loadingWindowScreen != null)
        {
            loadingWindowScreen.OnBack();
        }

        OnBack();
        UIScreenManager.Instance.Show("MerchantPanel");
        UIScreenManager.Instance.Show("BackPanel");
    }

    /// <summary>
    /// Routes on the row's AchievementType. Type 1 goes to the world map. Types 2, 10, 13 and 14
    /// open the blacksmith inventory, with an upgrade, advance or fusion sub-panel for 10, 13 and
    /// 14. Type 3 opens the merchant when online. Types 4-9 call the matching lobby HUD handler.
    /// Types 16, 24 and 25 open the arena with a mode flag. Types 26-35, except 30, go to a dungeon
    /// stage. Any other type does nothing.
    /// </summary>
    public void OnGoButtonClick(AchievementReward reward)
    {
        SoundManager.Instance.PlaySFXDontDestroy("ButtonTap", loop: false);

        // Fetched up front. Types 4-9 and the arena types dereference it, so they need
        // LobbyHUDPanel to be the active screen.
        LobbyHUDScreen lobbyHud = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;

        if (reward.AchievementType == 1)
        {
            OnTriggerEnter();
        }
        else if (reward.AchievementType == 2)
        {
            // This screen closes before the panels open. GetActiveScreen then returns the
            // inventory panel just shown, whose first child's Image and message overlay are turned
            // off.
            OnBack();
            UIScreenManager.Instance.Show("BlacksmithPanel");
            UIScreenManager.Instance.Show("InventorySystemPanel");
            UIScreenManager.Instance.Show("BackPanel");

            InventorySystemScreen iss = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
            iss.transform.GetChild(0).GetComponent<Image>().enabled = false;
            iss.MessageOverlay.gameObject.SetActive(false);
        }
        else if (reward.AchievementType == 3)
        {
            // OnBack runs before the connection check, so a tap while offline still closes this
            // screen without opening the merchant.
            OnBack();
            if (DatabaseChecker.Instance.IsStopConnectingToInternet
                || DatabaseChecker.Instance.IsStopConnectingToServer)
            {
                return;
            }
            UIScreenManager.Instance.Show("LoadingWindowPanel2");
            StartCoroutine(ShowMerchant());
        }
        else if (reward.AchievementType == 4)
        {
            OnBack();
            lobbyHud.OnItemMallButtonClick();
        }
        else if (reward.AchievementType == 5)
        {
            OnBack();
            lobbyHud.OnCompanionButtonClick();
        }
        else if (reward.AchievementType == 6)
        {
            OnBack();
            lobbyHud.OnInventoryClick();
        }
        else if (reward.AchievementType == 7)
        {
            OnBack();
            lobbyHud.OnSkillsButtonClick();
        }
        else if (reward.AchievementType == 8)
        {
            OnBack();
            lobbyHud.OnArenaButtonClick();
        }
        else if (reward.AchievementType == 9)
        {
            OnBack();
            lobbyHud.OnFriendButtonClick();
        }
        else if (reward.AchievementType == 10)
        {
            OnBack();
            UIScreenManager.Instance.Show("BlacksmithPanel");
            UIScreenManager.Instance.Show("InventorySystemPanel");
            UIScreenManager.Instance.Show("BackPanel");
            UIScreenManager.Instance.Show("BlacksmithUpgradeEquipmentPanel");
            InventorySystemScreen iss = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
            iss.MessageOverlay.gameObject.SetActive(false);
            iss.transform.GetChild(0).GetComponent<Image>().enabled = false;
        }

        else if (reward.AchievementType == 13)
        {
            OnBack();
            UIScreenManager.Instance.Show("BlacksmithPanel");
            UIScreenManager.Instance.Show("InventorySystemPanel");
            UIScreenManager.Instance.Show("BackPanel");
            UIScreenManager.Instance.Show("BlacksmithAdvancePanel");
            InventorySystemScreen iss = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
            iss.MessageOverlay.gameObject.SetActive(false);
            iss.transform.GetChild(0).GetComponent<Image>().enabled = false;
        }
        else if (reward.AchievementType == 14)
        {
            OnBack();
            UIScreenManager.Instance.Show("BlacksmithPanel");
            UIScreenManager.Instance.Show("InventorySystemPanel");
            UIScreenManager.Instance.Show("BackPanel");
            UIScreenManager.Instance.Show("BlacksmithFusionSystemPanel");
            InventorySystemScreen iss = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
            iss.MessageOverlay.gameObject.SetActive(false);
            iss.transform.GetChild(0).GetComponent<Image>().enabled = false;
        }
        else if (reward.AchievementType == 16)
        {
            //Arena AiVsAi
            if (!GameInformation.IsLobbyFirstTutorialDone ||
                (!GameInformation.IsUpgradeEquipmentTutorialDone && GameInformation.ChangeStageAvail <= 2) ||
                (!GameInformation.IsInventoryTutorialDone && GameInformation.IsUpgradeEquipmentTutorialDone) ||
                (GameInformation.IsInventoryTutorialDone && !GameInformation.IsCompanionEquipTutorialDone) ||
                (GameInformation.IsCompanionEquipTutorialDone && !GameInformation.IsCompanionStrengthenTutorialDone))
            {
                // Returns silently while any step in this tutorial chain is still pending. For
                // example, a finished inventory tutorial with an unfinished companion equip
                // tutorial stops here.
                return;
            }
            // Needs level 20 or higher and an equipped weapon. A missing weapon shows a top
            // notification, hides it after 5 seconds and keeps this screen open. A level below 20
            // shows an error panel instead.
            if (GameInformation.PlayerLevel >= 20)
            {
                if (EquipmentDataHandlerVer2.Instance.WeaponSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EMPTY)
                {
                    TopNotificationManager.Instance.TopNotificationPanel.Initialize(Localization.Localize("No Weapon Equipped!"));
                    TopNotificationManager.Instance.TopNotificationPanel.ShowTopNotification();
                    TopNotificationManager.Instance.TopNotificationPanel.HideTopNotification(5f);
                    return;
                }
                OnBack();
                lobbyHud.HudContainer.gameObject.SetActive(false);
                UIScreenManager.Instance.Show("ArenaPanel");
                ArenaScreen arenaScreen = UIScreenManager.Instance.GetActiveScreen("ArenaPanel") as ArenaScreen;
                arenaScreen.isFromAchievementAiVsAi = true;
            }
            else
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel");
                DynamicErrorScreen dynamicErrorScreen =
                UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                dynamicErrorScreen.InitializeMessage(Localization.Localize("Only players level 20 and above can use this feature."));
            }
        }
        else if (reward.AchievementType == 24)
        {
            //Arena Comp Brawl Mode
            if (!GameInformation.IsLobbyFirstTutorialDone ||
                (!GameInformation.IsUpgradeEquipmentTutorialDone && GameInformation.ChangeStageAvail <= 2) ||
                (!GameInformation.IsInventoryTutorialDone && GameInformation.IsUpgradeEquipmentTutorialDone) ||
                (GameInformation.IsInventoryTutorialDone && !GameInformation.IsCompanionEquipTutorialDone) ||
                (GameInformation.IsCompanionEquipTutorialDone && !GameInformation.IsCompanionStrengthenTutorialDone))
            {
                // Same tutorial, level and weapon gates as the AiVsAi case. Only the flag set on
                // the arena screen differs, and here the screen is checked for null first.
                return;
            }

            if (GameInformation.PlayerLevel >= 20)
            {
                if (EquipmentDataHandlerVer2.Instance.WeaponSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EMPTY)
                {
                    TopNotificationManager.Instance.TopNotificationPanel.Initialize(Localization.Localize("No Weapon Equipped!"));
                    TopNotificationManager.Instance.TopNotificationPanel.ShowTopNotification();
                    TopNotificationManager.Instance.TopNotificationPanel.HideTopNotification(5f);
                    return;
                }
                OnBack();
                lobbyHud.HudContainer.gameObject.SetActive(false);
                UIScreenManager.Instance.Show("ArenaPanel");
                ArenaScreen arenaScreen = UIScreenManager.Instance.GetActiveScreen("ArenaPanel") as ArenaScreen;
                if (arenaScreen != null)
                {
                    arenaScreen.isFromAchievementCompBrawlMode = true;
                }
            }
            else
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel");
                DynamicErrorScreen dynamicErrorScreen =
                UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                dynamicErrorScreen.InitializeMessage(Localization.Localize("Only players level 20 and above can use this feature."));
            }
        }
        else if (reward.AchievementType == 25)
        {
            //Arena Team Battle Mode
            if (!GameInformation.IsLobbyFirstTutorialDone ||
                (!GameInformation.IsUpgradeEquipmentTutorialDone && GameInformation.ChangeStageAvail <= 2) ||
                (!GameInformation.IsInventoryTutorialDone && GameInformation.IsUpgradeEquipmentTutorialDone) ||
                (GameInformation.IsInventoryTutorialDone && !GameInformation.IsCompanionEquipTutorialDone) ||
                (GameInformation.IsCompanionEquipTutorialDone && !GameInformation.IsCompanionStrengthenTutorialDone))
            {
                // Same gates again; this case sets the team battle flag on the arena screen.
                return;
            }

            if (GameInformation.PlayerLevel >= 20)
            {
                if (EquipmentDataHandlerVer2.Instance.WeaponSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EMPTY)
                {
                    TopNotificationManager.Instance.TopNotificationPanel.Initialize(Localization.Localize("No Weapon Equipped!"));
                    TopNotificationManager.Instance.TopNotificationPanel.ShowTopNotification();
                    TopNotificationManager.Instance.TopNotificationPanel.HideTopNotification(5f);
                    return;
                }
                OnBack();
                lobbyHud.HudContainer.gameObject.SetActive(false);
                UIScreenManager.Instance.Show("ArenaPanel");
                ArenaScreen arenaScreen = UIScreenManager.Instance.GetActiveScreen("ArenaPanel") as ArenaScreen;
                if (arenaScreen != null)
                {
                    arenaScreen.isFromAchievementTeamBattleMode = true;
                }
            }
            else
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel");
                DynamicErrorScreen dynamicErrorScreen =
                UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                dynamicErrorScreen.InitializeMessage(Localization.Localize("Only players level 20 and above can use this feature."));
            }
        }
        else if (reward.AchievementType == 26)
        {
            // Each dungeon type passes the first stage of its group, 15 stages apart: 26 gives 1,
            // 27 gives 16, and so on up to 35, which gives 121.
            GoToWorldMap(1);
        }
        else if (reward.AchievementType == 27)
        {
            GoToWorldMap(16);
        }
        else if (reward.AchievementType == 28)
        {
            GoToWorldMap(31);
        }
        else if (reward.AchievementType == 29)
        {
            GoToWorldMap(46);
        }
        else if (reward.AchievementType == 31)
        {
            GoToWorldMap(61);
        }
        else if (reward.AchievementType == 32)
        {
            GoToWorldMap(76);
        }
        else if (reward.AchievementType == 33)
        {
            GoToWorldMap(91);
        }
        else if (reward.AchievementType == 34)
        {
            GoToWorldMap(106);
        }
        else if (reward.AchievementType == 35)
        {
            GoToWorldMap(121);
        }
    }

    /// <summary>
    /// Negative stages are ignored. A stage up to ChangeStageAvail is stored as a zero-based
    /// TempStageNumber, so 16 becomes 15, before the LoadingScreen scene loads. A higher stage
    /// shows the not-unlocked message and stays on this screen.
    /// </summary>
    public void GoToWorldMap(int stage)
    {
        if (stage < 0)
        {
            return;
        }
        if (stage <= GameInformation.ChangeStageAvail)
        {
            GameInformation.Character_Location = "World Map";
            ChatUI.chatUi.OpenChatBox = false;
            GameInformation.ChangeToScene(GameInformation.EToScene.WORLDMAP);
            GameInformation.TempStageNumber = stage - 1;
            Application.LoadLevel("LoadingScreen");
        }
        else
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen dynamicErrorScreen =
            UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            dynamicErrorScreen.InitializeMessage("Your haven't unlocked the dungeon required yet");
        }
    }

    public void OnCAItemMallButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", loop: false);
    }

    /// <summary>
    /// Goes through OnTriggerEnter, so the same weapon check applies here.
    /// </summary>
    public void OnCAWorldMapButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", loop: false);

        OnTriggerEnter();
    }

    /// <summary>
    /// Closes this screen and also hides the companion achievement selection panel.
    /// </summary>
    public void OnBackButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", loop: false);

        OnBack();
        companionAchievementSelectionPanel.SetActive(false);
    }

    /// <summary>
    /// Hides the captain and passes the tap to the lobby HUD's purchase handler. Nothing happens
    /// when the lobby HUD is not the active screen. The gem and stamina handlers below follow the
    /// same pattern.
    /// </summary>
    public void OnGoldPlusButtonClick()
    {
        LobbyHUDScreen lobbyHud = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;

        if (lobbyHud != null)
        {
            HideCaptain();
            lobbyHud.OnGoldPlusButtonClick();
        }
    }

    public void OnGemPlusButtonClick()
    {
        LobbyHUDScreen lobbyHud = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;

        if (lobbyHud != null)
        {
            HideCaptain();
            lobbyHud.OnGemPlusButtonClick();
        }
    }

    public void OnStaminaPlusButtonClick()
    {
        LobbyHUDScreen lobbyHud = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;

        if (lobbyHud != null)
        {
            HideCaptain();
            lobbyHud.OnStaminaPlusButtonClick();
        }
    }

    public void OnMailButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", loop: false);
    }

    /// <summary>
    /// Plays the tap sound and opens the settings panel over this screen without closing it.
    /// </summary>
    public void OnSettingsButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", loop: false);
        UIScreenManager.Instance.Show("SettingsPanel");
    }
}
