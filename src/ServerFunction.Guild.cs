using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using System.Collections;
using UnityEngine.UI;

public static partial class ServerFunction
{
    public partial class renewGuild : Guild_Instance
    {

        /// <summary>
        /// 연합신청코드
        /// </summary>
        public override IEnumerator OtherGuildAlliance()
        {
            // The target guild is not a parameter. It is read from the data screen of the
            // currently active GuildScreenController, so that screen must be open and already hold
            // the other guild's name before this coroutine starts.
            var guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();
            var url = "https://www.game-server.example/DatabasePhp/Guild/Alliance_Condition/renew_Join_Guild_Alliance.php";
            WWWUtility www = new WWWUtility();
            WWWForm form = new WWWForm();
            // The request names both guilds: guild_Name is the player's own guild from
            // GameInformation and other_guild_Name is the guild being asked to ally.
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("guild_Name", GameInformation.GuildNames);
            form.AddField("other_guild_Name", guildScreen.m_DataScreen.m_GuildName);
            // The callback's return value is its result: null means the reply was handled here,
            // and an Exception is returned for codes this method does not handle and for any error
            // thrown while parsing or showing the panel.
            yield return M.StartCoroutine(www.CreateWWW(url, form, (EchoData) =>
            {
                try
                {
                    JSONNode jsonDatas = JSON.Parse(EchoData);
                    int retCode = jsonDatas["joinGuildAlliance"]["retCode"].AsInt;
                    // Any positive code counts as success and shows the completion message; zero
                    // and negative codes go to the switch below.
                    if (retCode > 0)
                    {
                        UIScreenManager.Instance.Show("DynamicErrorPanel", "");
                        var simpleNews = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                        simpleNews.InitializeMessage("You have completed your guild alliance.");
                    }
                    else
                    {
                        var Message = string.Empty;
                        // Only four failure codes have their own message here. For example, -91
                        // shows that the target is already an alliance guild, while a code such as
                        // -50 reaches the default branch.
                        switch(retCode)
                        {
                            case -88:
                                Message = "You do not have access to the feature.";
                                break;
                            case -90:
                                Message = "It is a guild already applied.";
                                break;
                            case -91:
                                Message = "The target is already an alliance guild.";
                                break;
                            case -92:
                                Message = "Alliance guild is already four places.";
                                break;
                            default:
                                return new Exception(www.ErrorString(retCode));
                        }
                        // Show is called before GetActiveScreen because the panel has to be active
                        // for the lookup to find it; the same show-then-fetch order is used for
                        // every DynamicErrorPanel in this class.
                        UIScreenManager.Instance.Show("DynamicErrorPanel", "");
                        var simpleNews = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                        simpleNews.InitializeMessage(Message);
                    }
                    return null;
                }
                catch (Exception E)
                {
                    return E;
                }
            }, false, true));
        }
        /// <summary>
        /// 연합해제코드
        /// </summary>
        public override IEnumerator ReleaseAlliance(string m_GuildName, Action<int> action)
        {
            // Unlike OtherGuildAlliance, the guild to release comes from the m_GuildName argument,
            // while the requesting guild is still the player's own.
            var url = "https://www.game-server.example/DatabasePhp/Guild/Alliance_Condition/renew_Release_Guild_Alliance.php";
            WWWUtility www = new WWWUtility();
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("guild_Name", GameInformation.GuildNames);
            form.AddField("other_guild_Name", m_GuildName);
            yield return M.StartCoroutine(www.CreateWWW(url, form, (EchoData) =>
            {
                
                try
                {
                    JSONNode jsonDatas = JSON.Parse(EchoData);
                    int retCode = jsonDatas["releaseGuildAlliance"]["retCode"].AsInt;
                    // The caller receives a small code instead of the raw retCode: any positive
                    // code gives 0, -88 gives 4, and every other code of zero or below gives 1.
                    // For example, a reply of -91 is reported as 1.
                    if (retCode > 0)
                    {
                        action(0);
                    }
                    else
                    {
                        if (retCode != -88)
                        {
                            action(1);
                        }
                        else
                        {
                            action(4);
                        }
                    }
                    return null;
                }
                catch (Exception E)
                {
                    return E;
                }
            }, false, true));
        }

