/*
 * Each coroutine here posts a form to a guild-related server script, waits for the request to
 * finish, and then either updates UI screens and GameInformation fields or passes the raw response
 * text to a caller-supplied callback. Every request carries the same three identity fields: user
 * id, character number, and a code built from those two plus timerLoadingScreen.key_val. Transport
 * errors all go through ShowConnectionError, which shows the unstable-connection message and
 * closes "LoadingWindowPanel2" if it is active. Responses are plain delimited text: '+' separates
 * sections, '@' separates columns, and ',' separates per-entry values within a column.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public static partial class ServerFunction
{
    public partial class OLDGuild : Guild_Instance
    {
        /// <summary>
        /// Shows the dynamic error panel, then looks up the active instance to set its message, so
        /// the text lands on the panel that is actually displayed. If the loading panel is active,
        /// OnBack closes it so the player can retry; if it isn't, nothing more happens.
        /// </summary>
        private static void ShowConnectionError()
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen DEPanel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            if (DEPanel != null)
                DEPanel.InitializeMessage("The connection to the server is unstable. please try again.");
            LoadingWindowScreen loading = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loading != null)
                loading.OnBack();
        }
        /// <summary>
        /// Asks the server to remove the current character from guildName. Text "0" counts as
        /// success: per-character attendance prefs are reset, guild screens are closed,
        /// NoGuildPanel is shown with a notice, and the guild fields in GameInformation are
        /// cleared. Text "1" shows the unstable-connection message. Any other non-empty text shows
        /// nothing extra. Every path that gets past the empty-response check closes the loading
        /// panel at the end.
        /// </summary>
        public override IEnumerator GuildLeave(string guildName)
        {
            // The guild screen is looked up before the loading panel opens and is used only on the
            // "0" branch.
            GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();
            UIScreenManager.Instance.Show("LoadingWindowPanel2");
            string passcode = timerLoadingScreen.key_val;
            // The code is the digest of the user id, character number and key_val joined as one
            // string. For example, id 12345, character 2 and key "k" give the digest of "123452k".
            // Every method here builds it the same way, so a change to key_val affects all
            // requests.
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
            string url = "https://www.gameserver.example/DatabasePhp/Guild/Management/Out_Player_Guild.php";
            WWWForm GuildFrom = new WWWForm();
            GuildFrom.AddField("idnum", GameInformation.UserIDRandNumber);
            GuildFrom.AddField("chargen", GameInformation.CharacterPlayer);
            GuildFrom.AddField("codec", code);
            GuildFrom.AddField("guild_Name", guildName);

            WWW www_Guild_Post = new WWW(url, GuildFrom);
            // The loop checks isDone and yields between checks, so the code below runs only after
            // the request has finished.
            while (!www_Guild_Post.isDone)
            {
                yield return www_Guild_Post.Get;
            }
            // On any transport error the unstable-connection message is shown and the loading
            // panel is closed, so the player can try again.
            if (www_Guild_Post.error != null)
            {
                ShowConnectionError();
                yield break;
            }
            // An empty body is handled apart from a transport error. It shows a generic "Error"
            // message and closes the loading panel.
            if (string.IsNullOrEmpty(www_Guild_Post.text))
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel");
                DynamicErrorScreen DEPanel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                DEPanel.InitializeMessage("Error");
                LoadingWindowScreen loading = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                if (loading != null)
                    loading.OnBack();
                yield break;
            }
            if (www_Guild_Post.text == "0")
            {
                var check_Button_Index = GameInformation.CharacterPlayer;
                // The keys are the character number plus a suffix, so character 3 resets
                // "3AttendanceButton" and "3First attendance" to 0 without touching other
                // characters' keys.
                PlayerPrefs.SetInt(check_Button_Index.ToString() + "AttendanceButton", 0);
                PlayerPrefs.SetInt(GameInformation.CharacterPlayer.ToString() + "First attendance", 0);
                // OnBack and then OnBackAll close the guild screen stack before NoGuildPanel is
                // shown, so the no-guild view is not stacked under guild screens.
                guildScreen.OnBack();
                guildScreen.OnBackAll();
                UIScreenManager.Instance.Show("NoGuildPanel", "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion);
                // The dynamic error panel is reused here as a success notice.
                UIScreenManager.Instance.Show("DynamicErrorPanel");
                DynamicErrorScreen DEPanel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                DEPanel.InitializeMessage("I left the guild.");

                GameInformation.GuildMemeberApply = true; // 길드 탈퇴 시 길드 멤버 상태를 길드 가입 신청 상태로 다시 되돌려줘야 길드에 원활하게 받아들일 수 있음
                // Clearing GuildNames means later calls that send "guild_Name" from
                // GameInformation, such as LoadFundData and DonatePHP, send an empty name.
                GameInformation.GuildNames = string.Empty;
                GameInformation.GuildPoition = 0;
                GameInformation.GuildBuff = 0;
            }
            else if (www_Guild_Post.text == "1")
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel");
                DynamicErrorScreen DEPanel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                DEPanel.InitializeMessage("The connection to the server is unstable. please try again.");
            }
            // This runs for "0", "1" and any other non-empty reply, so the loading panel opened at
            // the start is closed in each of those cases.
            LoadingWindowScreen loading1 = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loading1 != null)
                loading1.OnBack();
        }
        /// <summary>
        /// Rebuilds the member list of the guild screen from the server reply. The reply is split
        /// on '@' into nine columns. Index 0 holds ids, 1 genders, 2 names, 3 positions, 4 the
        /// value stored in m_ChechkLoint, 5 latest access, 6 guild ids, 7 levels and 8 online
        /// state. Each column is comma-separated with one entry per member, aligned by position.
        /// For example, "7,9@0,1@A,B@..." describes two members, the first with id 7, gender 0 and
        /// name A. This method does not use the loading panel; it uses the guild screen's small
        /// loading window instead.
        /// </summary>
        public override IEnumerator GetGuildPlayerData(string GuildName)
        {
            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber+GameInformation.CharacterPlayer.ToString()+passcode);
            string Guild_Data_URL = "https://www.gameserver.example/DatabasePhp/Guild/Management/Get_Guild_PlayerList.php";
            WWWForm Guild_Data_Form = new WWWForm();
            Guild_Data_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Guild_Data_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Guild_Data_Form.AddField("codec", code);
            Guild_Data_Form.AddField("guild_Name", GuildName);

            WWW www_Guild_Post = new WWW(Guild_Data_URL, Guild_Data_Form);

            while (!www_Guild_Post.isDone)
            {
                // Unlike GuildLeave, this wait yields null, which resumes on the next frame.
                yield return null;
            }
            if (www_Guild_Post.error != null)
            {
                ShowConnectionError();
                yield break;
            }
            if (string.IsNullOrEmpty(www_Guild_Post.text))
            {
                // error - 존재하지 않는 길드
                UIScreenManager.Instance.Show("DynamicErrorPanel");
                DynamicErrorScreen DEPanel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                DEPanel.InitializeMessage("The guild does not exist.");
                yield break;
            }

            // If the guild panel is not active, it is shown from the lobby bundle and then looked
            // up again, so guildScreen refers to the new instance.
            GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen("GuildPanel") as GuildScreenController;
            if (guildScreen == null)
            {
                UIScreenManager.Instance.Show("GuildPanel", "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion);
                guildScreen = UIScreenManager.Instance.GetActiveScreen("GuildPanel") as GuildScreenController;

            }
            // The small loading window stays visible while the columns are rebuilt and is hidden
            // after they are reparented.
            guildScreen.m_SmallLoadingWindow.gameObject.SetActive(true);
            // The member count comes from the id column alone. Every other column is indexed with
            // the same i, so each must hold at least as many entries as the id column, or the
            // indexing throws.
            string[] guildMemberData = www_Guild_Post.text.Split('@');
            string[] memberIDs = guildMemberData[0].Split(','); // 멤버 id
            string[] memberGenders = guildMemberData[1].Split(','); // 멤버 성별
            string[] memberNames = guildMemberData[2].Split(','); // 멤버 캐릭터 이름
            string[] memberPositions = guildMemberData[3].Split(','); // 멤버 길드 직책
            string[] memberThreeLogins = guildMemberData[4].Split(',');
            string[] memberLatest = guildMemberData[5].Split(','); // 멤버 최근 접속일
            string[] memberGuilds = guildMemberData[6].Split(','); // 멤버 길드 id
            string[] memberCharacterLevels = guildMemberData[7].Split(','); // 멤버 레벨
            string[] memberOnline = guildMemberData[8].Split(','); // 멤버 접속 상태

            // 길드 에서 길드 정보가 호출 될 때 마다, 멤버 리스트를 초기화 시켜줘야한다.
            if (guildScreen.m_DataScreen.memberSlots == null)
                guildScreen.m_DataScreen.memberSlots = new List<MemberSlot>();
            // Old column GameObjects are destroyed and the list is cleared before the rebuild.
            // Because the list starts empty and gains one slot per pass, the reuse branch below
            // never finds an existing slot, so every member gets a newly instantiated column.
            for (int i = 0; i < guildScreen.m_DataScreen.memberSlots.Count; i++)
            {
                UnityEngine.Object.Destroy(guildScreen.m_DataScreen.memberSlots[i].gameObject);
            }
            guildScreen.m_DataScreen.memberSlots.Clear();
            
            // Column에 멤버 길드 정보 초기화
            for (int i = 0; i < memberIDs.Length; i++)
            {
                MemberSlot member = null;
                if (guildScreen.m_DataScreen.memberSlots.Count > i)
                {
                    member = guildScreen.m_DataScreen.memberSlots[i];
                }
                else
                {
                    // Each new column is instantiated from the "GuildMemberColumn" prefab in the
                    // lobby bundle at GameInformation.lobbyBundleVersion.
                    var newMember = UnityEngine.Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleUiPrefab("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "GuildMemberColumn"));
                    member = newMember.GetComponent<MemberSlot>();
                    guildScreen.m_DataScreen.memberSlots.Add(member);
                }

                // int.Parse throws on any non-numeric entry, which ends the coroutine before the
                // list is sorted or reparented.
                member.m_PlayerID = int.Parse(memberIDs[i]);
                member.m_Gender = int.Parse(memberGenders[i]);
                member.m_PlayerName = memberNames[i];
                member.m_Position = int.Parse(memberPositions[i]);
                member.m_ChechkLoint = int.Parse(memberThreeLogins[i]);

                if (memberNames[i].Equals(GameInformation.FinalUsername) && GuildName.Equals(GameInformation.GuildNames)) // 서버에서 찾은 이름과 보유한 이름과 같은지, 길드중 같은 길드에 있어야한다.
                {
                    // Only a row whose name and guild both match writes GuildPoition. If no row
                    // matches, the previous value stays.
                    GameInformation.GuildPoition = member.m_Position;
                }

                // 날짜 계산 연산
                if (memberOnline[i].Equals("Online"))
                    member.m_LastLogin = string.Format("<color=#00FF00FF>{0}</color>", Localization.Localize("Exist"));
                else
                    member.m_LastLogin = Guild_Instance.DateCalculation(memberLatest[i]);

                // InitializeText is called last, after every field of the slot has been set from
                // the reply.
                member.MyGuild = int.Parse(memberGuilds[i]);
                member.m_PlayerLevel = int.Parse(memberCharacterLevels[i]);
                member.InitializeText();
            }

            // 멤버 순서 정렬
            guildScreen.m_DataScreen.memberSlots.Sort((slot1, slot2) =>
            {
                // The comparer returns 1 when slot1 has the lower position, which sorts by
                // position in descending order. For example, positions 0, 2, 1 end up as 2, 1, 0.
                // List.Sort is not stable, so members with equal positions may swap places.
                if (slot1.m_Position < slot2.m_Position)
                    return 1; // slot2가 우선 배치

                else if (slot1.m_Position > slot2.m_Position)
                    return -1; // slot1이 우선 배치

                else
                    return 0;
            });
            // SetParent adds each slot as the last child of ContentParent, so the on-screen order
            // follows the sorted list.
            guildScreen.m_DataScreen.memberSlots.ForEach(x => x.transform.SetParent(guildScreen.m_DataScreen.ContentParent));
            // 로딩 창 비활성화
            guildScreen.m_SmallLoadingWindow.gameObject.SetActive(false);
        }
        /// <summary>
        /// Posts only the identity fields and passes the reply text unchanged to action. On a
        /// transport error, action is never called.
        /// </summary>
        public override IEnumerator RandomGuildData(System.Action<string> action)
        {
            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
            string Guild_Data_URL = "https://www.gameserver.example/DatabasePhp/Guild/Management/Random_Guild_List.php";
            WWWForm Guild_Data_Form = new WWWForm();

            Guild_Data_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Guild_Data_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Guild_Data_Form.AddField("codec", code);

            WWW Guild_User_Post = new WWW(Guild_Data_URL, Guild_Data_Form);
            // The request is yielded once before the isDone polling loop starts.
            yield return Guild_User_Post.Get;
            while (!Guild_User_Post.isDone)
            {
                yield return null;
            }
            if (Guild_User_Post.error != null)
            {
                ShowConnectionError();
                yield break;
            }
            action(Guild_User_Post.text);
        }
        /// <summary>
        /// Posts the identity fields to the attendance-reward script and passes the reply text
        /// straight to action. Nothing here parses the reply or changes any UI beyond the error
        /// path.
        /// </summary>
        public override IEnumerator GuildCompensation(System.Action<string> action)
        {
            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
            string Guild_Data_URL = "https://www.gameserver.example/DatabasePhp/Guild/Management/Reward_Attendance_Guild.php";
            WWWForm Guild_Data_Form = new WWWForm();
            Guild_Data_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Guild_Data_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Guild_Data_Form.AddField("codec", code);

            WWW www_guild_Fund = new WWW(Guild_Data_URL, Guild_Data_Form);
            yield return www_guild_Fund.Get;
            while (!www_guild_Fund.isDone)
            {
                yield return null;
            }
            if (www_guild_Fund.error != null)
            {
                ShowConnectionError();
                yield break;
            }
            // The action runs once, only when the request succeeds.
            action(www_guild_Fund.text);
        }
        /// <summary>
        /// Reads two gold values for the current guild into the guild screen's data screen. A reply
        /// of "1500,300" sets m_MyAllDonatedGold to 1500 and m_ActivityFeeGold to 300. An empty
        /// part becomes 0, so ",300" gives 0 and 300. A non-empty reply must contain a comma,
        /// because Fundstr[1] is read unconditionally. action runs only when the reply is
        /// non-empty, and the loading panel is closed either way.
        /// </summary>
        public override IEnumerator LoadFundData(System.Action action)
        {
            GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();
            UIScreenManager.Instance.Show("LoadingWindowPanel2");
            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
            string Guild_Data_URL = "https://www.gameserver.example/DatabasePhp/Guild/PublicGold/Get_Guild_Have_Gold.php";
            WWWForm Guild_Data_Form = new WWWForm();
            Guild_Data_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Guild_Data_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Guild_Data_Form.AddField("codec", code);
            Guild_Data_Form.AddField("guild_Name", GameInformation.GuildNames);

            WWW www_guild_Fund = new WWW(Guild_Data_URL, Guild_Data_Form);

            yield return www_guild_Fund[0];

            while (!www_guild_Fund.isDone)
            {
                yield return null;
            }

            if (www_guild_Fund.error != null)
            {
                ShowConnectionError();
                yield break;
            }
            if (string.IsNullOrEmpty(www_guild_Fund.text) == false)
            {
                var Fundstr = www_guild_Fund.text.Split(new char[] { ',' });
                if (string.IsNullOrEmpty(Fundstr[0]) == false)
                    guildScreen.m_DataScreen.m_MyAllDonatedGold = System.Int32.Parse(Fundstr[0]);
                else
                    guildScreen.m_DataScreen.m_MyAllDonatedGold = 0;
                if (string.IsNullOrEmpty(Fundstr[1]) == false)
                    guildScreen.m_DataScreen.m_ActivityFeeGold = System.Int32.Parse(Fundstr[1]);
                else
                    guildScreen.m_DataScreen.m_ActivityFeeGold = 0;
                // The callback runs after both fields are set, so it can read the new values.
                action();
            }
            LoadingWindowScreen loading = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loading != null)
                loading.OnBack();
            yield return null;
        }
        /// <summary>
        /// Sends a donation with guild_Gold and target_Gold for the current guild. Reply "0"
        /// invokes action(true), and any other text invokes action(false), so action always runs
        /// exactly once. This method neither opens nor closes the loading panel itself.
        /// </summary>
        public override IEnumerator DonatePHP(System.Action<bool> action, int guild_Gold, int target_Gold)
        {
            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
            string Guild_Data_URL = "https://www.gameserver.example/DatabasePhp/Guild/PublicGold/Donate_Guild_Gold.php";
            WWWForm Guild_Data_Form = new WWWForm();
            Guild_Data_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Guild_Data_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Guild_Data_Form.AddField("codec", code);
            Guild_Data_Form.AddField("guild_Name", GameInformation.GuildNames);
            Guild_Data_Form.AddField("guild_Gold", guild_Gold);
            Guild_Data_Form.AddField("target_Gold", target_Gold);

            WWW www_guild_Fund = new WWW(Guild_Data_URL, Guild_Data_Form);

            yield return www_guild_Fund[0];

            while (!www_guild_Fund.isDone)
            {
                yield return null;
            }
            if (www_guild_Fund.error != null)
            {
                // The unstable-connection message is shown and the action is invoked with false.
                ShowConnectionError();
                action(false);
                yield break;
            }
            // The comparison is exact, so "0" with trailing whitespace or a newline counts as
            // failure.
            if (www_guild_Fund.text == "0")
                action(true);
            else
                action(false);
        }
        /// <summary>
        /// Works like DonatePHP but also sends target_PlayerCount. On a completed request it closes
        /// the loading panel, which it did not open, before reporting the result. Only the exact
        /// reply "0" counts as success.
        /// </summary>
        public override IEnumerator Divide_Guild_Gold(System.Action<bool> action, int guild_Gold, int target_Gold, int target_PlayerCount)
        {
            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
            string Guild_Data_URL = "https://www.gameserver.example/DatabasePhp/Guild/PublicGold/Divide_Guild_Gold.php";
            WWWForm Guild_Data_Form = new WWWForm();
            Guild_Data_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Guild_Data_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Guild_Data_Form.AddField("codec", code);
            Guild_Data_Form.AddField("guild_Name", GameInformation.GuildNames);
            Guild_Data_Form.AddField("guild_Gold", guild_Gold);
            Guild_Data_Form.AddField("target_Gold", target_Gold);
            Guild_Data_Form.AddField("target_PlayerCount", target_PlayerCount);
            WWW www_guild_Fund = new WWW(Guild_Data_URL, Guild_Data_Form);

            yield return www_guild_Fund[0];

            while (!www_guild_Fund.isDone)
            {
                yield return null;
            }
            if (www_guild_Fund.error != null)
            {
                ShowConnectionError();
                action(false);
                yield break;
            }
            // The loading panel is closed before the callback runs, so any panel the callback
            // opens is not covered by it.
            LoadingWindowScreen loading = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loading != null)
                loading.OnBack();
            if (www_guild_Fund.text == "0")
                action(true);
            else
                action(false);
        }
        /// <summary>
        /// Loads the accessories equipped on another player's companion in slot.SlotIndex and shows
        /// them in the companion detail panel. The reply's '+' section 1 is split on '@' into at
        /// least 13 columns. Index 0 holds the type code, 1 names, 2 and 3 the main option, 4 the
        /// sub-option count, 5 to 10 three sub-option type and rate pairs, 11 grade and 12 upgrade
        /// level. Any exception in parsing or UI setup is caught; the catch only closes the loading
        /// panel and shows no message.
        /// </summary>
        public override IEnumerator OrherCompanionData(PetEquipmentSlot slot, int idnum, int chargen)
        {
            var LobbyHUDPanel = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
            UIScreenManager.Instance.Show("LoadingWindowPanel2");

            string passcode = timerLoadingScreen.key_val;

            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

            string Guild_Data_URL = "https://www.gameserver.example/DatabasePhp/Guild/PlayerInformation/View_Details_Guild_Player_Companion_Infomation.php";

            WWWForm Guild_Data_Form = new WWWForm();
            Guild_Data_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Guild_Data_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Guild_Data_Form.AddField("codec", code);
            Guild_Data_Form.AddField("guild_playerIdnum", idnum);
            Guild_Data_Form.AddField("guild_playerChargen", chargen);
            Guild_Data_Form.AddField("guild_companionSlot", slot.SlotIndex);

            WWW wwwUser_Info = new WWW(Guild_Data_URL, Guild_Data_Form);
            yield return wwwUser_Info.Get;

            while (!wwwUser_Info.isDone)
            {
                yield return null;
            }
            if (wwwUser_Info.error != null)
            {
                ShowConnectionError();
                yield break;
            }
            try
            {
                string[] compData = wwwUser_Info.text.Split(new char[] { '+' });//0번에 펫 정보가 들어있어서 1번을 파싱한다.
                string[] Items = compData[1].Split(new char[] { '@' });
                string[] ItemIndex = Items[0].Split(new char[] { ',' });
                string[] ItemNames = Items[1].Split(new char[] { ',' });

                string[] ItemMainType = Items[2].Split(new char[] { ',' });
                string[] ItemMainRate = Items[3].Split(new char[] { ',' });

                string[] ItemSub1Type = Items[5].Split(new char[] { ',' });
                string[] ItemSub1Rate = Items[6].Split(new char[] { ',' });

                string[] ItemSub2Type = Items[7].Split(new char[] { ',' });
                string[] ItemSub2Rate = Items[8].Split(new char[] { ',' });

                string[] ItemSub3Type = Items[9].Split(new char[] { ',' });
                string[] ItemSub3Rate = Items[10].Split(new char[] { ',' });

                string[] ItemGrade = Items[11].Split(new char[] { ',' });

                string[] ItemUpgradeLevel = Items[12].Split(new char[] { ',' });
                //itemincrement
                string[] ItemIncrements = Items[4].Split(new char[] { ',' });
                for (int i = 0; i < ItemIndex.Length; i++)
                {
                    AccessoryItem item = new AccessoryItem();

                    item.Status = AccessoryItem.ItemStatus.EQUIPPED;
                    item.ItemName = ItemNames[i];
                    int itemIndex = 0;
                    // Type code "1" maps to accessory type 3, and "2" or "3" map to 4. Any other
                    // code leaves it at 0. For example, "3" gives 4.
                    switch (ItemIndex[i])
                    {
                        case "1":
                            itemIndex = 3;
                            break;
                        case "2":
                        case "3":
                            itemIndex = 4;
                            break;
                    }
                    item.AccessoryType = itemIndex;
                    item.MainOption = new AccessoryItem.AccessoryOption(Int32.Parse(ItemMainType[i]), float.Parse(ItemMainRate[i]), itemIndex, true);

                    // The sub-option array length comes from column 4. A non-empty sub-option at a
                    // position beyond that length throws IndexOutOfRange, which the catch absorbs.
                    // For example, a count of 2 with a third sub type set ends the parse.
                    item.SubOptions = new AccessoryItem.AccessoryOption[Int32.Parse(ItemIncrements[i])];
                    if (string.IsNullOrEmpty(ItemSub1Type[i]) == false)
                    {
                        item.SubOptions[0] = new AccessoryItem.AccessoryOption(Int32.Parse(ItemSub1Type[i]), float.Parse(ItemSub1Rate[i]), itemIndex);
                    }
                    if (string.IsNullOrEmpty(ItemSub2Type[i]) == false)
                    {
                        item.SubOptions[1] = new AccessoryItem.AccessoryOption(Int32.Parse(ItemSub2Type[i]), float.Parse(ItemSub2Rate[i]), itemIndex);
                    }
                    if (string.IsNullOrEmpty(ItemSub3Type[i]) == false)
                    {
                        item.SubOptions[2] = new AccessoryItem.AccessoryOption(Int32.Parse(ItemSub3Type[i]), float.Parse(ItemSub3Rate[i]), itemIndex);
                    }
                    // The server grade is shifted by one before the cast, so a server value of 0
                    // becomes enum value 1. Grades outside the four cases below keep the default
                    // itemMaxUpgradeLevel.
                    item.Grade = (AccessoryItem.AccessoryGrade)(Int32.Parse(ItemGrade[i]) + 1);
                    switch (item.Grade)//등급
                    {
                        case AccessoryItem.AccessoryGrade.Normal:
                            item.itemMaxUpgradeLevel = 5;
                            break;
                        case AccessoryItem.AccessoryGrade.Rare:
                            item.itemMaxUpgradeLevel = 10;
                            break;
                        case AccessoryItem.AccessoryGrade.Unique:
                            item.itemMaxUpgradeLevel = 15;
                            break;
                        case AccessoryItem.AccessoryGrade.Legendary:
                            item.itemMaxUpgradeLevel = 20;
                            break;
                    }
                    item.ItemUpgradeLevel = Int32.Parse(ItemUpgradeLevel[i]);
                    // The same type code picks the target: "1" the amulet, "2" ring 1 and "3" ring
                    // 2. Items with any other code are built but not stored. A later entry with
                    // the same code overwrites an earlier one.
                    switch (ItemIndex[i]) //타입 아이템 착용 위치
                    {
                    case "1":
                        slot.PetItemData.AmuletData = item;
                            break;
                    case "2":
                        slot.PetItemData.Ring1Data = item;
                            break;
                    case "3":
                        slot.PetItemData.Ring2Data = item;
                            break;
                    }
                }
                CompanionDetailScreen companionView = UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen;
                UIScreenManager.Instance.Show("CompanionDetailPanel");
                companionView = UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen;
                if (companionView != null)
                {
                    // The equipment panel is hidden and the detail panel's first child Image is
                    // disabled while the companion's data is shown.
                    EquipmentScreen screen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
                    screen.gameObject.SetActive(false);
                    companionView.transform.GetChild(0).GetComponent<Image>().enabled = false;
                    companionView.PetDetailSlot.PetItemData = slot.PetItemData;
                    companionView.PetAmuletMaterialSlots.AmuletData = slot.PetItemData.AmuletData;
                    companionView.PetRing1MaterialSlots.Ring1Data = slot.PetItemData.Ring1Data;
                    companionView.PetRing2MaterialSlots.Ring2Data = slot.PetItemData.Ring2Data;
                    companionView.PetDetailSlot.PetSlotState = PetInventorySlot.SlotState.FULL;
                    // The button group is hidden and the accessory slots and companion texts are
                    // shown before InitializeWindow lays out the window.
                    companionView.ButtonGroupObject.SetActive(false);
                    companionView.AcessorySlotObject.SetActive(true);
                    companionView.PetAmuletMaterialSlots.PetCompanionText.gameObject.SetActive(true);
                    companionView.PetRing1MaterialSlots.PetCompanionText.gameObject.SetActive(true);
                    companionView.PetRing2MaterialSlots.PetCompanionText.gameObject.SetActive(true);
                    companionView.InitializeWindow();
                }
            LoadingWindowScreen loading = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loading != null)
                loading.OnBack();
            }
            catch
            {
                // Any parse or UI exception lands here. The loading panel is closed so the screen
                // does not stay blocked.
                LoadingWindowScreen loading = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                if (loading != null)
                    loading.OnBack();
            }
            yield return null;
        }
        /// <summary>
        /// Searches for another guild player using the target taken from the lobby HUD and passes
        /// the reply text to action. otherPlayerPetName and otherPlayerPetGender are parsed as
        /// integers and sent as the target's idnum and chargen, so both must hold integer text. The
        /// loading panel is shown before they are parsed.
        /// </summary>
        public override IEnumerator LoadInfomation(System.Action<string> action)
        {
            UIScreenManager.Instance.Show("LoadingWindowPanel2");
            var LobbyHUDPanel = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;

            string passcode = timerLoadingScreen.key_val;

            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

            string Guild_Data_URL = "https://www.gameserver.example/DatabasePhp/Guild/PlayerInformation/Search_Guild_Player.php";

            WWWForm Guild_Data_Form = new WWWForm();
            Guild_Data_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Guild_Data_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Guild_Data_Form.AddField("codec", code);
            Guild_Data_Form.AddField("guild_playerIdnum", Int32.Parse(LobbyHUDPanel.otherPlayerPetName));
            Guild_Data_Form.AddField("guild_playerChargen", Int32.Parse(LobbyHUDPanel.otherPlayerPetGender));

            WWW wwwUser_Info = new WWW(Guild_Data_URL, Guild_Data_Form);

            yield return wwwUser_Info[0];

            while (!wwwUser_Info.isDone)
            {
                yield return null;
            }
            if (wwwUser_Info.error != null)
            {
                ShowConnectionError();
                yield break;
            }
            // action runs before the loading panel closes. On a transport error, action is never
            // called, and ShowConnectionError closes the panel instead.
            action(wwwUser_Info.text);
            
            LoadingWindowScreen loading = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loading != null)
                loading.OnBack();
        
                yield return null;
        }
    }
}
