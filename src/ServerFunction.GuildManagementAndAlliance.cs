/*
 * Talks to the guild web endpoints with coroutines and applies each reply to the UI and to the
 * shared GameInformation fields. renewGuild posts forms through WWWUtility.CreateWWW with the
 * player's uuid and reads JSON replies, where a retCode decides the outcome. OLDGuild posts idnum,
 * chargen and an Md5Sum codec through WWW directly and reads plain-text replies. Most methods show
 * LoadingWindowPanel2 before the request and look it up again afterwards, closing it only if it is
 * still the active screen. Results go back through the caller's callback or are written into the
 * active GuildScreenController and other screens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine.UI;
using encode;
using Firebase.Messaging;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;
public static partial class ServerFunction {

    public partial class renewGuild : Guild_Instance {
        /// <summary>
        /// Sends the edited guild name, the image data in binaryData with its width, height and
        /// format, the join method and the introduction. The raw modifyGuild retCode goes to action
        /// without any check, so the caller decides what each code means.
        /// </summary>
        public override IEnumerator OnModifyData(string guild_name, string binaryData, int width, int height, int format, int join_way,
            string guild_Introduce, GuildDataScreen.eDataModifyEvent modifyEven, System.Action<int> action) {
            // The loading panel opens first and closes only after the request coroutine has
            // finished, so it covers the whole round trip.
            UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty, -1);
            string Modify_Data_URL = "https://www.belretor.com/DatabasePhp/Guild/Management/Modify_Guild_Information.php";
       
            WWWForm Modify_Data_Form = new WWWForm ();
            // uuid identifies the player on every renewGuild request in this file, in place of the
            // idnum, chargen and codec fields that OLDGuild sends.
            Modify_Data_Form.AddField ("uuid", GameInformation.UserUniqueID);
            Modify_Data_Form.AddField ("guild_Name", guild_name);
            Modify_Data_Form.AddField ("binaryData", binaryData);
            Modify_Data_Form.AddField ("width", width);
            Modify_Data_Form.AddField ("height", height);
            Modify_Data_Form.AddField ("format", format);
            Modify_Data_Form.AddField ("join_way", join_way);
            Modify_Data_Form.AddField ("Guild_Introduce", guild_Introduce);

            WWWUtility utility = new WWWUtility();
            // The callback returns null when the reply was handled and an exception otherwise, and
            // every CreateWWW callback here follows this rule.
            yield return M.StartCoroutine(utility.CreateWWW(Modify_Data_URL, Modify_Data_Form, (EchoData) => {
                try {
                    var N = JSON.Parse(EchoData);
                    var retCode = N["modifyGuild"]["retCode"].AsInt;

                    // action runs inside the try, so an exception thrown by action itself is
                    // caught and returned just like a JSON parse failure.
                    action(retCode);
                    return null;
                }
                catch(System.Exception e) {
                    return e;
                }
			}, false, true));

            // The panel is fetched by name again rather than kept from Show. If it is no longer
            // the active screen, it is left alone.
            LoadingWindowScreen loadingWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if(loadingWindow != null) {
                loadingWindow.OnBack();
            }
        }

        /// <summary>
        /// Removes the player from guildName. When the outPlayerGuild retCode is positive, it
        /// resets the player's local guild state and opens the panel for players without a guild. A
        /// retCode of zero or below only shows the unstable-connection message.
        /// </summary>
        public override IEnumerator GuildLeave (string guildName) {
            // The guild screen is captured before the request because the success branch closes
            // it, so a GuildScreenController must be active when this runs.
            GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController> ();
            UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty, -1);
            string Guild_Data_URL = "https://www.belretor.com/DatabasePhp/Guild/Management/renew_Out_Player_Guild.php";
            
            WWWForm Guild_Data_Form = new WWWForm ();
            Guild_Data_Form.AddField ("uuid", GameInformation.UserUniqueID);
            Guild_Data_Form.AddField ("guild_Name", guildName);

            WWWUtility utility = new WWWUtility();
            yield return M.StartCoroutine(utility.CreateWWW(Guild_Data_URL, Guild_Data_Form, (EchoData) => {
                try {
                    var N = JSON.Parse(EchoData);
                    var retCode = N["outPlayerGuild"]["retCode"].AsInt;

                    if (retCode > 0) {
                        // Both flags are stored under keys that start with the character number,
                        // so character 2 writes 2AttendanceButton and 2First attendance. Other
                        // characters' values stay untouched.
                        PlayerPrefs.SetInt (GameInformation.CharacterPlayer.ToString () + "AttendanceButton", 0);
                        PlayerPrefs.SetInt (GameInformation.CharacterPlayer.ToString () + "First attendance", 0);
                        // OnBack and then OnBackAll close the guild screens before NoGuildPanel
                        // opens with the lobby bundle location and
                        // GameInformation.lobbyBundleVersion. The message panel opens on top of
                        // it.
                        guildScreen.OnBack ();
                        guildScreen.OnBackAll ();
                        UIScreenManager.Instance.Show ("NoGuildPanel", "https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion);
                        UIScreenManager.Instance.Show ("DynamicErrorPanel", string.Empty, -1);
                        DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen ("DynamicErrorPanel") as DynamicErrorScreen;
                        dynamicErrorScreen.InitializeMessage ("I left the guild.");

                        // These shared fields are reset so that later code sees no guild. Applying
                        // is enabled again, the guild name is emptied, and position and buff
                        // return to 0.
                        GameInformation.GuildMemeberApply = true;
                        GameInformation.GuildNames = string.Empty;
                        GameInformation.GuildPoition = 0;
                        GameInformation.GuildBuff = 0;
                    }
                    else {
                        UIScreenManager.Instance.Show ("DynamicErrorPanel", string.Empty, -1);
                        DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen ("DynamicErrorPanel") as DynamicErrorScreen;
                        dynamicErrorScreen.InitializeMessage ("The connection to the server is unstable. please try again.");
                    }

                    return null;
                }
                catch(System.Exception e)
                {
                    return e;
                }
            }, false, true));

            LoadingWindowScreen loading = UIScreenManager.Instance.GetActiveScreen ("LoadingWindowPanel2") as LoadingWindowScreen;
            if(loading != null) {
                loading.OnBack ();
            }
        }


        /// <summary>
        /// Fetches a random guild list and passes the raw reply text to action unparsed. No loading
        /// panel is shown and no retCode is checked, so the caller must parse and judge the reply.
        /// </summary>
        public override IEnumerator RandomGuildData(System.Action<string> action)
        {
            WWWUtility utility = new WWWUtility();
            string Guild_Data_URL = "https://www.belretor.com/DatabasePhp/Guild/Management/renew_Random_Guild_List.php";

            WWWForm Guild_Data_Form = new WWWForm();
            Guild_Data_Form.AddField("uuid", GameInformation.UserUniqueID);

            // The callback always returns null, so every reply reaches action, including one that
            // carries an error code.
            yield return M.StartCoroutine(utility.CreateWWW(Guild_Data_URL, Guild_Data_Form, (EchoData) => {
                action(EchoData);
                return null;
			}, false, true));
          
        }

        /// <summary>
        /// Requests the guild attendance reward and passes the full reply text to action on
        /// success. Nothing is shown on screen here.
        /// </summary>
        public override IEnumerator GuildCompensation(System.Action<string> action)
        {
           

            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum (GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString () + passcode);

            string Guild_Data_URL = "https://www.belretor.com/DatabasePhp/Guild/Management/renew_Reward_Attendance_Guild.php";

            WWWForm Guild_Data_Form = new WWWForm ();
            Guild_Data_Form.AddField ("uuid", GameInformation.UserUniqueID);

            WWWUtility utility = new WWWUtility();
            yield return StartCoroutine(utility.CreateWWW(Guild_Data_URL, Guild_Data_Form, (EchoData) =>{ 
                var N = JSON.Parse (EchoData);
                var retCode = N ["reward_attendance_guild"] ["retCode"].AsInt;

                // A reward_attendance_guild retCode of 1 or more, or exactly -99, counts as
                // success. For example, 0 or -5 builds an exception from utility.ErrorString and
                // action is not called. With no try block, a parse error is thrown from the
                // callback instead of being returned.
                if (retCode != -99 && retCode < 1) {
                    return new System.Exception(utility.ErrorString(retCode));  
                }

                action(EchoData);
                return null;
            }, false, true));
        }

        /// <summary>
        /// Loads the guild's gold totals into the active guild screen's data screen and then calls
        /// action with no arguments. A getGuildHaveGold retCode below 1 returns an ErrorString
        /// exception and skips both the writes and action.
        /// </summary>
        public override IEnumerator LoadFundData(System.Action action)
        {
            GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController> ();
            UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty, -1);
            WWWUtility utility = new WWWUtility();

            string Guild_Data_URL = "https://www.belretor.com/DatabasePhp/Guild/PublicGold/renew_Get_Guild_Have_Gold.php";

            WWWForm Guild_Data_Form = new WWWForm ();
            Guild_Data_Form.AddField ("uuid", GameInformation.UserUniqueID);
            // GameInformation.GuildNames must already hold the player's guild. In this file, only
            // GuildLeave clears it.
            Guild_Data_Form.AddField ("guild_Name", GameInformation.GuildNames);

            yield return StartCoroutine (utility.CreateWWW (Guild_Data_URL, Guild_Data_Form, (EchoData) =>
            {
                try {
                    var N = JSON.Parse(EchoData);
                    var retCode = N["getGuildHaveGold"]["retCode"].AsInt;

                    if (retCode < 1) {
                        return new System.Exception(utility.ErrorString(retCode));
                    }


                    // Donate_Gold goes into m_MyAllDonatedGold and Divide_Gold into
                    // m_ActivityFeeGold. Both are written before action runs, so action can read
                    // them.
                    guildScreen.m_DataScreen.m_MyAllDonatedGold = N["getGuildHaveGold"]["Donate_Gold"].AsInt;
                    guildScreen.m_DataScreen.m_ActivityFeeGold = N["getGuildHaveGold"]["Divide_Gold"].AsInt;
					

                    action();
                    return null;
                }
                catch(System.Exception e) 
                {
                    return e;
                }
            }, false, true));
            LoadingWindowScreen loading = UIScreenManager.Instance.GetActiveScreen ("LoadingWindowPanel2") as LoadingWindowScreen;
            if(loading != null) {
                loading.OnBack ();
            }
            // The final yield gives one more frame after the panel closes before the coroutine
            // ends.
            yield return null;
        }


        /// <summary>
        /// Submits a donation of guild_Gold and target_Gold and reports only yes or no to action. A
        /// donateGuildGold retCode of 1 or more gives true, and anything lower gives false. Only a
        /// parse error returns an exception, so a refused donation still counts as a handled reply.
        /// </summary>
        public override IEnumerator DonatePHP(System.Action<bool> action, int guild_Gold, int target_Gold)
        {
            UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty, -1);

            string donatetGold_URL = "https://www.belretor.com/DatabasePhp/Guild/PublicGold/renew_Donate_Guild_Gold.php";


            WWWUtility utility = new WWWUtility();
            CEncryption encrypted = new CEncryption ();

            WWWForm donateGold_Form = new WWWForm ();
            donateGold_Form.AddField ("uuid", GameInformation.UserUniqueID);
            donateGold_Form.AddField ("guild_Name", GameInformation.GuildNames);
            donateGold_Form.AddField ("guild_Gold", guild_Gold);
            donateGold_Form.AddField ("target_Gold", target_Gold);
            // encodeClient is built from the integer sum of the two amounts, not their text. For
            // example, guild_Gold 100 and target_Gold 50 encode 150 with
            // CEncryption.EncryptionKey.
            donateGold_Form.AddField ("encodeClient", encrypted.createEncode (CEncryption.EncryptionKey,guild_Gold + target_Gold));

            yield return StartCoroutine (utility.CreateWWW (donatetGold_URL, donateGold_Form, (EchoData) =>
            {
                try {
                    var N = JSON.Parse(EchoData);
                    var retCode = N["donateGuildGold"]["retCode"].AsInt;

                    if (retCode < 1) {
                        action(false);
                    }
                    else {
                        action(true);
                    }
                    return null;
                }
                catch(System.Exception e) {
                    return e;
                }
            }, false, true));

            encrypted = null;

            LoadingWindowScreen loading = UIScreenManager.Instance.GetActiveScreen ("LoadingWindowPanel2") as LoadingWindowScreen;
            if(loading != null) {
                loading.OnBack ();
            }
            yield return null;
        }


        /// <summary>
        /// Posts a division of guild gold over target_PlayerCount players and gives action true or
        /// false by the same rule as DonatePHP. The retCode is read from the getGuildHaveGold node
        /// of the reply, the node name LoadFundData also reads.
        /// </summary>
        public override IEnumerator Divide_Guild_Gold(System.Action<bool> action, int guild_Gold, int target_Gold, int target_PlayerCount)
        {
            UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty, -1);
            CEncryption encrypted = new CEncryption ();

            WWWUtility utility = new WWWUtility();

            string donatetGold_URL = "https://www.belretor.com/DatabasePhp/Guild/PublicGold/renew_Divide_Guild_Gold.php";

            WWWForm donateGold_Form = new WWWForm ();
            donateGold_Form.AddField ("uuid", GameInformation.UserUniqueID);
            donateGold_Form.AddField ("guild_Name", GameInformation.GuildNames);
            donateGold_Form.AddField ("guild_Gold", guild_Gold);
            donateGold_Form.AddField ("target_Gold", target_Gold);
            donateGold_Form.AddField ("target_PlayerCount", target_PlayerCount);
            // Here the encoded value is the sum of all three integers, so 1000, 200 and 5 give
            // 1205.
            donateGold_Form.AddField ("encodeClient", encrypted.createEncode (CEncryption.EncryptionKey,guild_Gold + target_Gold + target_PlayerCount));

            yield return StartCoroutine (utility.CreateWWW (donatetGold_URL, donateGold_Form, (EchoData) =>
            {
                try {
                    var N = JSON.Parse(EchoData);
                    var retCode = N["getGuildHaveGold"]["retCode"].AsInt;

                    if (retCode < 1) {
                        action(false);
                    }
                    else {
                        action(true);
                    }
                    return null;
                }
                catch(System.Exception e) {
                    return e;
                }
            }, false, true));

            encrypted = null;

            LoadingWindowScreen loading = UIScreenManager.Instance.GetActiveScreen ("LoadingWindowPanel2") as LoadingWindowScreen;
            if(loading != null) {
                loading.OnBack ();
            }
            yield return null;

        }

        /// <summary>
        /// Fetches the equipped accessories of another guild member's companion, identified by
        /// idnum and chargen, for the given slot. It stores them on slot.PetItemData and opens
        /// CompanionDetailPanel. This method never shows LoadingWindowPanel2 itself, but it closes
        /// it after a successful reply.
        /// </summary>
        public override IEnumerator OrherCompanionData(PetEquipmentSlot slot, int idnum, int chargen)
        {
            string Guild_Data_URL = "https://www.belretor.com/DatabasePhp/Guild/PlayerInformation/renew_View_Details_Guild_Player_Companion_Infomation.php";

            WWWUtility utility = new WWWUtility();

            WWWForm Guild_Data_Form = new WWWForm ();
            Guild_Data_Form.AddField ("uuid", GameInformation.UserUniqueID);
            Guild_Data_Form.AddField ("guild_playeridnum", idnum);
            Guild_Data_Form.AddField ("guild_playerchargen", chargen);
            Guild_Data_Form.AddField ("guild_companionSlot", slot.SlotIndex);



            yield return StartCoroutine (utility.CreateWWW (Guild_Data_URL, Guild_Data_Form, (EchoData) =>
            {
                try
                {   
                    var N = JSON.Parse(EchoData);
                    var retCode = N["viewDetailsPlayerCompanion"]["retCode"].AsInt;
                    // A viewDetailsPlayerCompanion retCode below 1 returns an ErrorString
                    // exception before any slot is changed or any screen is opened.
                    if (retCode < 1) {
                        return new System.Exception(utility.ErrorString(retCode));           
                    }

                   

                    // Each entry of inventoryAccessoryInfo becomes one AccessoryItem marked
                    // EQUIPPED. An empty array leaves the slot data unchanged, but the detail
                    // panel still opens.
                    for (int i = 0; i < N["viewDetailsPlayerCompanion"]["inventoryAccessoryInfo"].Count; i++)
                    {
                        SimpleJSON.JSONNode inventoryInfo = N ["viewDetailsPlayerCompanion"] ["inventoryAccessoryInfo"] [i];

                        AccessoryItem newAccessory = new AccessoryItem();
                        newAccessory.Status = AccessoryItem.ItemStatus.EQUIPPED;

                        newAccessory.ItemName = inventoryInfo["AccessoryName"].ToString ();

                        int accessoryType = 0;
                        // InventoryAccessoryNum picks both the type and the target slot. 1 gives
                        // type 3 and the amulet, while 2 and 3 give type 4 and the first or second
                        // ring. Any other number keeps type 0, and the item is built but stored
                        // nowhere.
                        switch (inventoryInfo ["InventoryAccessoryNum"].AsInt) {
                        case 1:
                            accessoryType = 3;
                            break;
                        case 2:
                            accessoryType = 4;
                            break;
                        case 3:
                            accessoryType = 4;
                            break;

                        }

                        newAccessory.AccessoryType = accessoryType;
                        newAccessory.MainOption = new AccessoryItem.AccessoryOption (inventoryInfo ["Default_Type"].AsInt, inventoryInfo ["Default_Amount"].AsFloat, accessoryType, true);
                        // SubOption_Count sets how many numbered fields are read. A count of 2
                        // reads Option1_Type, Option1_Amount, Option2_Type and Option2_Amount, and
                        // a count of 0 gives an empty array.
                        newAccessory.SubOptions = new AccessoryItem.AccessoryOption[inventoryInfo["SubOption_Count"].AsInt];

                        for (int j = 0; j < newAccessory.SubOptions.Length; j++)
                        {
                            string optionTitle = string.Format("Option{0}_Type", j + 1);
                            string amountTitle = string.Format("Option{0}_Amount", j + 1);
                            newAccessory.SubOptions[j] = new AccessoryItem.AccessoryOption(inventoryInfo[optionTitle].AsInt, inventoryInfo[amountTitle].AsFloat, accessoryType, false);
                        }

                        // The cast binds before the addition, so the enum value is Rank plus one,
                        // and Rank 2 gives grade value 3. Only the four grades below set a maximum
                        // upgrade level of 5, 10, 15 or 20. Any other grade leaves
                        // itemMaxUpgradeLevel as the new item had it.
                        newAccessory.Grade = (AccessoryItem.AccessoryGrade)inventoryInfo["Rank"].AsInt + 1;
                        switch (newAccessory.Grade)
                        {
                            case AccessoryItem.AccessoryGrade.Normal:
                                newAccessory.itemMaxUpgradeLevel = 5;
                                break;
                            case AccessoryItem.AccessoryGrade.Rare:
                                newAccessory.itemMaxUpgradeLevel = 10;
                                break;
                            case AccessoryItem.AccessoryGrade.Unique:
                                newAccessory.itemMaxUpgradeLevel = 15;
                                break;
                            case AccessoryItem.AccessoryGrade.Legendary:
                                newAccessory.itemMaxUpgradeLevel = 20;
                                break;
                        }

                       

                        newAccessory.ItemUpgradeLevel = inventoryInfo ["UpgradeLevel"].AsInt;

                        // The second switch on the same number runs after the item is complete, so
                        // each slot receives a finished accessory. A later entry with the same
                        // number replaces an earlier one.
                        switch (inventoryInfo ["InventoryAccessoryNum"].AsInt) {
                        case 1:
                            slot.PetItemData.AmuletData = newAccessory;
                            break;
                        case 2:
                            slot.PetItemData.Ring1Data = newAccessory;
                            break;
                        case 3:
                            slot.PetItemData.Ring2Data = newAccessory;
                            break;
                        }
                    }

                    // The screen is looked up again after Show because this first lookup runs
                    // before the panel is opened. Only the second result is used.
                    CompanionDetailScreen compa = UIScreenManager.Instance.GetActiveScreen ("CompanionDetailPanel") as CompanionDetailScreen;

                    UIScreenManager.Instance.Show ("CompanionDetailPanel", string.Empty, -1);

                    compa = UIScreenManager.Instance.GetActiveScreen ("CompanionDetailPanel") as CompanionDetailScreen;
                    if (compa != null) {
                        // EquipmentPanel's object is hidden and the Image on the detail panel's
                        // first child is turned off while the companion details are displayed.
                        EquipmentScreen model = UIScreenManager.Instance.GetActiveScreen ("EquipmentPanel") as EquipmentScreen;
                        model.gameObject.SetActive (false);

                        compa.transform.GetChild (0).GetComponent<Image> ().enabled = false;

                        // The detail slot and the three material slots are filled from
                        // slot.PetItemData before InitializeWindow, which runs last, draws the
                        // window.
                        compa.PetDetailSlot.PetItemData = slot.PetItemData;

                        compa.PetAmuletMaterialSlots.AmuletData = slot.PetItemData.AmuletData;
                        compa.PetRing1MaterialSlots.Ring1Data = slot.PetItemData.Ring1Data;
                        compa.PetRing2MaterialSlots.Ring2Data = slot.PetItemData.Ring2Data;

                        compa.PetDetailSlot.PetSlotState = PetInventorySlot.SlotState.FULL;

                        // The button group is hidden, and the accessory slots and each slot's
                        // companion text are shown, which sets up the layout for another member's
                        // companion.
                        compa.ButtonGroupObject.SetActive (false);
                        compa.AcessorySlotObject.SetActive (true);

                        compa.PetAmuletMaterialSlots.PetCompanionText.gameObject.SetActive (true);
                        compa.PetRing1MaterialSlots.PetCompanionText.gameObject.SetActive (true);
                        compa.PetRing2MaterialSlots.PetCompanionText.gameObject.SetActive (true);

                        compa.InitializeWindow ();
                    }

                    LoadingWindowScreen loading = UIScreenManager.Instance.GetActiveScreen ("LoadingWindowPanel2") as LoadingWindowScreen;
                    if(loading != null) {
                        loading.OnBack ();
                    }
                    return null;
                }
                catch(System.Exception e) {
                    return e;
                }
            }, false, true));
        }

        /// <summary>
        /// Looks up a guild member by the numbers held in LobbyHUDScreen's otherPlayerPetName and
        /// otherPlayerPetGender fields and passes the raw reply text to action. int.Parse throws if
        /// either field is not whole-number text.
        /// </summary>
        public override IEnumerator LoadInfomation(System.Action<string> action)
        {
            UIScreenManager.Instance.Show ("LoadingWindowPanel2", string.Empty, -1);
            LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen ("LobbyHUDPanel") as LobbyHUDScreen;

            string Guild_Data_URL = "https://www.belretor.com/DatabasePhp/Guild/PlayerInformation/renew_Search_Guild_Player.php";

            WWWForm Guild_Data_Form = new WWWForm ();
            Guild_Data_Form.AddField ("uuid", GameInformation.UserUniqueID);
            Guild_Data_Form.AddField ("guild_playerIdnum", int.Parse (lobbyHUDScreen.otherPlayerPetName));
            Guild_Data_Form.AddField ("guild_playerChargen", int.Parse (lobbyHUDScreen.otherPlayerPetGender));

            WWWUtility utility = new WWWUtility();

            // The callback always returns null, so error replies also reach action as text.
            yield return StartCoroutine (utility.CreateWWW (Guild_Data_URL, Guild_Data_Form, (EchoData) => {
                action(EchoData);
                return null;
            }, false, true));

            LoadingWindowScreen loading = UIScreenManager.Instance.GetActiveScreen ("LoadingWindowPanel2") as LoadingWindowScreen;
            if(loading != null) {
                loading.OnBack ();
            }
            yield return null;
        }
    }

    public partial class OLDGuild : Guild_Instance {
        public OLDGuild() {
           
        }

        /// <summary>
        /// Sends an alliance status change, eventType, between the player's guild and GuildName as
        /// a raw WWW post, then hands the reply to action as an integer. The body must be integer
        /// text, or int.Parse throws.
        /// </summary>
        public override IEnumerator Guild_Alliance (int eventType, string GuildName, System.Action<int> action)
        {
            UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty, -1);
            LoadingWindowScreen loadingWindow = null;

            string passcode = timerLoadingScreen.key_val;
            // codec is the Md5Sum of the player's id number, the character number and the timer
            // screen's key_val, joined in that order. Every OLDGuild request in this file builds
            // it the same way.
            string code = GameInformation.Md5Sum (GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString () + passcode);

            string Guild_Data_URL = "https://www.belretor.com/DatabasePhp/Guild/Alliance_Condition/Accept_Guild_Alliance.php";

            WWWForm Guild_Data_Form = new WWWForm ();
            Guild_Data_Form.AddField ("idnum", GameInformation.UserIDRandNumber);
            Guild_Data_Form.AddField ("chargen", GameInformation.CharacterPlayer);
            Guild_Data_Form.AddField ("codec", code);
            Guild_Data_Form.AddField ("guild_Name", GameInformation.GuildNames);
            Guild_Data_Form.AddField ("other_guild_Name", GuildName);
            Guild_Data_Form.AddField ("guild_Alliance_Status", eventType);


            WWW Guild_User_Post = new WWW (Guild_Data_URL, Guild_Data_Form);

            // The post's Get is yielded first and isDone is then checked once per frame, so the
            // code below only sees a finished request.
            yield return Guild_User_Post.Get;

            while (!Guild_User_Post.isDone)
                yield return null;

            if (Guild_User_Post.error != null) {
                // A transport error shows the unstable-connection message, closes the loading
                // panel and ends this run.
                ShowConnectionError ();
                yield break;
            }
            else if (string.IsNullOrEmpty (Guild_User_Post.text)) {
                // An empty body closes the loading panel before the error panel opens, and the run
                // ends without calling action.
                loadingWindow = UIScreenManager.Instance.GetActiveScreen ("LoadingWindowPanel2") as LoadingWindowScreen;
                if(loadingWindow != null) {
                    loadingWindow.OnBack();
                }


                UIScreenManager.Instance.Show ("DynamicErrorPanel", string.Empty, -1);
                DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen ("DynamicErrorPanel") as DynamicErrorScreen;

                dynamicErrorScreen.InitializeMessage ("The guild does not exist.");

                yield break;
            }
            else {
                // action runs before the loading panel is closed, so anything action shows opens
                // while the panel is still up.
                action (int.Parse (Guild_User_Post.text));
            }

            loadingWindow = UIScreenManager.Instance.GetActiveScreen ("LoadingWindowPanel2") as LoadingWindowScreen;
            if(loadingWindow != null) {
                loadingWindow.OnBack();
            }
        }

        /// <summary>
        /// Applies for an alliance with the guild currently open in the guild screen. The outcome
        /// is reported only through messages, with no callback.
        /// </summary>
        public override IEnumerator OtherGuildAlliance()
        {
            GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController> ();
            UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty, -1);
            LoadingWindowScreen loadingWindow = null;

            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum (GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString () + passcode);

            string Guild_Data_URL = "https://www.belretor.com/DatabasePhp/Guild/Alliance_Condition/Join_Guild_Alliance.php";

            WWWForm Guild_Data_Form = new WWWForm ();
            Guild_Data_Form.AddField ("idnum", GameInformation.UserIDRandNumber);
            Guild_Data_Form.AddField ("chargen", GameInformation.CharacterPlayer);
            Guild_Data_Form.AddField ("codec", code);
            Guild_Data_Form.AddField ("guild_Name", GameInformation.GuildNames);
            // The target guild name comes from the guild screen's data screen, so a
            // GuildScreenController must be active before the form can be built.
            Guild_Data_Form.AddField ("other_guild_Name", guildScreen.m_DataScreen.m_GuildName);


            WWW Guild_User_Post = new WWW (Guild_Data_URL, Guild_Data_Form);

            yield return Guild_User_Post.Get;

            while (!Guild_User_Post.isDone)
                yield return null;

            if (Guild_User_Post.error != null) {
                // Same rule as the alliance accept after any transport error.
                ShowConnectionError ();
                yield break;
            }
            else if (string.IsNullOrEmpty (Guild_User_Post.text)) {
               loadingWindow = UIScreenManager.Instance.GetActiveScreen ("LoadingWindowPanel2") as LoadingWindowScreen;
                if(loadingWindow != null) {
                    loadingWindow.OnBack();
                }

                UIScreenManager.Instance.Show ("DynamicErrorPanel", string.Empty, -1);
                DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen ("DynamicErrorPanel") as DynamicErrorScreen; 

                dynamicErrorScreen.InitializeMessage ("The guild does not exist.");
                yield break;
            }
            else {
                // Reply codes 0, 1, 3, 4 and 5 each open DynamicErrorPanel with their own text.
                // Any other text, including 2, shows nothing, and the loading panel is closed
                // afterwards in every case.
                switch (Guild_User_Post.text) {
                default:
                    break;

                case "0":
                    UIScreenManager.Instance.Show ("DynamicErrorPanel", string.Empty, -1);
                    DynamicErrorScreen dynamicErrorScreen0 = UIScreenManager.Instance.GetActiveScreen ("DynamicErrorPanel") as DynamicErrorScreen; 
                    dynamicErrorScreen0.InitializeMessage ("You have completed your guild alliance.");
                    break;

                case "1":
                    UIScreenManager.Instance.Show ("DynamicErrorPanel", string.Empty, -1);
                    DynamicErrorScreen dynamicErrorScreen1 = UIScreenManager.Instance.GetActiveScreen ("DynamicErrorPanel") as DynamicErrorScreen;
                    dynamicErrorScreen1.InitializeMessage ("Alliance guild is already four places.");
                    break;

                case "3":
                    UIScreenManager.Instance.Show ("DynamicErrorPanel", string.Empty, -1);
                    DynamicErrorScreen dynamicErrorScreen3 = UIScreenManager.Instance.GetActiveScreen ("DynamicErrorPanel") as DynamicErrorScreen;
                    dynamicErrorScreen3.InitializeMessage ("It is a guild already applied.");
                    break;

                case "4":
                    UIScreenManager.Instance.Show ("DynamicErrorPanel", string.Empty, -1);
                    DynamicErrorScreen dynamicErrorScreen4 = UIScreenManager.Instance.GetActiveScreen ("DynamicErrorPanel") as DynamicErrorScreen;
                    dynamicErrorScreen4.InitializeMessage ("The target is already an alliance guild.");
                    break;

                case "5":
                    UIScreenManager.Instance.Show ("DynamicErrorPanel", string.Empty, -1);
                    DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen ("DynamicErrorPanel") as DynamicErrorScreen;
                    dynamicErrorScreen.InitializeMessage ("You do not have access to the feature.");
                    break;
                }
            }

           loadingWindow = UIScreenManager.Instance.GetActiveScreen ("LoadingWindowPanel2") as LoadingWindowScreen;
            if(loadingWindow != null) {
                loadingWindow.OnBack();
            }

        }

        /// <summary>
        /// Ends the alliance between the player's guild and m_GuildName. The request, wait and
        /// empty-body handling match Guild_Alliance, and the integer reply goes to action for the
        /// caller to interpret.
        /// </summary>
        public override IEnumerator ReleaseAlliance(string m_GuildName, System.Action<int> action) 
        {
           UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty, -1);
           LoadingWindowScreen loadingWindow = null;

            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum (GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString () + passcode);

            string Guild_Data_URL = "https://www.belretor.com/DatabasePhp/Guild/Alliance_Condition/Release_Guild_Alliance.php";

            WWWForm Guild_Data_Form = new WWWForm ();
            Guild_Data_Form.AddField ("idnum", GameInformation.UserIDRandNumber);
            Guild_Data_Form.AddField ("chargen", GameInformation.CharacterPlayer);
            Guild_Data_Form.AddField ("codec", code);
            Guild_Data_Form.AddField ("guild_Name", GameInformation.GuildNames);
            Guild_Data_Form.AddField ("other_guild_Name", m_GuildName);

            WWW Guild_User_Post = new WWW (Guild_Data_URL, Guild_Data_Form);

            yield return Guild_User_Post.Get;
                
            while (!Guild_User_Post.isDone)
                yield return null;

            if (Guild_User_Post.error != null) {
                // Same rule after a transport error.
                ShowConnectionError ();
                yield break;
            }
            else if (string.IsNullOrEmpty (Guild_User_Post.text)) {
                loadingWindow = UIScreenManager.Instance.GetActiveScreen ("LoadingWindowPanel2") as LoadingWindowScreen;
                if(loadingWindow != null) {
                    loadingWindow.OnBack();
                }

                UIScreenManager.Instance.Show ("DynamicErrorPanel", string.Empty, -1);
                DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen ("DynamicErrorPanel") as DynamicErrorScreen; 

                dynamicErrorScreen.InitializeMessage ("The guild does not exist.");

                yield break;
            }
            else {
                // int.Parse needs the whole body to be integer text, and the loading panel closes
                // only after action returns.
                action (int.Parse (Guild_User_Post.text));
            }

            loadingWindow = UIScreenManager.Instance.GetActiveScreen ("LoadingWindowPanel2") as LoadingWindowScreen;
            if(loadingWindow != null) {
                loadingWindow.OnBack ();
            }
        }

        /// <summary>
        /// Fetches the player's guild alliances and returns their names and rank values to
        /// SucessAction as two lists. SmallLoadingWindow takes the place of the usual loading panel
        /// and is hidden on the error, empty and normal endings.
        /// </summary>
        public override IEnumerator AllianceData(GameObject SmallLoadingWindow, System.Action<List<string>, List<int>> SucessAction) 
        {
            GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController> ();

            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum (GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString () + passcode);

            SmallLoadingWindow.gameObject.SetActive (true);

            // The request starts only after 0.3 seconds, so the small loading window is visible
            // for at least that long.
            yield return new WaitForSeconds (0.3f);

            string Guild_Data_URL = "https://www.belretor.com/DatabasePhp/Guild/Alliance_Condition/Request_Guild_Alliance.php";

            WWWForm Guild_Data_Form = new WWWForm ();
            Guild_Data_Form.AddField ("idnum", GameInformation.UserIDRandNumber);
            Guild_Data_Form.AddField ("chargen", GameInformation.CharacterPlayer);
            Guild_Data_Form.AddField ("codec", code);
            Guild_Data_Form.AddField ("guild_Name", GameInformation.GuildNames);

            WWW Guild_User_Post = new WWW (Guild_Data_URL, Guild_Data_Form);

            yield return Guild_User_Post.Get;

            while (!Guild_User_Post.isDone)
                yield return null;

            if (Guild_User_Post.error != null) {
                // Same rule, and the small loading window is hidden.
                SmallLoadingWindow.gameObject.SetActive (false);
                ShowConnectionError ();
                yield break;
            }
            else if (string.IsNullOrEmpty (Guild_User_Post.text)) {
                SmallLoadingWindow.gameObject.SetActive (false);
                yield break;
            }

            // If a guild screen is active, its news screen's alliance slot list is created when
            // missing. No slots are added here.
            if (guildScreen != null && guildScreen.m_NewsScreen.m_AllianceSlots == null) {
                guildScreen.m_NewsScreen.m_AllianceSlots = new List<AllianceGuildSlot> ();
            }

            List<string> Name = new List<string> ();
            List<int> Rank = new List<int> ();

            // The reply holds names and ranks as two comma lists joined by '@'. For example,
            // A,B@3,5 gives Name [A, B] and Rank [3, 5]. A reply of exactly "@" means SucessAction
            // is never called.
            if (!string.IsNullOrEmpty (Guild_User_Post.text) && Guild_User_Post.text != "@") {
                string[] Guild_Alliance_Data = Guild_User_Post.text.Split (new[]{ '@' });

                string[] Guild_Name_Data = Guild_Alliance_Data [0].Split (new[]{ ',' });
                string[] Guild_Rank_Data = Guild_Alliance_Data [1].Split (new[]{ ',' });

                Name.AddRange (Guild_Name_Data);
                // Rank entries that are not integers are dropped, so A,B@3,x returns [A, B] and
                // [3], and the two lists can differ in length.
                for(int i = 0; i < Guild_Rank_Data.Length; i++) {
                    int value = 0;
                    if (int.TryParse (Guild_Rank_Data [i], out value)) {
                        Rank.Add (value);
                    }
                }

                SucessAction (Name, Rank);
            }

            SmallLoadingWindow.gameObject.SetActive (false);
            yield return null;

        }
    }
}