        /// <summary>
        /// 연합리스트불러오기코드
        /// </summary>
        public override IEnumerator AllianceData(GameObject SmallLoadingWindow, Action<List<string>, List<int>> SucessAction)
        {
            // Only the player's own guild is sent, so this loads the alliance list of that guild
            // and no other.
            var url = "https://www.game-server.example/DatabasePhp/Guild/Alliance_Condition/renew_Request_Guild_Alliance.php";
            WWWUtility www = new WWWUtility();
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("guild_Name", GameInformation.GuildNames);
            // The loading window is turned on before the request and is turned off only after
            // SucessAction has run, so the caller's code inside SucessAction runs while it is
            // still visible.
            SmallLoadingWindow.gameObject.SetActive(true);
            yield return M.StartCoroutine(www.CreateWWW(url, form, (EchoData) =>
            {
                
                try
                {
                    JSONNode jsonDatas = JSON.Parse(EchoData);
                    int retCode = jsonDatas["requestGuildAlliance"]["retCode"].AsInt;
                    // A code below 1 stops here with an Exception, before either list is built and
                    // without calling SucessAction.
                    if (retCode < 1)
                    {
                        return new Exception(www.ErrorString(retCode));
                    }
                    
                    // The two lists are parallel: the name at index i and the rank at index i come
                    // from the same Alliance_info entry, and the caller must read them pair by
                    // pair.
                    List<string> m_NameDatas = new List<string>();
                    List<int> m_RankDatas = new List<int>();

                    // An empty Alliance_info array leaves both lists empty, and SucessAction is
                    // still called with them.
                    for (int i = 0; i < jsonDatas["requestGuildAlliance"]["Alliance_info"].Count; i++)
                    {
                        var alliance = jsonDatas["requestGuildAlliance"]["Alliance_info"][i];
                        m_NameDatas.Add(alliance["Alliance_Name"].ToString());
                        m_RankDatas.Add(alliance["Alliance_Rank"].AsInt);
                    }
                    
                    SucessAction(m_NameDatas, m_RankDatas);
                    SmallLoadingWindow.gameObject.SetActive(false);
                    return null;
                }
                catch (Exception E)
                {
                    return E;
                }
            }, false, false));
        }
        /// <summary>
        /// 길드마스터 및 길드위임 최종 확인생성
        /// </summary>
        public override IEnumerator SetDelegationAndAppointment(int NextPosition, int PlayerID, int gender, Action<bool> action)
        {
            // NextPosition is sent as guild_Position, together with the affected player's id and
            // gender, so the server can identify the member whose position changes.
            var url = "https://www.game-server.example/DatabasePhp/Guild/Management/renew_Change_Guild_Position.php";
            WWWUtility www = new WWWUtility();
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("guild_Name", GameInformation.GuildNames);
            form.AddField("guild_Position", NextPosition);
            form.AddField("guild_delayPlayerIdnum", PlayerID);
            form.AddField("guild_delayPlayerChargen", gender);
            yield return M.StartCoroutine(www.CreateWWW(url, form, (EchoData) =>
            {
                
                try
                {
                    JSONNode jsonDatas = JSON.Parse(EchoData);
                    int retCode = jsonDatas["changeGuildPosition"]["retCode"].AsInt;
                    // The caller learns only success or failure; the exact retCode is not passed
                    // on, and nothing is shown to the player from here.
                    if (retCode > 0)
                    {
                        action(true);
                    }
                    else
                    {
                        action(false);
                    }
                    return null;
                }
                catch (Exception E)
                {
                    return E;
                }
            }, false, true));
        }

        /// <summary>
        /// 퇴출및 길드 검증코드
        /// </summary>
        public override IEnumerator ExitPlayer(int PlayerID, int Gender, Action<bool> action)
        {
            // The member to remove is identified by both id and gender, which go into the
            // guild_outPlayer fields of the form.
            var url = "https://www.game-server.example/DatabasePhp/Guild/Management/renew_Forced_Withdrawal_Guild.php";
            WWWUtility www = new WWWUtility();
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("guild_Name", GameInformation.GuildNames);
            form.AddField("guild_outPlayerIdnum", PlayerID);
            form.AddField("guild_outPlayerChargen", Gender);
            yield return M.StartCoroutine(www.CreateWWW(url, form, (EchoData) =>
            {
                
                try
                {
                    JSONNode jsonDatas = JSON.Parse(EchoData);
                    int retCode = jsonDatas["forcedWithdrawalGuild"]["retCode"].AsInt;
                    // As with position changes, any positive code is reported as true and every
                    // other code as false.
                    if (retCode > 0)
                    {
                        action(true);
                    }
                    else
                    {
                        action(false);
                    }
                    return null;
                }
                catch (Exception E)
                {
                    return E;
                }
            }, false, true));
        }

