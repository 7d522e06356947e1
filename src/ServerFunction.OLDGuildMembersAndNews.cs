/*
 * Sends guild management requests to the server and applies the replies to the game state and UI.
 * Each coroutine builds a form holding the player's idnum and chargen and a codec hash computed
 * from those two and timerLoadingScreen.key_val. It posts the form with SendLog.WWW, waits until
 * isDone, and on a network error calls ShowConnectionError and stops. Short replies are status
 * codes compared as exact strings, then passed to a callback or shown as messages. Longer replies
 * are '@'-separated sections of ','-separated columns, parsed into slot lists that live on the
 * screen objects passed in and grow by instantiating lobby-bundle prefabs. The methods read and,
 * when a guild is created, write shared GameInformation fields such as GuildNames.
 */
using UnityEngine;
using System.Collections;
using System;
using TMPro;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public static partial class ServerFunction
{ 
    public partial class OLDGuild : Guild_Instance
    {
        /// <summary>
        /// Asks the server to move the member PlayerID, whose chargen is sent as gender, to the
        /// guild position NextPosition in the guild named in GameInformation.GuildNames. Only the
        /// exact reply "0" reports true. Any other text reports false, including an empty reply or
        /// "0" with trailing whitespace.
        /// </summary>
        public override IEnumerator SetDelegationAndAppointment(int NextPosition, int PlayerID, int gender, Action<bool> action)
        {
            // The codec is the Md5Sum of idnum and chargen, joined as text and followed by
            // key_val. Every request in this class computes it the same way, so a change to the
            // key or to the join order has to be made in every method.
            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
            string Guild_Data_URL = "https://www.belretor.example/DatabasePhp/Guild/Management/Change_Guild_Position.php";
            WWWForm Guild_Data_Form = new WWWForm();
            //PlayerID
            Guild_Data_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Guild_Data_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Guild_Data_Form.AddField("codec", code);

            //길드네임 
            Guild_Data_Form.AddField("guild_Name", GameInformation.GuildNames);

            // 목표길드직책 지정
            Guild_Data_Form.AddField("guild_Position", NextPosition);

            //임명대상
            Guild_Data_Form.AddField("guild_delayPlayerIdnum", PlayerID);
            Guild_Data_Form.AddField("guild_delayPlayerChargen", gender);
            WWW wwwExit_User = new WWW(Guild_Data_URL, Guild_Data_Form);
            // The request's Get is yielded once, and then isDone is polled once per frame until
            // the request reports completion.
            yield return wwwExit_User.Get;
            while (!wwwExit_User.isDone)
            {
                yield return null;
            }
            if (wwwExit_User.error != null)
            {
                // On a network error the unstable-connection message is shown and this run stops.
                // Only a run that gets a reply calls action.
                ShowConnectionError();
                yield break;
            }
            if (wwwExit_User.text == "0")
            {
                action(true);
            }
            else
            {
                action(false);
            }
        }

        /// <summary>
        /// Asks the server to remove the member PlayerID with chargen Gender from the current
        /// guild. action gets true for "0" and false for "-2".
        /// </summary>
        public override IEnumerator ExitPlayer(int PlayerID, int Gender, Action<bool> action)
        {
            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
            string Guild_Data_URL = "https://www.belretor.example/DatabasePhp/Guild/Management/Forced_Withdrawal_Guild.php";
            WWWForm Guild_Data_Form = new WWWForm();

            //PlayerID
            Guild_Data_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Guild_Data_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Guild_Data_Form.AddField("codec", code);

            //길드네임 
            Guild_Data_Form.AddField("guild_Name", GameInformation.GuildNames);

            //추방대상
            Guild_Data_Form.AddField("guild_outPlayerIdnum", PlayerID);
            Guild_Data_Form.AddField("guild_outPlayerChargen", Gender);

            WWW wwwExit_User = new WWW(Guild_Data_URL, Guild_Data_Form);
            yield return wwwExit_User.Get;
            while (!wwwExit_User.isDone)
            {
                yield return null;
            }

            if (wwwExit_User.error != null)
            {
                ShowConnectionError();
                yield break;
            }
            // If the reply is empty or is any code other than "0" and "-2", action is never
            // called, so a caller waiting on the callback gets no answer.
            if (!string.IsNullOrEmpty(wwwExit_User.text))
            {
                if (wwwExit_User.text == "0")
                {
                    //성공
                    action(true);
                }
                else if (wwwExit_User.text == "-2")
                {
                    action(false);
                }
            }
        }

        /// <summary>
        /// Fetches information for the guild named in GuildName, which need not be the player's own
        /// guild. The raw reply text goes to action unparsed, and the caller does all decoding.
        /// </summary>
        public override IEnumerator GuildData(string GuildName, Action<string> action)
        {
            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
            string Guild_Data_URL = "https://www.belretor.example/DatabasePhp/Guild/Management/Get_Guild_Information.php";
            WWWForm Guild_Data_Form = new WWWForm();
            Guild_Data_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Guild_Data_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Guild_Data_Form.AddField("codec", code);

            //길드네임 
            Guild_Data_Form.AddField("guild_Name", GuildName);
            WWW Guild_Info_Post = new WWW(Guild_Data_URL, Guild_Data_Form);
            yield return Guild_Info_Post.Get;
            while (!Guild_Info_Post.isDone)
            {
                yield return null;
            }

            if (Guild_Info_Post.error != null)
            {
                ShowConnectionError();
                yield break;
            }
            // An empty reply is passed on as null, so a caller can tell that nothing came back
            // apart from getting a string.
            if (string.IsNullOrEmpty(Guild_Info_Post.text))
            {
                action(null);
                yield break;
            }

            action(Guild_Info_Post.text);
        }

        /// <summary>
        /// Loads the pending join applicants of the player's guild and fills
        /// guildNews.m_singupSlots with one visible slot per applicant.
        /// </summary>
        public override IEnumerator SingUpData(GuildNewsScreen guildNews)
        {
            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
            // The small loading window is hidden again on the network-error, empty-reply and
            // success paths.
            guildNews.SmallLoadingWindow.gameObject.SetActive(true);
            string Guild_Data_URL = "https://www.belretor.example/DatabasePhp/Guild/Management/Get_Guild_Limit_PlayerList.php";

            WWWForm Guild_Data_Form = new WWWForm();
            Guild_Data_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Guild_Data_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Guild_Data_Form.AddField("codec", code);

            //길드네임 
            Guild_Data_Form.AddField("guild_Name", GameInformation.GuildNames);
            WWW Guild_User_Post = new WWW(Guild_Data_URL, Guild_Data_Form);
            yield return Guild_User_Post.Get;
            while (!Guild_User_Post.isDone)
            {
                yield return null;
            }
            if (Guild_User_Post.error != null)
            {
                guildNews.SmallLoadingWindow.gameObject.SetActive(false);
                ShowConnectionError();
                yield break;
            }
            if (string.IsNullOrEmpty(Guild_User_Post.text))
            {
                guildNews.SmallLoadingWindow.gameObject.SetActive(false);
                yield break;
            }
            // The reply has four '@'-separated sections: ids, genders, names and levels. Each is a
            // ','-separated list in the same order, so entry i of every section describes one
            // applicant. For example, "12,15@0,1@A,B@30,41" fills two slots: id 12, gender 0, name
            // A, level 30, and id 15, gender 1, name B, level 41.
            string[] DATA = Guild_User_Post.text.Split('@');
            //구분자 길드

            string[] User_id = DATA[0].Split(',');
            //신청자 수만큼 세팅                       
            string[] User_gender = DATA[1].Split(',');
            string[] User_name = DATA[2].Split(',');
            string[] User_level = DATA[3].Split(',');
            // The list is created on first use and kept on the screen object, so later calls reuse
            // the slots made here.
            if (guildNews.m_singupSlots == null)
            {
                guildNews.m_singupSlots = new System.Collections.Generic.List<SingupSlot>();
            }
            // Every existing slot is hidden first. The loop then shows again only the first
            // User_id.Length of them, so applicants from an earlier, longer reply are no longer
            // shown.
            guildNews.m_singupSlots.ForEach(x => x.gameObject.SetActive(false));
            for (int i = 0; i < User_id.Length; i++)
            {
                SingupSlot Slot = null;
                if (guildNews.m_singupSlots.Count > i)
                {
                    //있으면..
                    Slot = guildNews.m_singupSlots[i];
                    Slot.gameObject.SetActive(true);
                }
                else
                {
                    // New slots are added only when the list is shorter than the reply. Slots
                    // beyond the reply's row count stay hidden.
                    GameObject go = UnityEngine.Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleUiPrefab("https://www.belretor.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "SingupData"));
                    // Only newly created slots are parented here, under ContentParents[1]. Reused
                    // slots keep the parent they already had.
                    go.transform.SetParent(guildNews.ContentParents[1]);
                    Slot = go.GetComponent<SingupSlot>();
                    guildNews.m_singupSlots.Add(Slot);
                }
                // Int32.Parse throws on text that is not a whole number. The rest of the run,
                // including hiding the loading window, then does not happen.
                Slot.PlayerID = Int32.Parse(User_id[i]);
                Slot.playerGender = Int32.Parse(User_gender[i]);
                Slot.playerName = User_name[i];
                Slot.PlayerLevel = Int32.Parse(User_level[i]);
                // OnTextInitialized is called only after all four fields are assigned, so it reads
                // this applicant's values, not leftovers from a reused slot.
                Slot.OnTextInitialized();
            }
            guildNews.SmallLoadingWindow.gameObject.SetActive(false);
        }

        /// <summary>
        /// Shows LoadingWindowPanel2, requests the top guild ranking and fills m_GuildRankingSlots,
        /// one slot per ranked guild, under ParentTransform.
        /// </summary>
        public override IEnumerator LoadRankingData(System.Collections.Generic.List<GuildRankingSlot> m_GuildRankingSlots, Transform ParentTransform)
        {
            LoadingWindowScreen loadingWindow = null;
            UIScreenManager.Instance.Show("LoadingWindowPanel2");
            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
            string Guild_Data_URL = "https://www.belretor.example/DatabasePhp/Guild/Management/Get_Ranking_Guild.php";
            WWWForm Guild_Data_Form = new WWWForm();
            Guild_Data_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Guild_Data_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Guild_Data_Form.AddField("codec", code);
            // The min and max fields ask for ranks 1 to 10.
            Guild_Data_Form.AddField("min", 1);
            Guild_Data_Form.AddField("max", 10);
            WWW Guild_User_Post = new WWW(Guild_Data_URL, Guild_Data_Form);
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
            // An empty reply closes the loading window and shows "The guild does not exist." No
            // slot is changed.
            if (string.IsNullOrEmpty(Guild_User_Post.text))
            {
                loadingWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                if (loadingWindow != null)
                {
                    loadingWindow.OnBack();
                }
                UIScreenManager.Instance.Show("DynamicErrorPanel");
                DynamicErrorScreen DynamicErrorRef = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                DynamicErrorRef.InitializeMessage("The guild does not exist.");
                yield break;
            }
            // The reply has ten '@'-separated sections, in this order: rank, name, points, master
            // name, member count, introduction, image data, width, height and format. Each is
            // ','-separated and aligned by index, so entry i of each section belongs to the same
            // guild.
            string[] ref_data = Guild_User_Post.text.Split('@');
            //구분자 길드

            string[] ranking_num = ref_data[0].Split(',');
            string[] guild_name = ref_data[1].Split(',');//길드네임
            string[] guild_point = ref_data[2].Split(',');
            string[] guild_masterName = ref_data[3].Split(',');//길드장 닉네임
            string[] guild_peopleCount = ref_data[4].Split(',');//현재인원/총원
            string[] guild_Introduce = ref_data[5].Split(',');
            string[] guild_imagebyte = ref_data[6].Split(',');
            string[] guild_imagewidth = ref_data[7].Split(',');
            string[] guild_imageheight = ref_data[8].Split(',');
            string[] guild_imageformat = ref_data[9].Split(',');

            for (int i = 0; i < ranking_num.Length; i++)
            {
                GuildRankingSlot Slot = null;

                GameObject go;

                // Reused slots are filled in place and are not hidden first. Slots past this
                // reply's count keep whatever they showed before.
                if (m_GuildRankingSlots.Count > i)
                {
                    //있으면..
                    Slot = m_GuildRankingSlots[i];
                }
                else
                {
                    //새로만들어서 리스트의 +1인덱스에 추가해주기
                    go = UnityEngine.Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleUiPrefab("https://www.belretor.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "GuildRankingSlot"));
                    Slot = go.GetComponent<GuildRankingSlot>();

                    m_GuildRankingSlots.Add(Slot);
                }

                Slot.m_GuildName = guild_name[i];
                Slot.m_RankingNumber = int.Parse(ranking_num[i]);
                Slot.m_GuildMaster = guild_masterName[i];
                Slot.m_GuildMemberCount = int.Parse(guild_peopleCount[i]);
                Slot.m_GuildIntroduction = guild_Introduce[i];

                // Width, height and format are reset to 0 before the image check. Without this, a
                // reused slot whose guild uses a default image would keep the previous guild's
                // image size.
                Slot.m_Width = 0;
                Slot.m_Height = 0;
                Slot.m_Format = 0;
                bool isDefaultImage = false;
                // An image entry equal to "0" through "5" counts as a default image index and is
                // stored as-is, with the size fields left at 0. For example, "3" matches at j = 3.
                // Any other entry, such as "12", matches no j, so width, height and format are
                // parsed from their sections.
                for (int j = 0; j < 6; j++)
                {
                    if (guild_imagebyte[i] == j.ToString())
                    {
                        Slot.m_binaryData = guild_imagebyte[i];
                        isDefaultImage = true;
                        break;
                    }
                }

                if (!isDefaultImage)
                {
                    Slot.m_Width = int.Parse(guild_imagewidth[i]);
                    Slot.m_Height = int.Parse(guild_imageheight[i]);
                    Slot.m_Format = int.Parse(guild_imageformat[i]);
                    Slot.m_binaryData = guild_imagebyte[i];
                }

                Slot.OnInitializedText();
                // SetParent also runs for reused slots, so every slot filled here ends up under
                // ParentTransform, whatever parent it had before.
                Slot.transform.SetParent(ParentTransform);
            }

            // The loading window opened at the start is closed here, on the empty-reply path or,
            // after a network error, with the unstable-connection message.
            loadingWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loadingWindow != null)
            {
                loadingWindow.OnBack();
            }
        }

        /// <summary>
        /// Sends a request to join the guild named in GuildName. The server's reply, parsed as an
        /// integer, goes to action, and each code is interpreted by the caller.
        /// </summary>
        public override IEnumerator JoinGuild(Action<int> action, string GuildName)
        {
            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
            string url = "https://www.belretor.example/DatabasePhp/Guild/Management/Join_Guild_Player.php";
            WWWForm GuildFrom = new WWWForm();
            GuildFrom.AddField("idnum", GameInformation.UserIDRandNumber);
            GuildFrom.AddField("chargen", GameInformation.CharacterPlayer);
            GuildFrom.AddField("codec", code);
            GuildFrom.AddField("guild_Name", GuildName);
            WWW www_Guild_Post = new WWW(url, GuildFrom);
            // This loop tests isDone before its first yield and yields Get on every pass, where
            // the other methods yield Get once and then null.
            while (!www_Guild_Post.isDone)
            {
                yield return www_Guild_Post.Get;
            }
            if (www_Guild_Post.error != null)
            {
                ShowConnectionError();
                yield break;
            }
            int result = 0;
            // If the reply is not an integer, including an empty reply, only an error is logged
            // and action is not called.
            if (Int32.TryParse(www_Guild_Post.text, out result))
            {
                action(result);
            }
            else
            {
                Debug.LogError("ServerFunction :: _JoinGuild Error");
            }
        }

        /// <summary>
        /// Sends an accept or refuse decision for the applicant PlayerID with chargen playerGender.
        /// event_Type 1 picks the accept wording and any other value picks the refusal wording. The
        /// result is only shown as a message built with playerName, and nothing is returned to the
        /// caller.
        /// </summary>
        public override IEnumerator Accept_And_Refuse(int event_Type, int PlayerID, int playerGender, string playerName)
        {
            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
            string Guild_Data_URL = "https://www.belretor.example/DatabasePhp/Guild/Management/Join_Limit_Accept_Guild_Player.php";
            WWWForm Guild_Data_Form = new WWWForm();
            //이벤트 타입 - 수락 : 1

            //PlayerID
            Guild_Data_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Guild_Data_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Guild_Data_Form.AddField("codec", code);

            //길드네임 
            Guild_Data_Form.AddField("guild_Name", GameInformation.GuildNames);
            Guild_Data_Form.AddField("guild_accept", event_Type);

            //대상 Idnum,chargen
            Guild_Data_Form.AddField("guild_delayPlayerIdnum", PlayerID);
            Guild_Data_Form.AddField("guild_delayPlayerChargen", playerGender);

            WWW Guild_User_Post = new WWW(Guild_Data_URL, Guild_Data_Form);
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
            if (string.IsNullOrEmpty(Guild_User_Post.text))
            {
                yield break;
            }
            // Only "0" and "-2" show a message. An empty reply or any other code ends without any
            // feedback. For "-2" with event_Type 1, the message says the player already has a
            // guild.
            switch (Guild_User_Post.text)
            {
                case "0":
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen DynamicErrorScreenRef0 = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    DynamicErrorScreenRef0.InitializeTradeMessage(playerName,
                                                                    event_Type == 1
                                                                    ? "has successfully signed up."
                                                                    : "s rejection was successful.");
                    break;
                case "-2":
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen DynamicErrorScreenRef1 = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    DynamicErrorScreenRef1.InitializeTradeMessage(playerName,
                                                                    event_Type == 1
                                                                    ? "already has a guild."
                                                                    : "error");
                    break;
            }
            yield return null;
        }

        /// <summary>
        /// Loads the guild news, turns each entry into a NewsSlot with a parsed timestamp, sorts
        /// all slots newest first and attaches them under ContentParents[0].
        /// </summary>
        public override IEnumerator NewsData(GuildNewsScreen newsScreen)
        {
            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
            newsScreen.SmallLoadingWindow.gameObject.SetActive(true);
            // After showing the small loading window, waits 0.3 seconds of scaled game time before
            // building and sending the request.
            yield return new WaitForSeconds(.3f);
            string Guild_Data_URL = "https://www.belretor.example/DatabasePhp/Guild/Management/Load_New_Guild_Notice.php";
            WWWForm Guild_Data_Form = new WWWForm();
            Guild_Data_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Guild_Data_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Guild_Data_Form.AddField("codec", code);

            //길드네임 
            Guild_Data_Form.AddField("guild_Name", GameInformation.GuildNames);
            WWW Guild_User_Post = new WWW(Guild_Data_URL, Guild_Data_Form);
            yield return Guild_User_Post.Get;
            while (!Guild_User_Post.isDone)
            {
                yield return null;
            }
            if (Guild_User_Post.error != null)
            {
                newsScreen.SmallLoadingWindow.gameObject.SetActive(false);
                ShowConnectionError();
                yield break;
            }

            if (string.IsNullOrEmpty(Guild_User_Post.text))
            {
                newsScreen.SmallLoadingWindow.gameObject.SetActive(false);
                yield break;
            }
            // A reply of exactly "2" is handled like an empty one: the loading window is hidden
            // and no slot changes.
            if (Guild_User_Post.text == "2")
            {
                newsScreen.SmallLoadingWindow.gameObject.SetActive(false);
                yield break;
            }

            // The reply has four sections: subject code, date, first value and second value. Each
            // is ','-separated and aligned by index.
            string[] DATA = Guild_User_Post.text.Split('@');
            string[] Notice_Subject = DATA[0].Split(',');
            //메시지 갯수만큼 세팅
            string[] Notice_Date = DATA[1].Split(',');
            string[] Notice_Value1 = DATA[2].Split(',');
            string[] Notice_Value2 = DATA[3].Split(',');
            string[] year = null;
            string[] time = null;
            //메시지 세팅
            GameObject go;
            for (int i = 0; i < Notice_Subject.Length; i++)
            {
                NewsSlot Slot = null;

                if (newsScreen.m_newsSlots.Count > i)
                {
                    //있으면..
                    Slot = newsScreen.m_newsSlots[i];


                    // Reused slots are detached here and reattached after sorting. SetParent to a
                    // new parent places the object last among its siblings, so reattaching in list
                    // order makes the on-screen order follow the sort.
                    if (Slot.gameObject != null && Slot.gameObject.transform.parent != null)
                    {
                        Slot.gameObject.transform.SetParent(null);
                    }
                }
                else
                {
                    //새로만들어서 리스트의 +1인덱스에 추가해주기
                    go = UnityEngine.Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleUiPrefab("https://www.belretor.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "NewsData"));
                    Slot = go.GetComponent<NewsSlot>();
                    newsScreen.m_newsSlots.Add(Slot);
                }

                // The date entry is split at its first space. The left part gives year, month and
                // day split on '-', and the right part gives hour, minute and second split on ':'.
                // Below, any fraction after '.' in the seconds is dropped, so "12:30:45.500" gives
                // second 45.
                year = Notice_Date[i].Split(' ')[0].Split('-');
                time = Notice_Date[i].Split(' ')[1].Split(':');

                // Codes "2" and "3" both give GuildApple. A code outside "0" to "5" sets no type
                // or name, only the dates below. The second value is read only for codes "0" and
                // "4".
                switch (Notice_Subject[i])
                {
                    case "0":
                        {
                            Slot.newsType = NewsSlot.NewsType.LevelUp;
                            Slot.m_PlayerName = Notice_Value1[i];
                            Slot.m_PlayerLevel = Notice_Value2[i];
                        }
                        break;
                    case "1":
                        {
                            Slot.newsType = NewsSlot.NewsType.GuildExit;
                            Slot.m_PlayerName = Notice_Value1[i];
                        }
                        break;
                    case "2":
                        {
                            Slot.newsType = NewsSlot.NewsType.GuildApple;
                            Slot.m_PlayerName = Notice_Value1[i];
                        }
                        break;
                    case "3":
                        {
                            Slot.newsType = NewsSlot.NewsType.GuildApple;
                            Slot.m_PlayerName = Notice_Value1[i];
                        }
                        break;
                    case "4":
                        {
                            Slot.newsType = NewsSlot.NewsType.GuildGold;
                            // For code "4", both values go through int.Parse and must be whole
                            // numbers, or the run stops here with the loading window still shown.
                            Slot.m_GuildGold = int.Parse(Notice_Value1[i]);
                            Slot.m_PlayerCount = int.Parse(Notice_Value2[i]);
                        }
                        break;
                    case "5":
                        {
                            Slot.m_Date = Notice_Date[i];
                            Slot.newsType = NewsSlot.NewsType.GuildExile;
                            Slot.m_PlayerName = Notice_Value1[i];
                        }
                        break;
                }

                // m_Date is set for every entry after the switch, so the assignment inside case
                // "5" gets the same value again.
                Slot.m_Date = Notice_Date[i];
                // The DateTime constructor throws on a value outside its valid range, such as
                // month 13 or hour 24. Such an entry ends the run before sorting.
                Slot.m_SystemDate = new System.DateTime(int.Parse(year[0]), int.Parse(year[1]), int.Parse(year[2]),
                                                        int.Parse(time[0]), int.Parse(time[1]), int.Parse(time[2].Split('.')[0]));
            }

            // Sorts newest first: when A is later than B the comparison returns -1, so A comes
            // first. The sort covers every slot in the list, including slots from an earlier,
            // longer reply that this call did not refill.
            newsScreen.m_newsSlots.Sort((NewsSlot A, NewsSlot B) =>
            {
                return A.m_SystemDate > B.m_SystemDate ? -1 :
                       A.m_SystemDate < B.m_SystemDate ? 1 : 0;
            });
            // Every slot in the list is reparented and has InitText called, in sorted order, after
            // all timestamps are set.
            newsScreen.m_newsSlots.ForEach((NewsSlot slot) =>
            {
                slot.gameObject.transform.SetParent(newsScreen.ContentParents[0]);
                slot.InitText();
            });

            newsScreen.SmallLoadingWindow.gameObject.SetActive(false);
            yield return null;
        }

        /// <summary>
        /// Shows LoadingWindowPanel2 and asks the server to create guildName with the given join
        /// way, introduction and image data. width, height and format default to 256, 256 and 5
        /// when the caller leaves them out.
        /// </summary>
        public override IEnumerator CreateGuildPHP(string guildName, int joinway, string introduce, string binaryString, int width = 256, int height = 256, int format = 5)
        {
            LoadingWindowScreen loadingWindowScreen = null;
            UIScreenManager.Instance.Show("LoadingWindowPanel2");
            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
            string Guild_Data_URL = "https://www.belretor.example/DatabasePhp/Guild/Management/Make_New_Guild.php";
            WWWForm Guild_Data_Form = new WWWForm();
            Guild_Data_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Guild_Data_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Guild_Data_Form.AddField("charname", GameInformation.FinalUsername);
            Guild_Data_Form.AddField("codec", code);

            //길드네임 
            Guild_Data_Form.AddField("guild_Name", guildName);

            //길드 이미지 텍스쳐 데이터
            Guild_Data_Form.AddField("binaryData", binaryString);
            Guild_Data_Form.AddField("width", width);
            Guild_Data_Form.AddField("height", height);
            Guild_Data_Form.AddField("format", format);
            Guild_Data_Form.AddField("join_way", joinway);

            Guild_Data_Form.AddField("Guild_Introduce", introduce);
            WWW GuildPost = new WWW(Guild_Data_URL, Guild_Data_Form);
            // This method yields the indexer value GuildPost[0] before polling isDone, where the
            // other methods yield Get.
            yield return GuildPost[0];
            while (!GuildPost.isDone)
            {
                yield return null;
            }

            if (GuildPost.error != null)
            {
                ShowConnectionError();
                yield break;
            }
            // "0" means success. Each other listed code maps to a fixed message, and a reply
            // matching no case is shown to the player as its raw text.
            switch (GuildPost.text)
            {
                case "0":
                    // On success, all open screens are backed out first. The new guild name and
                    // position value 8 are then stored in GameInformation before GuildPanel opens,
                    // so the panel opens after the player's guild data has changed.
                    UIScreenManager.Instance.AllBack();
                    GameInformation.GuildNames = guildName;
                    GameInformation.GuildPoition = 8;
                    UIScreenManager.Instance.Show("GuildPanel", "https://www.belretor.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.bundleVersion.Lobbybundle);
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen DynamicErrorScreenRef1 = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    DynamicErrorScreenRef1.InitializeRichMessage(string.Format("<color=yellow>{0}</color>\n{1}", guildName, Localization.Localize("We have created a new guild of Astra.")));
                    break;
                case "1":
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen DynamicErrorScreenRef2 = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    DynamicErrorScreenRef2.InitializeMessage("The name of the guild already exists.");
                    break;
                case "3":
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen DynamicErrorScreenRef3 = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    DynamicErrorScreenRef3.InitializeMessage("There is a guild already.");
                    break;
                case "-2":
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen DynamicErrorScreenRef4 = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    DynamicErrorScreenRef4.InitializeMessage("Guild creation failed.");
                    break;
                case "2":
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen DynamicErrorScreenRef6 = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    DynamicErrorScreenRef6.InitializeMessage("Please re-run the game.");
                    break;
                case "5":
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen DynamicErrorScreenRef7 = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    DynamicErrorScreenRef7.InitializeMessage("24 hours after leaving the guild did not go.");
                    break;
                default:
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen DynamicErrorScreenRef5 = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    DynamicErrorScreenRef5.InitializeMessage(GuildPost.text);
                    break;
            }

            // The loading window is closed after every reply. A network error returns earlier and
            // closes it with the unstable-connection message.
            loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loadingWindowScreen != null)
            {
                loadingWindowScreen.OnBack();
            }
            yield return null;
        }

        /// <summary>
        /// Shows LoadingWindowPanel2 and sends the edited guild name, image data and size, join way
        /// and introduction. The server's reply is parsed as an integer and passed to action.
        /// </summary>
        public override IEnumerator OnModifyData(string guild_name, string binaryData, int width, int height, int format, int join_way, string guild_Introduce, GuildDataScreen.eDataModifyEvent modifyEven, Action<int> action)
        {
            UIScreenManager.Instance.Show("LoadingWindowPanel2");

            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
            string Guild_Data_URL = "https://www.belretor.example/DatabasePhp/Guild/Management/Modify_Guild_Information.php";
            WWWForm Guild_Data_Form = new WWWForm();
            Guild_Data_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Guild_Data_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Guild_Data_Form.AddField("codec", code);

            //길드네임 
            Guild_Data_Form.AddField("guild_Name", guild_name);
            //길드 이미지 텍스쳐 데이터
            Guild_Data_Form.AddField("binaryData", binaryData);
            Guild_Data_Form.AddField("width", width);
            Guild_Data_Form.AddField("height", height);
            Guild_Data_Form.AddField("format", format);
            Guild_Data_Form.AddField("join_way", join_way);


            Guild_Data_Form.AddField("Guild_Introduce", guild_Introduce);

            WWW skill_Data_post = new WWW(Guild_Data_URL, Guild_Data_Form);
            yield return skill_Data_post.Get;

            while (!skill_Data_post.isDone)
            {
                yield return null;
            }

            if (skill_Data_post.error != null)
            {
                //Error
                ShowConnectionError();
                yield break;
            }

            // int.Parse throws on an empty or non-numeric reply. In that case action is not called
            // and the loading window stays open. action runs before the window is closed, so
            // anything it opens appears while the loading window is still active.
            action(int.Parse(skill_Data_post.text));

            LoadingWindowScreen loadingWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loadingWindow != null)
            {
                loadingWindow.OnBack();
            }
        }


    }
}
