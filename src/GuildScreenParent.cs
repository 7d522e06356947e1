/*
 * Base for guild screens, sharing currency labels, guild search, navigation buttons and loading of
 * a guild's data. GetGuildInfomation is the central path. It shows a loading window, makes sure
 * the guild panel is open and fetches the guild from the server. It hands the reply to a
 * delimited-text parser or a JSON parser, chosen by ReadOnlyValue.LocalServer. The parser writes
 * every field into the guild screen's m_DataScreen, picks the guild status and redraws. Most
 * buttons first hide the detail panel's slot animation, then open another panel.
 */
using System;
using System.Collections;
using static ServerFunction;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;


public abstract class GuildScreenParent : ActiveScreen
{
    [Header("PlayerData")]
    public Text m_GoldLabel;
    public Text m_GemLabel;
    public Text m_StaminaLabel;

    [Header("Guild Search")]
    public InputField m_inputField;

    /// <summary>
    /// When set, going back reloads the lobby's companion equipment before this screen closes.
    /// </summary>
    [HideInInspector]
    public bool CompanionInfo;
    
    [SerializeField]
    private Image m_MailImage;
    public Image MailImage { get { return m_MailImage; } set { m_MailImage = value; } }
    [SerializeField]
    private GameObject m_MailAnim;
    public GameObject MailAnim { get { return m_MailAnim; } set { m_MailAnim = value; } }
    
    /// <summary>
    /// Each child Text's content is used as a localization key and replaced by its translation.
    /// GetComponentsInChildren skips inactive children by default, so texts on objects inactive at
    /// Awake are not translated.
    /// </summary>
    private void Awake()
    {
        Array.ForEach(GetComponentsInChildren<Text>(), x => x.text = Localization.Localize(x.text));
    }
    
    /// <summary>
    /// Plays the tap sound. With CompanionInfo set, closing is left to ReleaseCompanionData, which
    /// closes after its reload finishes.
    /// </summary>
    public override void OnBack()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");