        /// <summary>
        /// 길드데이터 요청
        /// </summary>
        public override IEnumerator GuildData(string GuildName, Action<string> action)
        {
            // The guild name comes from the argument and not from GameInformation, so this can
            // query any guild and not only the player's own.
            var url = "https://www.game-server.example/DatabasePhp/Guild/Management/renew_Get_Guild_Information.php";
            WWWUtility www = new WWWUtility();
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("guild_Name", GuildName);
            yield return M.StartCoroutine(www.CreateWWW(url, form, (EchoData) =>
            {
                try
                {
                    JSONNode jsonDatas = JSON.Parse(EchoData);
                    int retCode = jsonDatas["getGuildInfo"]["retCode"].AsInt ;
                    // Only a successful reply is passed on, and it is passed as the whole unparsed
                    // reply text, so the caller parses it again. On a code of 1 or below, the
                    // action is not called and the callback still returns null.
                    if (retCode > 0)
                    {
                        action(EchoData);
                    }
                    return null;
                }
                catch (Exception E)
                {
                    return E;
                }
            }, false, true));
        }
        /// <summary>
        /// 길드리스트 가져오기기
        /// </summary>
        public override IEnumerator GetGuildPlayerData(string GuildName)
        {
            // If the guild panel is not open yet, it is shown from the lobby bundle and then
            // looked up again, so Screen refers to the panel that will display the list.
            GuildScreenController Screen = UIScreenManager.Instance.GetActiveScreen("GuildPanel") as GuildScreenController;
            if (Screen == null)
            {
                UIScreenManager.Instance.Show("GuildPanel", "https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion);
                Screen = UIScreenManager.Instance.GetActiveScreen("GuildPanel") as GuildScreenController;
            }
            var url = "https://www.game-server.example/DatabasePhp/Guild/Management/renew_Get_Guild_PlayerList.php";
            WWWForm form = new WWWForm();
            WWWUtility www = new WWWUtility();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("guild_Name", GuildName);
            yield return M.StartCoroutine(www.CreateWWW(url, form, (EchoData) =>
            {
                
                try
                {
                    JSONNode jsonDatas = JSON.Parse(EchoData);
                    int retCode = jsonDatas["guildPlayerList"]["retCode"].AsInt;
                    // A failure returns before the loading window is turned on and before any
                    // existing slot is touched, so the old list stays on screen.
                    if (retCode < 1)
                    {
                        return new Exception(www.ErrorString(retCode));
                    }
                    // The loading window is turned on only after a successful reply and turned off
                    // again at the end of this same callback.
                    Screen.m_SmallLoadingWindow.gameObject.SetActive(true);
                    if (Screen.m_DataScreen.memberSlots == null)
                    {
                        Screen.m_DataScreen.memberSlots = new List<MemberSlot>();
                    }
                    // Every existing slot object is destroyed and the list is cleared, so the
                    // member list is rebuilt entirely from this reply.
                    for (int i = 0; i < Screen.m_DataScreen.memberSlots.Count; i++)
                    {
                        GameObject.Destroy(Screen.m_DataScreen.memberSlots[i].gameObject);
                    }
                    Screen.m_DataScreen.memberSlots.Clear();
                    for (int i = 0; i < jsonDatas["guildPlayerList"]["PlayerList"].Count; i++)
                    {
                        var member = jsonDatas["guildPlayerList"]["PlayerList"][i];
                        MemberSlot slots = null;
                        // Because the list was just cleared, this index check finds no slot, and
                        // each member gets a freshly instantiated GuildMemberColumn.
                        if (Screen.m_DataScreen.memberSlots.Count > i)
                        {
                            slots = Screen.m_DataScreen.memberSlots[i];
                        }
                        else
                        {
                            var slotClone = GameObject.Instantiate(AssetBundleLoader.Instance.GetAssetBundleUiPrefab("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "GuildMemberColumn"));
                            slots = slotClone.GetComponent<MemberSlot>();
                            Screen.m_DataScreen.memberSlots.Add(slots);
                        }
                        slots.m_PlayerID = member["Guild_Player_CharID"].AsInt;
                        slots.m_Gender = member["Guild_Player_CharGen"].AsInt;
                        slots.m_PlayerName = member["Guild_PlayerCharacterName"].ToString();
                        slots.m_Position = member["Guild_Player_Position"].AsInt;
                        slots.m_ChechkLoint = member["Guild_Attendance_Check"].AsInt;
                        // The player's stored position is updated only from their own row, and
                        // only when the requested guild is the player's own. Viewing another
                        // guild's member list therefore never overwrites
                        // GameInformation.GuildPoition.
                        if (member["Guild_PlayerCharacterName"].ToString().Equals(GameInformation.FinalUsername) && GuildName.Equals(GameInformation.GuildNames))
                        {
                            GameInformation.GuildPoition = slots.m_Position;
                        }
                        // An Online status shows the localized text in green. Otherwise, an empty
                        // or single-space active date shows the other localized text in red, and
                        // any other date is formatted by Guild_Instance.DateCalculation.
                        if (member["PlayerStatus"].ToString().Equals("Online"))
                        {
                            slots.m_LastLogin = string.Format("<color=#00FF00FF>{0}</color>", Localization.Localize("Exist"));
                        }
                        else
                        {
                            string time = member["Guild_Player_Active_Date"].ToString();
                            if (string.IsNullOrEmpty(time) || time.Equals(" "))
                            {
                                slots.m_LastLogin = string.Format("<color=#FF0000FF>{0}</color>", Localization.Localize("오래전"));
                            }
                            else
                            {
                                slots.m_LastLogin = Guild_Instance.DateCalculation(member["Guild_Player_Active_Date"].ToString());
                            }
                        }
                        slots.MyGuild = member["Guild_Join_Check"].AsInt;
                        slots.m_PlayerLevel = member["Guild_Player_Level"].AsInt;
                        slots.InitializeText();
                    }
                    // The comparer returns 1 when slot1 has the lower position, which sorts the
                    // list by position from highest to lowest. For example, positions 3, 8 and 1
                    // are ordered 8, 3, 1, and equal positions compare as 0.
                    Screen.m_DataScreen.memberSlots.Sort((slot1, slot2) => { return slot1.m_Position < slot2.m_Position ? 1 : slot1.m_Position == slot2.m_Position ? 0 : -1; });
                    // The new slots are parented only after sorting, so they are added under
                    // ContentParent in sorted order.
                    Screen.m_DataScreen.memberSlots.ForEach(x => { x.transform.SetParent(Screen.m_DataScreen.ContentParent); });
                    Screen.m_SmallLoadingWindow.gameObject.SetActive(false);
                    return null;
                }
                catch (Exception E)
                {
                    return E;
                }
            }, false, true));
        }

        /// <summary>
        /// 길드가입신청요청코드
        /// </summary>
        public override IEnumerator SingUpData(GuildNewsScreen guildNews)
        {
            // The loading window is turned on before the request and is turned off after the
            // request coroutine finishes, whatever the callback returned.
            guildNews.SmallLoadingWindow.gameObject.SetActive(true);
            var url = "https://www.game-server.example/DatabasePhp/Guild/Management/renew_Get_Guild_Limit_PlayerList.php";
            WWWUtility www = new WWWUtility();
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("guild_Name", GameInformation.GuildNames);
            yield return M.StartCoroutine(www.CreateWWW(url, form, (EchoData) =>
            {
                
                try
                {
                    JSONNode jsonDatas = JSON.Parse(EchoData);
                    int retCode = jsonDatas["getGuildLimit"]["retCode"].AsInt;
                    // A failure leaves the applicant slots exactly as they were, visible or
                    // hidden.
                    if (retCode < 1)
                    {
                        return new Exception(www.ErrorString(retCode));
                    }
                    // Slots from an earlier load are reused by index and shown again; those beyond
                    // the reply's rows stay hidden. Only rows beyond the current slot count are
                    // instantiated and parented to ContentParents[1].
                    if (guildNews.m_singupSlots == null)
                    {
                        guildNews.m_singupSlots = new List<SingupSlot>();
                    }
                    // Every slot is hidden first, so if there are fewer applicants than before,
                    // the extra slots stay hidden instead of showing stale applicants.
                    guildNews.m_singupSlots.ForEach(x => x.gameObject.SetActive(false));
                    for (int i = 0; i < jsonDatas["getGuildLimit"]["Limit_PlayerLists"].Count; i++)
                    {
                        var applicant = jsonDatas["getGuildLimit"]["Limit_PlayerLists"][i];
                        SingupSlot singupSlot = null;
                        if (guildNews.m_singupSlots.Count > i)
                        {
                            singupSlot = guildNews.m_singupSlots[i];
                            singupSlot.gameObject.SetActive(true);
                        }
                        else
                        {
                            var slotClone = GameObject.Instantiate(AssetBundleLoader.Instance.GetAssetBundleUiPrefab("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "SingupData"));
                            // Only new clones are parented here; reused slots keep the parent they
                            // got when they were created.
                            slotClone.transform.SetParent(guildNews.ContentParents[1]);
                            singupSlot = slotClone.GetComponent<SingupSlot>();
                            guildNews.m_singupSlots.Add(singupSlot);
                        }
                        singupSlot.PlayerID = applicant["Guild_Player_CharID"].AsInt;
                        singupSlot.playerGender = applicant["Guild_Player_CharGen"].AsInt;
                        singupSlot.playerName = applicant["Guild_PlayerCharacterName"].ToString();
                        singupSlot.PlayerLevel = applicant["Guild_PlayerLevel"].AsInt;
                        // Each slot refreshes its own text from the fields set above, so all four
                        // fields must be assigned before this call.
                        singupSlot.OnTextInitialized();
                    }
                    return null;
                }
                catch (Exception E)
                {
                    return E;
                }
            }, false, false));
            // This runs after the yield, once the request coroutine has ended, so the window is
            // hidden whether the callback succeeded or returned an exception.
            guildNews.SmallLoadingWindow.gameObject.SetActive(false);
        }

        /// <summary>
        /// 길드랭킹 리스트
        /// </summary>
        public override IEnumerator LoadRankingData(List<GuildRankingSlot> m_GuildRankingSlots, Transform ParentTransform)
        {
            // The caller owns m_GuildRankingSlots. Slots in it are reused by index, and new ones
            // are appended to it, so the list keeps growing across calls up to the largest reply
            // seen.
            var url = "https://www.game-server.example/DatabasePhp/Guild/Management/renew_Get_Ranking_Guild.php";
            // LoadingWindowPanel2 is shown before the request and closed after the request
            // coroutine finishes.
            UIScreenManager.Instance.Show("LoadingWindowPanel2", "");
            LoadingWindowScreen loadingWindow = null;
            WWWUtility www = new WWWUtility();
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            // The form sends fixed values of 1 and 10 as min and max.
            form.AddField("min", 1);
            form.AddField("max", 10);
            yield return M.StartCoroutine(www.CreateWWW(url, form, (EchoData) =>
            {
                
                try
                {
                    JSONNode jsonDatas = JSON.Parse(EchoData);
                    int retCode = jsonDatas["getRankingGuild"]["retCode"].AsInt;
                    if (retCode < 1)
                    {
                        return new Exception(www.ErrorString(retCode));
                    }
                    // Only as many slots as there are rows are written. If a later reply has fewer
                    // rows, the extra slots keep their old data and parent.
                    for (int i = 0; i < jsonDatas["getRankingGuild"]["Rank"].Count; i++)
                    {
                        var rankedGuild = jsonDatas["getRankingGuild"]["Rank"][i];
                        GuildRankingSlot guildRankingSlot = null;
                        if (m_GuildRankingSlots.Count > i)
                        {
                            guildRankingSlot = m_GuildRankingSlots[i];
                        }
                        else
                        {
                            GameObject clone = GameObject.Instantiate(AssetBundleLoader.Instance.GetAssetBundleUiPrefab("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.bundleVersion.Lobbybundle, "GuildRankingSlot"));
                            guildRankingSlot = clone.GetComponent<GuildRankingSlot>();
                            m_GuildRankingSlots.Add(guildRankingSlot);
                        }
                        guildRankingSlot.m_GuildName = rankedGuild["Guild_Name"].ToString();
                        guildRankingSlot.m_RankingNumber = rankedGuild["Guild_Rank"].AsInt;
                        guildRankingSlot.m_GuildMaster = rankedGuild["Guild_Master_Name"].ToString();
                        guildRankingSlot.m_GuildMemberCount = rankedGuild["Guild_Player"].AsInt;
                        guildRankingSlot.m_GuildIntroduction = rankedGuild["Guild_Introduce"].ToString();
                        // A reused slot still holds the image size and format from an earlier
                        // load, so all three are reset to zero before the binary-data check
                        // decides whether to read them from the reply.
                        guildRankingSlot.m_Width = 0;
                        guildRankingSlot.m_Height = 0;
                        guildRankingSlot.m_Format = 0;
                        bool Completed = false;
                        // If Guild_Binary_Data is exactly one of "0" to "5", it is stored as binary
                        // data with width, height and format left at zero. Any other text also
                        // reads the image size and format from the reply.
                        for (int k = 0; k < 6; k++)
                        {
                            if (rankedGuild["Guild_Binary_Data"].ToString() == k.ToString())
                            {
                                guildRankingSlot.m_binaryData = rankedGuild["Guild_Binary_Data"].ToString();
                               Completed = true;
                            }
                        }
                        if (Completed == false)
                        {
                            guildRankingSlot.m_Width = rankedGuild["Guild_Image_Width"].AsInt;
                            guildRankingSlot.m_Height = rankedGuild["Guild_Image_Height"].AsInt;
                            guildRankingSlot.m_Format = rankedGuild["Guild_Image_Format"].AsInt;
                            guildRankingSlot.m_binaryData = rankedGuild["Guild_Binary_Data"].ToString();
                        }
                        guildRankingSlot.OnInitializedText();
                        // Reused slots are parented again as well as new ones, so every slot
                        // written here ends up under ParentTransform.
                        guildRankingSlot.transform.SetParent(ParentTransform);        
                    }
                    return null;
                }
                catch (Exception E)
                {
                    return E;
                }
            }, false, true));
            // The loading window is looked up again here instead of being kept from the Show call,
            // and it is closed only if it is still active.
            loadingWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loadingWindow != null)
            {
                loadingWindow.OnBack();
            }
        }


        /// <summary>
        /// 길드 가입 신청 코드
        /// </summary>
        public override IEnumerator JoinGuild(Action<int> action, string GuildName)
        {
            // The guild to join comes from the argument, and the form carries only the player's
            // uuid and that name.
            var url = "https://www.game-server.example/DatabasePhp/Guild/Management/renew_Join_Guild_Player.php";
            WWWUtility www = new WWWUtility();
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("guild_Name", GuildName);
            yield return M.StartCoroutine(www.CreateWWW(url, form, (EchoData) =>
            {
                
                try
                {
                    JSONNode jsonDatas = JSON.Parse(EchoData);
                    int retCode = jsonDatas["joinGuild"]["retCode"].AsInt;
                    // retCode is turned into the value given to the caller: 2 gives 0, 3 gives 3,
                    // -77 gives 2, -78 gives 4 and -79 gives 5. Any other code is passed through
                    // unchanged, so a reply of -80 reaches the action as -80.
                    switch (retCode)
                    {
                        case 2:
                            action(0);
                            break;
                        case 3:
                            action(3);
                            break;
                        case -77:
                            action(2);
                            break;
                        case -78:
                            action(4);
                            break;
                        case -79:
                            action(5);
                            break;
                        default:
                            action(retCode);
                            break;
                    }
                    return null;
                }
                catch (Exception E)
                {
                    return E;
                }
            }, false, true));
        }
        /// <summary>
        /// 가입신청 수락 거부 코드
        /// </summary>
        public override IEnumerator Accept_And_Refuse(int event_Type, int PlayerID, int playerGender, string playerName)
        {
            var url = "https://www.game-server.example/DatabasePhp/Guild/Management/renew_Join_Limit_Accept_Guild_Player.php";
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("guild_Name", GameInformation.GuildNames);
            // event_Type is sent as guild_accept and also chooses the message: 1 gives the
            // signed-up or already-has-a-guild text, and any other value gives the rejection or
            // error text.
            form.AddField("guild_accept", event_Type);
            form.AddField("guild_delayPlayerIdnum", PlayerID);
            form.AddField("guild_delayPlayerChargen", playerGender);
            WWWUtility www = new WWWUtility();
            yield return M.StartCoroutine(www.CreateWWW(url, form, (EchoData) =>
            {
                
                try
                {
                    JSONNode jsonDatas = JSON.Parse(EchoData);
                    int retCode = jsonDatas["joinLimitGuild"]["retCode"].AsInt;
                    if (retCode > 0)
                    {
                        UIScreenManager.Instance.Show("DynamicErrorPanel", "");
                        var simpleNews = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                        // On success with event_Type 1, InitializeTradeMessage gets the player's
                        // name and the text that the player has successfully signed up.
                        simpleNews.InitializeTradeMessage(playerName, event_Type != 1 ? "s rejection was successful." : "has successfully signed up.");
                    }
                    else
                    {
                        // Every code of zero or below shows a panel here; no exception is returned
                        // for a failed reply.
                        UIScreenManager.Instance.Show("DynamicErrorPanel", "");
                        var simpleNews = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                        simpleNews.InitializeTradeMessage(playerName, event_Type != 1 ? "error" : "already has a guild.");
                    }
                    return null;
                }
                catch (Exception E)
                {
                    return E;
                }
            }, false, true));
        }
        /// <summary>
        /// 길드 발자취 불러오기 코드
        /// </summary>
        public override IEnumerator NewsData(GuildNewsScreen newsScreen)
        {
            // The loading window is turned on before the request and turned off only at the end of
            // a callback that succeeds.
            newsScreen.SmallLoadingWindow.gameObject.SetActive(true);
            var url = "https://www.game-server.example/DatabasePhp/Guild/Management/renew_Load_New_Guild_Notice.php";
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("guild_Name", GameInformation.GuildNames);
            WWWUtility www = new WWWUtility();
            yield return M.StartCoroutine(www.CreateWWW(url,form,(EchoData)=>
            {
                
                try
                {
                    JSONNode jsonDatas = JSON.Parse(EchoData);
                    int retCode = jsonDatas["guildNotice"]["retCode"].AsInt;
                    if (retCode < 1)
                    {
                        return new Exception(www.ErrorString(retCode));
                    }
                    // Each notice row is written into the slot at the same index, and a new
                    // NewsData slot is created when the list is shorter than the reply.
                    for (int i = 0; i < jsonDatas["guildNotice"]["arrGuildNoticeLists"].Count; i++)
                    {
                        var Val = jsonDatas["guildNotice"]["arrGuildNoticeLists"][i];
                        NewsSlot newsSlot = null;
                        // A reused slot is detached from its parent so that it can be parented
                        // again after sorting, which puts it in the sorted sibling order.
                        if (newsScreen.m_newsSlots.Count > i)
                        {
                            newsSlot = newsScreen.m_newsSlots[i];
                            if (newsSlot.gameObject != null && newsSlot.gameObject.transform.parent != null)
                            {
                                newsSlot.gameObject.transform.SetParent(null);
                            }
                        }
                        else
                        {
                            var slotClone = GameObject.Instantiate(AssetBundleLoader.Instance.GetAssetBundleUiPrefab("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.bundleVersion.Lobbybundle, "NewsData"));
                            newsSlot = slotClone.GetComponent<NewsSlot>();
                            newsScreen.m_newsSlots.Add(newsSlot);
                        }
                        // Notice_Date is expected as a date and a time separated by one space. The
                        // date part is split on '-' into year, month and day, and the time part is
                        // split on ':' into hour, minute and seconds. A missing part makes the
                        // indexing throw, which the catch returns as the callback's exception.
                        string[] dates = Val["Notice_Date"].ToString().Split(' ')[0].Split('-');
                        string[] securs = Val["Notice_Date"].ToString().Split(' ')[1].Split(':');
                        // Notice_Subject chooses the slot type and which value fields are read.
                        // Subjects 2 and 3 both give GuildApple, subject 4 reads gold and player
                        // count as numbers, and the other subjects read a player name.
                        switch (Val["Notice_Subject"].AsInt)
                        {
                            case 0:
                                newsSlot.newsType = NewsSlot.NewsType.LevelUp;
                                newsSlot.m_PlayerName = Val["Notice_Value1"].ToString();
                                newsSlot.m_PlayerLevel = Val["Notice_Value2"].ToString();
                                break;
                            case 1:
                                newsSlot.newsType = NewsSlot.NewsType.GuildExit;
                                newsSlot.m_PlayerName = Val["Notice_Value1"].ToString();
                                break;
                            case 2:
                                newsSlot.newsType = NewsSlot.NewsType.GuildApple;
                                newsSlot.m_PlayerName = Val["Notice_Value1"].ToString();
                                break;
                            case 3:
                                newsSlot.newsType = NewsSlot.NewsType.GuildApple;
                                newsSlot.m_PlayerName = Val["Notice_Value1"].ToString();
                                break;
                            case 4:
                                newsSlot.newsType = NewsSlot.NewsType.GuildGold;
                                newsSlot.m_GuildGold = Val["Notice_Value1"].AsInt;
                                newsSlot.m_PlayerCount = Val["Notice_Value2"].AsInt;
                                break;
                            case 5:
                                newsSlot.m_Date = Val["Notice_Date"].ToString();
                                newsSlot.newsType = NewsSlot.NewsType.GuildExile;
                                newsSlot.m_PlayerName = Val["Notice_Value1"].ToString();
                                break;
                        }
                        // m_Date is set here for every notice, so the assignment in case 5 is
                        // overwritten with the same value.
                        newsSlot.m_Date = Val["Notice_Date"].ToString();
                        // The fractional part of the seconds is dropped before parsing, so a time
                        // of 12:34:56.789 gives hour 12, minute 34 and second 56. A non-numeric
                        // field makes int.Parse throw, and the callback returns that exception.
                        newsSlot.m_SystemDate = new DateTime(int.Parse(dates[0]), int.Parse(dates[1]), int.Parse(dates[2]), int.Parse(securs[0]), int.Parse(securs[1]), int.Parse(securs[2].Split('.')[0]));
                        
                    }
                    // The comparer returns -1 when A is later, so the list is sorted newest first;
                    // notices with equal times compare as 0.
                    newsScreen.m_newsSlots.Sort((A, B) => { return A.m_SystemDate > B.m_SystemDate ? -1 : A.m_SystemDate < B.m_SystemDate ? 1 : 0; });
                    // Parenting in the sorted order, after detaching reused slots, puts the
                    // notices under ContentParents[0] newest first. InitText runs after the data
                    // fields are set.
                    newsScreen.m_newsSlots.ForEach(slot =>
                    {
                        slot.gameObject.transform.SetParent(newsScreen.ContentParents[0]);
                        slot.InitText();
                    });
                    newsScreen.SmallLoadingWindow.gameObject.SetActive(false);
                    return null;
                }
                catch (Exception E)
                {
                    return E;
                }
            }, false, false));

        }

        /// <summary>
        /// 길드 생성
        /// </summary>
        public override IEnumerator CreateGuildPHP(string guildName, int joinway, string introduce, string binaryString, int width = 256, int height = 256, int format = 5)
        {
            // The loading window is shown first and is closed inside the callback once any handled
            // reply has been shown.
            UIScreenManager.Instance.Show("LoadingWindowPanel2", "");
            var url = "https://www.game-server.example/DatabasePhp/Guild/Management/renew_Make_New_Guild.php";
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("guild_Name", guildName);
            form.AddField("binaryData", binaryString);
            form.AddField("width", width);
            form.AddField("height", height);
            // width, height and format default to 256, 256 and 5 and are sent as given, alongside
            // the image data string.
            form.AddField("format", format);
            form.AddField("join_way", joinway);
            form.AddField("guild_introduce", introduce);
            WWWUtility www = new WWWUtility();
            yield return M.StartCoroutine(www.CreateWWW(url, form, (EchoData) =>
            {
                
                try
                {
                    JSONNode jsonDatas = JSON.Parse(EchoData);
                    int retCode = jsonDatas["makeGuild"]["retCode"].AsInt;
                    // A failure the switch below has no message for returns an exception here.
                    if (retCode < 1 && retCode != -93 && retCode != -94 && retCode != -95)
                    {
                        return new Exception(www.ErrorString(retCode));
                    }
                    switch (retCode)
                    {
                        case 1:
                            // On success, all screens are closed first. The new guild name and a
                            // position of 8 are then stored, so the guild panel that opens next
                            // has them, and finally the creation message is shown.
                            UIScreenManager.Instance.AllBack();
                            GameInformation.GuildNames = guildName;
                            GameInformation.GuildPoition = 8;
                            UIScreenManager.Instance.Show("GuildPanel", "https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.bundleVersion.Lobbybundle);
                            UIScreenManager.Instance.Show("DynamicErrorPanel", "");
                            var simpleNews = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                            simpleNews.InitializeRichMessage(string.Format("<color=yellow>{0}</color>\n{1}", guildName, Localization.Localize("We have created a new guild of Astra.")));
                            break;
                        case -94 :
                            UIScreenManager.Instance.Show("DynamicErrorPanel", "");
                            var DynamicError_94 = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                            DynamicError_94.InitializeMessage("The name of the guild already exists.");
                            break;
                        case -93:
                            UIScreenManager.Instance.Show("DynamicErrorPanel", "");
                            var DynamicError_93 = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                            DynamicError_93.InitializeMessage("There is a guild already.");
                            break;
                        case -95:
                            UIScreenManager.Instance.Show("DynamicErrorPanel", "");
                            var DynamicError_95 = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                            DynamicError_95.InitializeMessage("24 hours after leaving the guild did not go.");
                            break;
                        // Positive codes other than 1, such as 2, pass the guard and land here,
                        // and the panel shows only the guild name.
                        default:
                            UIScreenManager.Instance.Show("DynamicErrorPanel", "");
                            var DynamicError = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                            DynamicError.InitializeMessage(guildName);
                            break;
                    }
                    // The loading window is closed only when the callback reaches this point; an
                    // early return from the guard or an exception skips this step.
                    var loadingWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                    if (loadingWindow != null)
                    {
                        loadingWindow.OnBack();
                    }
                    return null;
                }
                catch (Exception E)
                {
                    return E;
                }
            }, false, true));
        }

    }
}