        if (CompanionInfo)
            StartCoroutine(ReleaseCompanionData());
        else
            base.OnBack();
    }
    
    /// <summary>
    /// Closes directly through ActiveScreen.OnBack, with no sound and no companion reload.
    /// </summary>
    public virtual void BackButtonClick()
    {
        base.OnBack();
    }

    public void OnSearchButtonClick()
    {
        GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();

        if(guildScreen != null)
        {
            // The slot animation is hidden only while the detail panel's second event object is
            // active.
            if (guildScreen.m_DataScreen.detailContent.g_GuildEventObejct[1].gameObject.activeSelf == true)
            {
                guildScreen.m_DataScreen.detailContent.SlotAnim.SetActive(false);
            }
        }

        SoundManager.Instance.PlaySFX("ButtonTap");

        // An empty search does nothing beyond the sound and the animation change above.
        if (string.IsNullOrEmpty(m_inputField.text))
            return;

        GuildScreenController.g_TabButtonActive = true;

        // The info and member requests run side by side. Clearing the field afterwards does not
        // affect them, because the name was already passed as an argument.
        StartCoroutine(GetGuildInfomation(m_inputField.text));
        StartCoroutine(GetGuildPlayerData(m_inputField.text));
        m_inputField.text = string.Empty;
    }

    /// <summary>
    /// Copies the current gold, gem and stamina values into the labels. The labels do not update
    /// again until this runs again.
    /// </summary>
    public void OnInitialized()
    {
        m_GoldLabel.text = GameInformation.PlayerGold.ToString();
        m_GemLabel.text = GameInformation.PlayerGem.ToString();
        m_StaminaLabel.text = GameInformation.PlayerStamina.ToString();
    }


    /// <summary>
    /// Closes the loading window only if the screen manager still reports it as active.
    /// </summary>
    private void LoadingWindowClose()
    {
        LoadingWindowScreen loadingWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;

        if (loadingWindow != null)
        {
            loadingWindow.OnBack();
        }
    }

    /// <summary>
    /// Both parsers close the loading window opened here once their fields are applied.
    /// </summary>
    public IEnumerator GetGuildInfomation(string GuildName, bool Show = true)
    {
        UIScreenManager.Instance.Show("LoadingWindowPanel2");

        GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen("GuildPanel") as GuildScreenController;

        if (guildScreen == null)
        {
            // The guild panel is opened from the lobby bundle when it is not yet active, then
            // looked up again, so the parsed data always has a screen to land in.
            UIScreenManager.Instance.Show("GuildPanel", "https://assets.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion);
            guildScreen = UIScreenManager.Instance.GetActiveScreen("GuildPanel") as GuildScreenController;
        }

        // Handles the text reply. The part before the first '$' holds 22 '@'-separated fields in a
        // fixed order, from index 0 (name) to 21 (rank). The part after it lists alliance names
        // separated by '@'.
        Action<string> OLD_Action = (DATA) =>
        {
            string[] GetGuildInfomationData = DATA.Split('$')[0].Split('@');

            guildScreen.m_DataScreen.m_GuildName = GetGuildInfomationData[0];

            guildScreen.m_DataScreen.m_binaryData = GetGuildInfomationData[1];
            // int.Parse throws on a non-numeric field, which stops the callback with the earlier
            // fields already written.
            guildScreen.m_DataScreen.m_Width = int.Parse(GetGuildInfomationData[2]);
            guildScreen.m_DataScreen.m_Height = int.Parse(GetGuildInfomationData[3]);
            guildScreen.m_DataScreen.m_Format = int.Parse(GetGuildInfomationData[4]);

            guildScreen.m_DataScreen.m_MasterName = GetGuildInfomationData[5];
            guildScreen.m_DataScreen.m_Gold = int.Parse(GetGuildInfomationData[6]);
            guildScreen.m_DataScreen.m_PeopleCount = int.Parse(GetGuildInfomationData[7]);

            guildScreen.m_DataScreen.m_GuildPoint = int.Parse(GetGuildInfomationData[8]);
            guildScreen.m_DataScreen.m_GuildEXP = int.Parse(GetGuildInfomationData[9]);

            guildScreen.m_DataScreen.m_Wins = int.Parse(GetGuildInfomationData[10]);
            guildScreen.m_DataScreen.m_Lose = int.Parse(GetGuildInfomationData[11]);
            guildScreen.m_DataScreen.m_Draw = int.Parse(GetGuildInfomationData[12]);

            guildScreen.m_DataScreen.m_GuildIntroduce = GetGuildInfomationData[13];
            guildScreen.m_DataScreen.m_BuffID = int.Parse(GetGuildInfomationData[14]);
            guildScreen.m_DataScreen.m_Level = int.Parse(GetGuildInfomationData[15]);

            // Only "1" and "0" are mapped; any other value leaves the previous join condition in
            // place.
            switch (GetGuildInfomationData[16])
            {
                case "1":
                    guildScreen.m_DataScreen.m_JoinCondition = GuildDataScreen.eJoinCondition.Free;
                    break;
                case "0":
                    guildScreen.m_DataScreen.m_JoinCondition = GuildDataScreen.eJoinCondition.Limit;
                    break;
            }

            guildScreen.m_DataScreen.m_Yesterday_attendanceCount = int.Parse(GetGuildInfomationData[17]);
            guildScreen.m_DataScreen.m_attendanceCount = int.Parse(GetGuildInfomationData[18]);

            // A field of "1" stores false and anything else stores true; the siege flag below uses
            // the same mapping.
            guildScreen.m_DataScreen.Wars_Status = GetGuildInfomationData[19] == "1" ? false : true;
            guildScreen.m_DataScreen.Siege_Status = GetGuildInfomationData[20] == "1" ? false : true;
            guildScreen.m_DataScreen.m_GuildRanking = int.Parse(GetGuildInfomationData[21]);

            // A player without a guild gets NoGuild, and a guild other than theirs gets
            // OtherGuild. Both cases reset the detail panel to event 0, while the player's own
            // guild keeps its current event.
            if (string.IsNullOrEmpty(GameInformation.GuildNames))
            {
                guildScreen.m_DataScreen.m_GuildStatus = GuildDataScreen.eGuildStatus.NoGuild;
                guildScreen.m_DataScreen.detailContent.OnEventButtonClick(0);
            }
            else if (GetGuildInfomationData[0] == GameInformation.GuildNames)
            {
                guildScreen.m_DataScreen.m_GuildStatus = GuildDataScreen.eGuildStatus.MyGuild;
            }
            else
            {
                guildScreen.m_DataScreen.m_GuildStatus = GuildDataScreen.eGuildStatus.OtherGuild;
                guildScreen.m_DataScreen.detailContent.OnEventButtonClick(0);
            }

            // All fields must be set before ViewReset and SetText, which draw from them.
            guildScreen.ViewReset(0);
            guildScreen.m_DataScreen.SetText();
            guildScreen.BackgroundImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/uiprefabbundle2",
               GameInformation.uiPrefabBundleVersion2, "InfomationBackground");
            LoadingWindowClose();

            // Alliance names are read only for the player's own guild. They are appended to what
            // the list already holds, because nothing here clears it.
            if (GetGuildInfomationData[0] == GameInformation.GuildNames)
            {
                if (!string.IsNullOrEmpty(DATA.Split('$')[1]))
                {
                    string[] GuildAllianceNames = DATA.Split('$')[1].Split('@');

                    guildScreen.m_DataScreen.m_GuildAllianceNames.AddRange(GuildAllianceNames);
                    // Empty names are dropped: "Bears@@Owls" splits into Bears, "" and Owls, which
                    // leaves Bears and Owls.
                    if (guildScreen.m_DataScreen.m_GuildAllianceNames.FindIndex(string.IsNullOrEmpty) != -1)
                        guildScreen.m_DataScreen.m_GuildAllianceNames.RemoveAll(string.IsNullOrEmpty);

                }
            }
        };

        // Handles the JSON reply. It reads the same fields by name from
        // getGuildInfo.guildInformation and the alliances from
        // getGuildInfo.guildAllianceInformation.
        Action<string> renew_Action = (DATA) =>
        {
            JSONNode OBJData = JSON.Parse(DATA);

            JSONNode now_guildInformationOBJData = OBJData["getGuildInfo"]["guildInformation"];
            var GetGuildInfomationData = DATA.Split('$')[0].Split('@');

            guildScreen.m_DataScreen.m_GuildName = now_guildInformationOBJData["Guild_Name"].ToString();

            guildScreen.m_DataScreen.m_binaryData = now_guildInformationOBJData["Guild_Binary_Data"].ToString();
            guildScreen.m_DataScreen.m_Width = now_guildInformationOBJData["Guild_Image_Width"].AsInt;
            guildScreen.m_DataScreen.m_Height = now_guildInformationOBJData["Guild_Image_Height"].AsInt;
            guildScreen.m_DataScreen.m_Format = now_guildInformationOBJData["Guild_Image_Format"].AsInt;

            guildScreen.m_DataScreen.m_MasterName = now_guildInformationOBJData["Guild_Master_Name"].ToString();
            guildScreen.m_DataScreen.m_Gold = now_guildInformationOBJData["Guild_Gold"].AsInt;
            guildScreen.m_DataScreen.m_PeopleCount = now_guildInformationOBJData["Guild_Player"].AsInt;

            guildScreen.m_DataScreen.m_GuildPoint = now_guildInformationOBJData["Guild_Score"].AsInt;
            guildScreen.m_DataScreen.m_GuildEXP = now_guildInformationOBJData["Guild_Exp"].AsInt;

            guildScreen.m_DataScreen.m_Wins = now_guildInformationOBJData["Guild_Total_Win"].AsInt;
            guildScreen.m_DataScreen.m_Lose = now_guildInformationOBJData["Guild_Total_Lost"].AsInt;
            guildScreen.m_DataScreen.m_Draw = now_guildInformationOBJData["Guild_Total_Tie"].AsInt;

            guildScreen.m_DataScreen.m_GuildIntroduce = now_guildInformationOBJData["Guild_Introduce"].ToString();
            guildScreen.m_DataScreen.m_BuffID = now_guildInformationOBJData["Guild_Buff_ID"].AsInt;
            guildScreen.m_DataScreen.m_Level = now_guildInformationOBJData["Guild_Level"].AsInt;
            // As in the text parser, only 1 and 0 change the join condition.
            switch (now_guildInformationOBJData["Join_Way"].AsInt)
            {
                case 1:
                    guildScreen.m_DataScreen.m_JoinCondition = GuildDataScreen.eJoinCondition.Free;
                    break;
                case 0:
                    guildScreen.m_DataScreen.m_JoinCondition = GuildDataScreen.eJoinCondition.Limit;
                    break;
            }
            guildScreen.m_DataScreen.m_Yesterday_attendanceCount = now_guildInformationOBJData["Yesterday_Attendance_Player"].AsInt;
            guildScreen.m_DataScreen.m_attendanceCount = now_guildInformationOBJData["Today_Attendance_Player"].AsInt;

            // 1 stores false and any other number stores true, matching the text parser.
            guildScreen.m_DataScreen.Wars_Status = now_guildInformationOBJData["Wars_Status"].AsInt == 1 ? false : true;
            guildScreen.m_DataScreen.Siege_Status = now_guildInformationOBJData["Siege_Status"].AsInt == 1 ? false : true;
            guildScreen.m_DataScreen.m_GuildRanking = now_guildInformationOBJData["Guild_Rank"].AsInt;

            if (string.IsNullOrEmpty(GameInformation.GuildNames))
            {
                guildScreen.m_DataScreen.m_GuildStatus = GuildDataScreen.eGuildStatus.NoGuild;
                guildScreen.m_DataScreen.detailContent.OnEventButtonClick(0);
            }
            else if (now_guildInformationOBJData["Guild_Name"].ToString() == GameInformation.GuildNames)
            {
                guildScreen.m_DataScreen.m_GuildStatus = GuildDataScreen.eGuildStatus.MyGuild;
            }
            else
            {
                guildScreen.m_DataScreen.m_GuildStatus = GuildDataScreen.eGuildStatus.OtherGuild;
                guildScreen.m_DataScreen.detailContent.OnEventButtonClick(0);
            }

            guildScreen.ViewReset(0);
            guildScreen.m_DataScreen.SetText();
            guildScreen.BackgroundImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/uiprefabbundle2",
                GameInformation.uiPrefabBundleVersion2, "InfomationBackground");
            LoadingWindowClose();

            // Alliances are added only when that node exists and the guild is the player's own.
            // Each element is appended, and empty ones are removed afterwards.
            if (OBJData["getGuildInfo"]["guildAllianceInformation"] != null &&
            now_guildInformationOBJData["Guild_Name"].ToString() == GameInformation.GuildNames)
            {
                for (var i = 0; i < OBJData["getGuildInfo"]["guildAllianceInformation"].Count; i++)
                {
                    guildScreen.m_DataScreen.m_GuildAllianceNames.Add
                        (OBJData["getGuildInfo"]["guildAllianceInformation"][i].ToString());
                }

                if (guildScreen.m_DataScreen.m_GuildAllianceNames.FindIndex(string.IsNullOrEmpty) != -1)
                    guildScreen.m_DataScreen.m_GuildAllianceNames.RemoveAll(string.IsNullOrEmpty);
            }
        };

        // LocalServer false selects the text parser and true selects the JSON one. The chosen
        // parser is passed to the server call as its reply callback.
        yield return StartCoroutine(ServerFunction.Guild.GuildData(GuildName, ReadOnlyValue.LocalServer == false ? OLD_Action : renew_Action));
        yield return null;
    }

    /// <summary>
    /// Wraps the server's member request so it runs as a coroutine hosted on this screen.
    /// </summary>
    public IEnumerator GetGuildPlayerData(string GuildName)
    {
        yield return StartCoroutine(ServerFunction.Guild.GetGuildPlayerData(GuildName));
    }

    /// <summary>
    /// Expects the lobby HUD panel to be active. It clears that panel's other-player flags and
    /// waits for the companion equipment to reload. Only then does it close this screen.
    /// </summary>
    public IEnumerator ReleaseCompanionData()
    {
        LobbyHUDScreen lobbyHUD = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        lobbyHUD.otherPlayerInfoClicked = false;
        lobbyHUD.otherPlayerPetClicked = false;
        yield return StartCoroutine(lobbyHUD.LoadCompanionEquipmentData());
        base.OnBack();
    }

    /// <summary>
    /// Turns a "year-month-day hour:minute:second" timestamp into a localized last-login text,
    /// measured against DateTime.Now in local time. Units are truncated. Over 30 days gives months
    /// (45 days → 1), over 7 gives weeks (10 days → 1), and 1 to 7 gives days. Below one day it
    /// gives hours if there is at least one, else minutes.
    /// </summary>
    public string DateCalculation(string Date)
    {
        var now = default(DateTime);
        now = DateTime.Now;
        string[] DataDivide = Date.Split(' ')[0].Split('-');
        string[] TimeDivide = Date.Split(' ')[1].Split(':');
        // Every part must be numeric and form a valid date; otherwise int.Parse or the DateTime
        // constructor throws.
        DateTime NowTime = new DateTime(int.Parse(DataDivide[0]), int.Parse(DataDivide[1]), int.Parse(DataDivide[2]), int.Parse(TimeDivide[0]), int.Parse(TimeDivide[1]), int.Parse(TimeDivide[2]));
        TimeSpan span = now - NowTime;

        int Day = (int)span.TotalDays;
        if (Day > 0)
        {
            if (Day > 30)
                return string.Format(Localization.Localize("LastLogin") + " : " + Localization.Localize("{0} months ago"), (Day / 30));
            else if (Day > 7)
                return string.Format(Localization.Localize("LastLogin") + " : " + Localization.Localize("{0} weeks ago"), (Day / 7));
            else
                return string.Format(Localization.Localize("LastLogin") + " : " + Localization.Localize("{0} days ago"), Day);
        }
        else
        {
            int hour = (int)span.TotalHours;
            if (hour > 0)
            {
                return string.Format(Localization.Localize("LastLogin") + " : " + Localization.Localize("{0} hours ago"), hour);
            }
            else
            {
                // Less than a minute gives 0. A timestamp later than now gives a negative span,
                // which ends here with a negative minute count.
                int minute = (int)span.TotalMinutes;
                return string.Format(Localization.Localize("LastLogin") + " : " + Localization.Localize("{0} minutes ago"), minute);
            }
        }
    }

    /// <summary>
    /// Opens the guild guide from the lobby bundle after hiding the slot animation.
    /// </summary>
    public void OnGuildGuideButtonClick()
    {
        GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();

        if (guildScreen != null)
        {

            if (guildScreen.m_DataScreen.detailContent.g_GuildEventObejct[1].gameObject.activeSelf == true)
            {
                guildScreen.m_DataScreen.detailContent.SlotAnim.SetActive(false);
            }

            // This runs whatever the check above found, so the animation is always hidden when the
            // guild screen is active.
            guildScreen.m_DataScreen.detailContent.SlotAnim.SetActive(false);
        }

        SoundManager.Instance.PlaySFX("ButtonTap");
        UIScreenManager.Instance.Show("GuildGuide", "https://assets.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion);
    }


    public void OnMailButtonClick()
    {
        GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();

        if (guildScreen != null)
        {
            if (guildScreen.m_DataScreen.detailContent.g_GuildEventObejct[1].gameObject.activeSelf == true)
            {
                guildScreen.m_DataScreen.detailContent.SlotAnim.SetActive(false);
            }
        }

        // If the no-guild screen is open, its in-game panel is hidden before the next panel opens.
        NoGuildScreen noGuildScreen = UIScreenManager.Instance.GetActiveScreen("NoGuildPanel") as NoGuildScreen;

        if (noGuildScreen != null)
        {
            noGuildScreen.NoInGameGuildPanel.SetActive(false);
        }

        SoundManager.Instance.PlaySFX("ButtonTap");
        UIScreenManager.Instance.Show("MailPanel");
    }


    public void OnSettingsButtonClick()
    {
        GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();

        if (guildScreen != null)
        {
            if (guildScreen.m_DataScreen.detailContent.g_GuildEventObejct[1].gameObject.activeSelf == true)
            {
                guildScreen.m_DataScreen.detailContent.SlotAnim.SetActive(false);
            }
        }

        // Same handling as the mail button before opening settings.
        NoGuildScreen noGuildScreen = UIScreenManager.Instance.GetActiveScreen("NoGuildPanel") as NoGuildScreen;

        if (noGuildScreen != null)
        {
            noGuildScreen.NoInGameGuildPanel.SetActive(false);
        }

        SoundManager.Instance.PlaySFX("ButtonTap");
        UIScreenManager.Instance.Show("SettingsPanel");
    }

    public void OnGoldPlusButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");

        // Until the first lobby tutorial is done, the button only plays its sound.
        if (!GameInformation.IsLobbyFirstTutorialDone)
            return;


        GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();

        if (guildScreen != null)
        {
            if (guildScreen.m_DataScreen.detailContent.g_GuildEventObejct[1].gameObject.activeSelf == true)
            {
                guildScreen.m_DataScreen.detailContent.SlotAnim.SetActive(false);
            }
        }

        // Opens the item mall from the IAP bundle on its resources tab. This button sets
        // resourcesOrderBy to 1, and the gem button sets 2.
        UIScreenManager.Instance.Show("ItemMallPanel",
            "https://assets.example/DatabasePhp/AssetBundles/NewVer3/iapassetbundle", GameInformation.IAPAssetBundleVersion);
        ItemMallScreen itemMallScreen = UIScreenManager.Instance.GetActiveScreen("ItemMallPanel") as ItemMallScreen;
        itemMallScreen.resourcesTabContainer.SetActive(true);
        itemMallScreen.isResourcesClick = true;
        itemMallScreen.resourcesOrderBy = 1;

        ChatUI.chatUi.hideChatUI = true;
    }

    public void OnGemPlusButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");

        if (!GameInformation.IsLobbyFirstTutorialDone)
            return;

        GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();

        if (guildScreen != null)
        {
            if (guildScreen.m_DataScreen.detailContent.g_GuildEventObejct[1].gameObject.activeSelf == true)
            {
                guildScreen.m_DataScreen.detailContent.SlotAnim.SetActive(false);
            }
        }

        UIScreenManager.Instance.Show("ItemMallPanel",
            "https://assets.example/DatabasePhp/AssetBundles/NewVer3/iapassetbundle", GameInformation.IAPAssetBundleVersion);
        ItemMallScreen itemMallScreen = UIScreenManager.Instance.GetActiveScreen("ItemMallPanel") as ItemMallScreen;
        itemMallScreen.resourcesTabContainer.SetActive(true);
        itemMallScreen.isResourcesClick = true;
        itemMallScreen.resourcesOrderBy = 2;

        ChatUI.chatUi.hideChatUI = true;
    }

    public void OnStaminaPlusButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");

        if (!GameInformation.IsLobbyFirstTutorialDone)
            return;

        GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();

        if (guildScreen != null)
        {
            if (guildScreen.m_DataScreen.detailContent.g_GuildEventObejct[1].gameObject.activeSelf == true)
            {
                guildScreen.m_DataScreen.detailContent.SlotAnim.SetActive(false);
            }
        }

        UIScreenManager.Instance.Show("ItemMallPanel",
            "https://assets.example/DatabasePhp/AssetBundles/NewVer3/iapassetbundle", GameInformation.IAPAssetBundleVersion);
        ItemMallScreen itemMallScreen = UIScreenManager.Instance.GetActiveScreen("ItemMallPanel") as ItemMallScreen;
        itemMallScreen.resourcesTabContainer.SetActive(true);
        // Unlike the gold and gem buttons, this one does not set resourcesOrderBy, so the mall
        // keeps whatever value it already holds.
        itemMallScreen.isResourcesClick = true;

        ChatUI.chatUi.hideChatUI = true;
    }
}
