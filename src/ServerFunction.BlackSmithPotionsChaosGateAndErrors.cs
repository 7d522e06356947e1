/*
 * Coroutines that post forms to the game server for potion making and for the chaos gate mode,
 * plus static helpers that open localized error popups. The potion path starts in
 * ManuFacturingPotion, which reads a reply code and plays the result on the potion screen. On a
 * result it takes the gold, refreshes the HUD and inventory, then runs GetMaterialCount to redraw
 * the material counts. Both chaos gate classes fill the same ChaosGateData singleton:
 * renewChaosGate reads JSON through WWWUtility, while OLDChaosGate reads '@'- and ','-separated
 * text and reruns itself on a network error. Each chaos gate request sets its own slot of
 * m_arrDataLoading once its data is stored: 0 for own ranking, 1 for the full ranking, 3 for the
 * clear result.
 */
using UnityEngine;
using System;
using System.Collections;
using SimpleJSON;
using encode;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;
public static partial class ServerFunction
{
    /// <summary>
    /// 예전 서버 스크립트 포맷. 더 이상 사용되지 않으므로, 샘플 용으로만 사용되어야 할 것.
    /// </summary>
    public partial class OLDBlackSmith : BlackSmith_Instance
    {
        /// <summary>
        /// Sends a manufacture request for the current character and turns the server's text reply
        /// into a result on the active potion screen. The reply is '-1' for missing material, '0'
        /// for a failed attempt, '-100' for an error, or otherwise an item number for success. Only
        /// a fail or success panel going active leads on to the gold and inventory refresh.
        /// isManufacturing is cleared at the end on every path, network errors included.
        /// </summary>
        public override IEnumerator ManuFacturingPotion()
        {
            // Fetched once up front; every result branch and the final flag reset act on this
            // screen instance.
            PotionManufactureScreen PMS = UIScreenManager.Instance.GetActiveScreen("PotionManufacturePanel") as PotionManufactureScreen;

            string loadCode = "LOAD_CODE_PLACEHOLDER";

            const string url = "https://www.gameserver.example/DatabasePhp/PotionManufacturing/PotionManufacture_Manufacturing.php";
            // The check value is the MD5 of user number, character number and load code joined as
            // text, sent as 'codec'; GetMaterialCount builds the same value the same way.
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + loadCode);

            WWWForm form = new WWWForm();
            form.AddField("idnum", GameInformation.UserIDRandNumber);
            form.AddField("chargen", GameInformation.CharacterPlayer);
            form.AddField("codec", code);

            WWW post = new WWW(url, form);
            // Suspends the coroutine until the request completes; error and text are read only
            // after this.
            yield return post.Get;

            if (post.error == null)
            {
                Debug.Log("post.text : " + post.text);
                switch (post.text)
                {
                    // Missing material shows the error popup only; no result panel goes active, so
                    // no gold is taken below.
                    case "-1":
                        UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                        DynamicErrorScreen dynamicErrorScreen_1 = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                        dynamicErrorScreen_1.InitializeMessage("Not enough material");
                        break;

                    // A failed attempt still plays the effect and shows the fail panel, so the
                    // cost is taken below just as for a success.
                    case "0":
                        SoundManager.Instance.PlaySFX("UpgradeFail");
                        PMS.Play_anim.gameObject.SetActive(true);
                        // Waits exactly the length of the named effect animation, so the result
                        // panel appears after the effect ends.
                        yield return new WaitForSeconds(PMS.Play_anim.SkeletonDataAsset.GetSkeletonData(true).FindAnimation("Enhancement light effects").duration);
                        PMS.Play_anim.gameObject.SetActive(false);
                        PMS.Result_fail.SetActive(true);
                        break;

                    case "-100":
                        UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                        DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                        dynamicErrorScreen.InitializeMessage("An error has occurred");
                        break;

                    // Any other reply is read as the produced item number, e.g. '15' gives the MP
                    // potion name and its sprite from the item bundle.
                    default:
                        int resultID = int.Parse(post.text);
                        string reusltName = string.Empty;
                        switch (resultID)
                        {
                            case 14:
                                reusltName = "Superlative Potion(HP)";
                                PMS.Result_success_mat_image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                     "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle",
                     GameInformation.itemItemBundleVersion,
                     "Superlative Potion(HP)");
                                break;
                            case 15:
                                reusltName = "Superlative Potion(MP)";
                                PMS.Result_success_mat_image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                     "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle",
                     GameInformation.itemItemBundleVersion,
                     "Superlative Potion(MP)");
                                break;
                            case 16:
                                reusltName = "Blessed Potion(Gold)";
                                PMS.Result_success_mat_image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                     "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle",
                     GameInformation.itemItemBundleVersion,
                     "Blessed Potion(Gold)");
                                break;
                            case 17:
                                reusltName = "Blessed Potion(Exp)";
                                PMS.Result_success_mat_image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                     "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle",
                     GameInformation.itemItemBundleVersion,
                     "Blessed Potion(Exp)");
                                break;
                            // Item numbers outside 14 to 17 are marked with -100 so the check
                            // after this inner switch leaves the outer switch without playing
                            // anything.
                            default:
                                resultID = -100;
                                break;
                        }

                        if (resultID == -100)
                        {
                            // This break ends the outer switch, so no sound, animation or success
                            // panel follows for an unknown item number.
                            break;
                        }

                        SoundManager.Instance.PlaySFX("UpgradeSuccess");
                        PMS.Play_anim.gameObject.SetActive(true);
                        yield return new WaitForSeconds(PMS.Play_anim.SkeletonDataAsset.GetSkeletonData(true).FindAnimation("Enhancement light effects").duration);
                        PMS.Play_anim.gameObject.SetActive(false);
                        // The Korean line puts the localized name before its sentence ending;
                        // other languages get an English sentence with the name highlighted
                        // yellow.
                        string resultMessage = string.Empty;
                        if (Localization.instance.currentLanguage == "Korean")
                            resultMessage = "<color=yellow>" + Localization.Localize(reusltName) + "</color>을 획득했습니다.";
                        else
                            resultMessage = "You got <color=yellow>a " + Localization.Localize(reusltName) + "</color>";

                        PMS.Result_success_text.text = resultMessage;
                        PMS.Result_success.SetActive(true);
                        break;
                }
                // The gold deduction uses the screen's Required_gold locally, with no further
                // server call for it.
                if (PMS.Result_fail.activeSelf || PMS.Result_success.activeSelf)
                {
                    GameInformation.PlayerGold -= PMS.Required_gold;

                    // The HUD is refreshed after the deduction so it shows the new gold; the back
                    // panel may be closed, so it is null-checked.
                    LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                    lobbyHUDScreen.InitializeHUDLabels();
                    BackScreen backScreen = UIScreenManager.Instance.GetActiveScreen("BackPanel") as BackScreen;
                    if (backScreen != null)
                    {
                        backScreen.InitializePlayerCurrency();
                    }

                    // Both flags go false before the inventory screen resets its tabs and reopens
                    // the item tab, so that rebuild runs with them cleared.
                    InventoryDataHandler.Instance.FirstLoadItem = false;
                    InventoryDataHandler.Instance.FirstLoadMaterial = false;

                    InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
                    inventorySystemScreen.ResetTabs();
                    inventorySystemScreen.OnItemTabButtonClick();

                    // Runs the count refresh to completion before this coroutine goes on to clear
                    // isManufacturing.
                    yield return GetMaterialCount();
                }
            }
            else
            {
                // A network error shows the generic message and leaves gold and inventory
                // untouched.
                UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                dynamicErrorScreen.InitializeMessage("An error has occurred");
            }
            // Cleared on every path that reaches here, so the screen can start another attempt.
            PMS.isManufacturing = false;
            yield break;
        }

        /// <summary>
        /// Asks the server for the character's current material counts and redraws each count label
        /// as 'current/required', colored by whether the requirement is met. The reply is a comma
        /// list of integers, one per material slot, and numbers beyond the shown label array are
        /// ignored.
        /// </summary>
        public override IEnumerator GetMaterialCount()
        {
            PotionManufactureScreen PMS = UIScreenManager.Instance.GetActiveScreen("PotionManufacturePanel") as PotionManufactureScreen;

            string loadCode = "LOAD_CODE_PLACEHOLDER";

            const string url = "https://www.gameserver.example/DatabasePhp/PotionManufacturing/PotionManufacture_GetMatCount.php";

            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + loadCode);

            WWWForm form = new WWWForm();
            form.AddField("idnum", GameInformation.UserIDRandNumber);
            form.AddField("chargen", GameInformation.CharacterPlayer);
            form.AddField("codec", code);

            WWW post = new WWW(url, form);
            yield return post.Get;

            if (post.error == null)
            {
                // For example a reply '3,0,12' becomes {3, 0, 12}; each piece goes through
                // int.Parse.
                string[] materialCounts = post.text.Split(new char[] { ',' });
                PMS.Current_mat_countList = Array.ConvertAll(materialCounts, int.Parse);
                for (int i = 0; i < PMS.Current_mat_countList.Length; i++)
                {
                    // Stops when the reply has more numbers than labels; required_mat_countList is
                    // indexed with the same i.
                    if (i >= PMS.Manufacturing_matNum_texts.Length)
                    {
                        break;
                    }

                    // With 3 held and 5 required the label reads '3/5'.
                    PMS.Manufacturing_matNum_texts[i].text = PMS.Current_mat_countList[i].ToString() + "/" + PMS.required_mat_countList[i].ToString();

                    // Equal counts count as met: 5 held against 5 required gets MatCountOn, 4 held
                    // gets MatCountOff.
                    if (PMS.Current_mat_countList[i] >= PMS.required_mat_countList[i])
                    {
                        PMS.Manufacturing_matNum_texts[i].color = PMS.MatCountOn;
                    }
                    else
                    {
                        PMS.Manufacturing_matNum_texts[i].color = PMS.MatCountOff;
                    }
                }
            }
            else
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                dynamicErrorScreen.InitializeMessage("An error has occurred");
            }
            yield break;
        }
    }

    /// <summary>
    /// Chaos gate 부분 구현으로 재정의 됨.
    /// </summary>
    public class renewChaosGate : ChaosGate_Instance
    {
        /// <summary>
        /// Posts the chaos gate result for the current user and stores the rewards and LuLu flag
        /// from the JSON reply. The wave sent is computed here from the kill counts, and
        /// encodeClient carries a value encoded with the shared key from point, LuLu count and
        /// wave. Slot 3 of m_arrDataLoading is set only after every reward has been read.
        /// </summary>
        public override IEnumerator ChaosGateClear()
        {
            string url = "https://www.gameserver.example/DatabasePhp/ChaosGate/renew_ChaosGateClear.php";

            encode.CEncryption encodeFunc = new encode.CEncryption();

            WWWForm Form = new WWWForm();
            // Wave is kills minus both LuLu reward counts, divided by 5 with integer division;
            // fewer than 5 kills gives 0. For example 23 kills with 2 and 1 LuLu rewards gives (23
            // - 3) / 5 = 4.
            Singleton<ChaosGateData>.Instance.m_nReachWave =
                (Singleton<ChaosGateData>.Instance.m_nCurChaosKill >= 5) ? (Singleton<ChaosGateData>.Instance.m_nCurChaosKill - (Singleton<ChaosGateData>.Instance.m_nRewardLulu + Singleton<ChaosGateData>.Instance.m_nRewardGoldLulu)) / 5 : 0;

            Form.AddField("uuid", GameInformation.UserUniqueID);
            Form.AddField("point", Singleton<ChaosGateData>.Instance.m_nChaosGatePoint);
            Form.AddField("lulu", Singleton<ChaosGateData>.Instance.m_nLuluSpawnCount);
            Form.AddField("wave", Singleton<ChaosGateData>.Instance.m_nReachWave);
            Form.AddField("encodeClient", encodeFunc.createEncode(CEncryption.EncryptionKey,
                                            Singleton<ChaosGateData>.Instance.m_nChaosGatePoint +
                                            Singleton<ChaosGateData>.Instance.m_nLuluSpawnCount +
                                            Singleton<ChaosGateData>.Instance.m_nReachWave));

            WWWUtility wwwUtility = new WWWUtility();

            // The callback returns null on success and an Exception otherwise, so errors go back
            // to CreateWWW as values instead of being thrown out of the delegate.
            yield return StartCoroutine(wwwUtility.CreateWWW(url, Form, delegate (string EchoData)
            {
                try
                {
                    JSONNode node = null;
                    // A return code below 1 means the reply was not usable; wwwUtility.ErrorString
                    // turns the code into the message.
                    int returnCode = JSON.Parse(EchoData, "chaos_clear", out node);

                    if (returnCode < 1)
                        return new Exception(wwwUtility.ErrorString(returnCode));

                    // True only when the node's text equals 'true' exactly; any other text leaves
                    // the flag false.
                    Singleton<ChaosGateData>.Instance.m_bLuluSpawn = (string.Equals(node["LuLu"].ToString(), "true"));

                    for (int i = 0; i < node["reward_info"].Count; ++i)
                    {
                        JSONNode RewardNode = node["reward_info"][i];

                        ChaosGateData.tagRewardsInfo rewardInfo = default(ChaosGateData.tagRewardsInfo);

                        rewardInfo.nID = RewardNode["Reward_No"].AsInt;
                        rewardInfo.strName = RewardNode["EquipmentName"].ToString();
                        rewardInfo.nNum = RewardNode["Quantity"].AsInt;

                        // Rewards are appended; nothing here clears the list first.
                        Singleton<ChaosGateData>.Instance.m_listRewards.Add(rewardInfo);
                    }

                    // Set last, so the slot turns true only when all rewards were stored without
                    // an exception.
                    Singleton<ChaosGateData>.Instance.m_arrDataLoading[3] = true;
                }
                catch (Exception e)
                {
                    return e;
                }

                return null;
            }));
        }

        /// <summary>
        /// Requests the monster data for a stage and hands it to action as a string array in the
        /// order of the key list below, so index 0 is Monster_Name and the last index is
        /// ToTal_Monster. The stage number is sent one higher than the value passed in.
        /// </summary>
        public override IEnumerator ChaosMonster(int stage, Action<string[]> action)
        {
            string url = "https://www.gameserver.example/DatabasePhp/MonsterSpawn/SpawnMonsterPerStage/renew_midSpawn_ChaosGate_Monster.php";

            WWWForm Form = new WWWForm();

            Form.AddField("uuid", GameInformation.UserUniqueID);
            Form.AddField("stage", stage + 1);

            WWWUtility wwwUtility = new WWWUtility();

            yield return StartCoroutine(wwwUtility.CreateWWW(url, Form, delegate (string EchoData)
            {
                try
                {
                    JSONNode node = null;
                    int returnCode = JSON.Parse(EchoData, "chaosgate_monster", out node);

                    if (returnCode < 1)
                        return new Exception(wwwUtility.ErrorString(returnCode));

                    // Callers get the values by position, so adding, removing or reordering a key
                    // here shifts every later index.
                    string[] strings = GetString(node,
                    new string[] { "Monster_Name", "Monster_Level", "Monster_AttackMIN", "Monster_AttackMAX", "Monster_HP", "Monster_DEF",
                        "Monster_CritRate", "Monster_CritDamage", "Monster_MovementSpeed", "Delay1", "Delay2" , "Wave_Info", "Etc", "MS_TimeScale", "ASPD_TimeScale", "Postion"
                            , "Event_Points", "Bonus_Exp", "Gold", "Dia","Last_Wave"
                            , "Attack1" ,"Attack2" ,"Attack3", "Attack4"
                            , "Monster_Skill"
                            , "Attack_Frequency1", "Attack_Frequency2", "Attack_Frequency3", "Attack_Frequency4","Skill_Frequency",
                                "ToTal_Monster" });

                    action(strings);
                }
                catch (Exception e)
                {
                    return e;
                }

                return null;
            }));
        }

        /// <summary>
        /// Reads each key from the node as text and strips every '[' and ']', so an array value
        /// becomes a plain comma list. For Postion, Event_Points and Bonus_Exp the commas then
        /// become '+', e.g. [3,7] turns into '3+7'; other keys keep their commas. The result has
        /// one entry per key, in key order.
        /// </summary>
        private string[] GetString(JSONNode node, string[] key)
        {
            string[] strings = new string[key.Length];

            for (int i = 0; i < key.Length; ++i)
            {
                strings[i] = node[key[i]].ToString();
                strings[i] = strings[i].Replace("[", string.Empty);
                strings[i] = strings[i].Replace("]", string.Empty);

                switch (key[i])
                {
                    case "Postion":
                        strings[i] = strings[i].Replace(",", "+");
                        break;
                    case "Event_Points":
                    case "Bonus_Exp":
                        strings[i] = strings[i].Replace(",", "+");
                        break;
                }
            }

            return strings;
        }

        /// <summary>
        /// Loads the current user's own ranking into m_tPlayerData and sets slot 0 of
        /// m_arrDataLoading. An absent or empty myRank node shows as rank 'X' with 0 points,
        /// leaving strID and strLevel as they were.
        /// </summary>
        public override IEnumerator ChaosMyRanking()
        {
            string url = "https://www.gameserver.example/DatabasePhp/ChaosGate/renew_ChaosGateMyRanking.php";

            WWWForm Form = new WWWForm();

            Form.AddField("uuid", GameInformation.UserUniqueID);

            WWWUtility wwwUtility = new WWWUtility();

            yield return StartCoroutine(wwwUtility.CreateWWW(url, Form, delegate (string EchoData)
            {
                try
                {
                    JSONNode node = null;
                    int returnCode = JSON.Parse(EchoData, "chaos_my_ranking", out node);

                    if (returnCode < 1)
                        return new Exception(wwwUtility.ErrorString(returnCode));

                    // Checks both for a missing node and for an empty one; either gives the 'X'
                    // placeholder below.
                    if (node["myRank"] != null && node["myRank"].Count != 0)
                    {
                        Singleton<ChaosGateData>.Instance.m_tPlayerData.strID = node["myRank"]["Player_Name"].ToString();
                        Singleton<ChaosGateData>.Instance.m_tPlayerData.strRanking = node["myRank"]["Rank"].ToString();
                        Singleton<ChaosGateData>.Instance.m_tPlayerData.strPoint = node["myRank"]["Point"].ToString();
                        Singleton<ChaosGateData>.Instance.m_tPlayerData.strLevel = node["myRank"]["Player_Level"].ToString();
                    }
                    else
                    {
                        Singleton<ChaosGateData>.Instance.m_tPlayerData.strRanking = "X";
                        Singleton<ChaosGateData>.Instance.m_tPlayerData.strPoint = "0";
                    }

                    Singleton<ChaosGateData>.Instance.m_arrDataLoading[0] = true;
                }
                catch (Exception e)
                {
                    return e;
                }

                return null;
            }));
        }

        /// <summary>
        /// Replaces m_arrTotalPlayerData with one entry per element of the reply's ranking array,
        /// in reply order, then sets slot 1 of m_arrDataLoading. An empty ranking array gives an
        /// empty array and still sets the slot.
        /// </summary>
        public override IEnumerator ChaosRanking()
        {
            string url = "https://www.gameserver.example/DatabasePhp/ChaosGate/renew_ChaosGateRanking.php";

            WWWForm Form = new WWWForm();

            Form.AddField("uuid", GameInformation.UserUniqueID);

            WWWUtility wwwUtility = new WWWUtility();

            yield return StartCoroutine(wwwUtility.CreateWWW(url, Form, delegate (string EchoData)
            {
                try
                {
                    JSONNode node = null;
                    int returnCode = JSON.Parse(EchoData, "chaos_ranking", out node);

                    if (returnCode < 1)
                        return new Exception(wwwUtility.ErrorString(returnCode));

                    // A new array is made on each call, so entries from an earlier call never
                    // remain.
                    Singleton<ChaosGateData>.Instance.m_arrTotalPlayerData = new ChaosGateData.tagPlayerData[node["ranking"].Count];

                    for (int i = 0; i < Singleton<ChaosGateData>.Instance.m_arrTotalPlayerData.Length; ++i)
                    {
                        JSONNode rankNode = node["ranking"][i];
                        Singleton<ChaosGateData>.Instance.m_arrTotalPlayerData[i].strID = rankNode["Player_Name"].ToString();
                        Singleton<ChaosGateData>.Instance.m_arrTotalPlayerData[i].strRanking = rankNode["Rank"].ToString();
                        Singleton<ChaosGateData>.Instance.m_arrTotalPlayerData[i].strPoint = rankNode["Point"].ToString();
                        Singleton<ChaosGateData>.Instance.m_arrTotalPlayerData[i].strLevel = rankNode["Player_Level"].ToString();
                    }

                    Singleton<ChaosGateData>.Instance.m_arrDataLoading[1] = true;
                }
                catch (Exception e)
                {
                    return e;
                }

                return null; // 에러 없음.
            }));
        }
    }

    /// <summary>
    /// Same chaos gate requests as renewChaosGate but against the text-reply endpoints, signed with
    /// the MD5 code over user number, character and timerLoadingScreen.key_val. On a network error
    /// each method starts itself again and waits for that run, repeating until a request succeeds.
    /// </summary>
    public class OLDChaosGate : ChaosGate_Instance
    {
        /// <summary>
        /// Posts point, LuLu count and a wave computed as in renewChaosGate, hands the whole reply
        /// text to InitInfoData, then sets slot 3 and resets the point to 0.
        /// </summary>
        public override IEnumerator ChaosGateClear()
        {
            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

            const string ChaosGatePoint_Data_Url = "https://www.gameserver.example/DatabasePhp/ChaosGate/ChaosGateClear.php";

            WWWForm ChaosPoint_Form = new WWWForm();

            Singleton<ChaosGateData>.Instance.m_nReachWave =
                (Singleton<ChaosGateData>.Instance.m_nCurChaosKill >= 5) ? (Singleton<ChaosGateData>.Instance.m_nCurChaosKill - (Singleton<ChaosGateData>.Instance.m_nRewardLulu + Singleton<ChaosGateData>.Instance.m_nRewardGoldLulu)) / 5 : 0;
            ChaosPoint_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            ChaosPoint_Form.AddField("chargen", GameInformation.CharacterPlayer);
            ChaosPoint_Form.AddField("point", Singleton<ChaosGateData>.Instance.m_nChaosGatePoint);
            ChaosPoint_Form.AddField("lulu", Singleton<ChaosGateData>.Instance.m_nLuluSpawnCount);
            ChaosPoint_Form.AddField("wave", Singleton<ChaosGateData>.Instance.m_nReachWave);
            ChaosPoint_Form.AddField("codec", code);

            WWW Load_Spawn_Data_Post = new WWW(ChaosGatePoint_Data_Url, ChaosPoint_Form);

            yield return Load_Spawn_Data_Post.Get;
            if (Load_Spawn_Data_Post.error != null)
            {
                // The slot stays false while the rerun is pending; the rerun recomputes the wave
                // and sends the point again.
                Singleton<ChaosGateData>.Instance.m_arrDataLoading[3] = false;
                yield return StartCoroutine(ChaosGateClear());
                yield break;
            }

            Singleton<ChaosGateData>.Instance.InitInfoData(Load_Spawn_Data_Post.text);
            Singleton<ChaosGateData>.Instance.m_arrDataLoading[3] = true;
            // The point is zeroed only after a successful post, so a retry above still sends the
            // earned value.
            Singleton<ChaosGateData>.Instance.m_nChaosGatePoint = 0;
        }

        /// <summary>
        /// Asks the URL chosen by ForestGenerator.SelectMonsterURL for the stage's spawn data and
        /// passes the '@'-separated pieces of the reply to action.
        /// </summary>
        public override IEnumerator ChaosMonster(int stage, Action<string[]> action)
        {
            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

            string Load_Spawn_Data_Url = "https://www.gameserver.example/DatabasePhp/" +
                                           ForestGenerator.SelectMonsterURL(stage);
            WWWForm Spawn_Monsters_Data_Form = new WWWForm();
            Spawn_Monsters_Data_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Spawn_Monsters_Data_Form.AddField("chargen", GameInformation.CharacterPlayer);
            // Sent one higher than the stage passed in, matching the renew version.
            Spawn_Monsters_Data_Form.AddField("stage", stage + 1);
            Spawn_Monsters_Data_Form.AddField("codec", code);
            WWW Load_Spawn_Data_post = new WWW(Load_Spawn_Data_Url, Spawn_Monsters_Data_Form);
            yield return Load_Spawn_Data_post.Get;
            if (Load_Spawn_Data_post.error != null)
            {
                // A network error retries after a pause, so the spawn data still comes.
                yield return new WaitForSeconds(3f);
                yield return StartCoroutine(ChaosMonster(stage, action));
                yield break;
            }


            // No parsing beyond the split; the meaning of each piece is left to the action.
            action(Load_Spawn_Data_post.text.Split(new char[] { '@' }));

            yield break;
        }

        /// <summary>
        /// Loads the user's own ranking from an '@' list of name, rank, point and level.
        /// </summary>
        public override IEnumerator ChaosMyRanking()
        {
            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
            const string ChaosGateRanking_Data_Url = "https://www.gameserver.example/DatabasePhp/ChaosGate/ChaosGateMyRanking.php";

            WWWForm ChaosRanking_Form = new WWWForm();

            ChaosRanking_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            ChaosRanking_Form.AddField("chargen", GameInformation.CharacterPlayer);
            ChaosRanking_Form.AddField("codec", code);

            WWW Load_Spawn_Data_Post = new WWW(ChaosGateRanking_Data_Url, ChaosRanking_Form);

            yield return Load_Spawn_Data_Post.Get;
            if (Load_Spawn_Data_Post.error != null)
            {
                // Marks slot 0 as not loaded, then this run ends only once the rerun has finished.
                Singleton<ChaosGateData>.Instance.m_arrDataLoading[0] = false;
                yield return StartCoroutine(ChaosMyRanking());
                yield break;
            }

            string[] ranking_Data = Load_Spawn_Data_Post.text.Split(new char[] { '@' });

            // An empty first field means no ranking: rank becomes 'X' and point '0', while strID
            // and strLevel keep their old values. Otherwise fields 1 to 3 are read directly.
            if (ranking_Data[0] != string.Empty)
            {
                Singleton<ChaosGateData>.Instance.m_tPlayerData.strID = ranking_Data[0];
                Singleton<ChaosGateData>.Instance.m_tPlayerData.strRanking = ranking_Data[1];
                Singleton<ChaosGateData>.Instance.m_tPlayerData.strPoint = ranking_Data[2];
                Singleton<ChaosGateData>.Instance.m_tPlayerData.strLevel = ranking_Data[3];
            }
            else
            {
                Singleton<ChaosGateData>.Instance.m_tPlayerData.strRanking = "X";
                Singleton<ChaosGateData>.Instance.m_tPlayerData.strPoint = "0";
            }
            Singleton<ChaosGateData>.Instance.m_arrDataLoading[0] = true;
        }

        /// <summary>
        /// Loads the full ranking list from four '@' sections, each a comma list: names, ranks,
        /// points and levels.
        /// </summary>
        public override IEnumerator ChaosRanking()
        {
            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
            const string ChaosGateRanking_Data_Url = "https://www.gameserver.example/DatabasePhp/ChaosGate/ChaosGateRanking.php";

            WWWForm ChaosRanking_Form = new WWWForm();

            ChaosRanking_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            ChaosRanking_Form.AddField("chargen", GameInformation.CharacterPlayer);
            ChaosRanking_Form.AddField("codec", code);

            WWW Load_Spawn_Data_Post = new WWW(ChaosGateRanking_Data_Url, ChaosRanking_Form);

            yield return Load_Spawn_Data_Post.Get;
            if (Load_Spawn_Data_Post.error != null)
            {
                Singleton<ChaosGateData>.Instance.m_arrDataLoading[1] = false;
                yield return StartCoroutine(ChaosRanking());
                yield break;
            }

            // An empty reply ends here without setting slot 1 of m_arrDataLoading or touching the
            // old list.
            if (string.IsNullOrEmpty(Load_Spawn_Data_Post.text))
                yield break;

            // For example 'a,b@1,2@500,300@10,9' gives two entries, the first being a, 1, 500, 10.
            string[] ranking_Data = Load_Spawn_Data_Post.text.Split(new char[] { '@' });

            string[] ranking_Id_Data = ranking_Data[0].Split(new char[] { ',' });
            string[] ranking_Ranking_Data = ranking_Data[1].Split(new char[] { ',' });
            string[] ranking_Point_Data = ranking_Data[2].Split(new char[] { ',' });
            string[] ranking_Level_Data = ranking_Data[3].Split(new char[] { ',' });

            // The name list sets the entry count; the other three lists are read with the same
            // index.
            Singleton<ChaosGateData>.Instance.m_arrTotalPlayerData = new ChaosGateData.tagPlayerData[ranking_Id_Data.Length];

            for (int i = 0; i < Singleton<ChaosGateData>.Instance.m_arrTotalPlayerData.Length; ++i)
            {
                Singleton<ChaosGateData>.Instance.m_arrTotalPlayerData[i].strID = ranking_Id_Data[i];
                Singleton<ChaosGateData>.Instance.m_arrTotalPlayerData[i].strRanking = ranking_Ranking_Data[i];
                Singleton<ChaosGateData>.Instance.m_arrTotalPlayerData[i].strPoint = ranking_Point_Data[i];
                Singleton<ChaosGateData>.Instance.m_arrTotalPlayerData[i].strLevel = ranking_Level_Data[i];
            }

            Singleton<ChaosGateData>.Instance.m_arrDataLoading[1] = true;
        }
    }

    /// <summary>
    /// 서버 함수 에러 정의
    /// </summary>
    public partial struct Error
    {
        /// <summary>
        /// 골드 부족 에러 팝업 호출
        /// </summary>
        public static void GoldErrorPopup()
        {
            // Opens the yes/no panel, marks it as a gold prompt with IsOpenGold, then sets a title
            // and question that depend on the game's language setting.
            UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel", string.Empty, -1);
            DynamicYesNoConfirmationScreen dynamicYesNoConfirmationScreen = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
            dynamicYesNoConfirmationScreen.IsOpenGold = true;
            if (Localization.instance.currentLanguage == "Korean")
                dynamicYesNoConfirmationScreen.InitializeMessage("Insufficient Gold.", "You can exchange diamond to the gold");
            else
                dynamicYesNoConfirmationScreen.InitializeMessage("Insufficient Gold.", "Do you wish to purchase more?");
        }

        /// <summary>
        /// Diamond 부족 에러 팝업 호출
        /// </summary>
        public static void DiamondErrorPopup()
        {
            // Same as the gold popup but sets IsOpenDiamond, so the same panel opens as a diamond
            // prompt.
            UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel", string.Empty, -1);
            DynamicYesNoConfirmationScreen dynamicYesNoConfirmationScreen = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
            dynamicYesNoConfirmationScreen.IsOpenDiamond = true;
            if (Localization.instance.currentLanguage == "Korean")
                dynamicYesNoConfirmationScreen.InitializeMessage("Insufficient Diamond.", "Diamond can only be bought by cash");
            else
                dynamicYesNoConfirmationScreen.InitializeMessage("Insufficient Diamond.", "Do you wish to purchase more?");
        }

        /// <summary>
        /// Shows the sold-item message and, only when the trade screen is active, force-hides the
        /// purchase confirmation panel and resets the trade item.
        /// </summary>
        public static void SoldItem()
        {
            if (Localization.instance.currentLanguage == "Korean")
                normalError("이미 판매된 아이템입니다.");
            else
                normalError("This item has already been sold.");

            TradeScreen tradeScreen = UIScreenManager.Instance.GetActiveScreen("TradePanel") as TradeScreen;
            if (tradeScreen != null)
            {
                UIScreenManager.Instance.ForceHide("TradeConfirmPurchasePanel");
                tradeScreen.OnResetTradeItem();
            }
        }

        /// <summary>
        /// Each of the friend and mail helpers only picks a Korean or English line by the game's
        /// language setting and shows it through normalError.
        /// </summary>
        public static void FriendCountOver()
        {
            if (Localization.instance.currentLanguage == "Korean")
                normalError("친구 창이 가득 찼습니다.");
            else
                normalError("The friend window is full.");
        }

        public static void TargetFriendCountOver()
        {
            if (Localization.instance.currentLanguage == "Korean")
                normalError("상대방의 친구 창이 가득 찼습니다.");
            else
                normalError("Target's friends are full.");
        }

        public static void AlreadyFriend()
        {
            if (Localization.instance.currentLanguage == "Korean")
                normalError("상대방은 이미 친구 입니다.");
            else
                normalError("He's already friends.");
        }

        public static void AlreadyRequested()
        {
            if (Localization.instance.currentLanguage == "Korean")
                normalError("친구 요청을 이미 요청 하였습니다.");
            else
                normalError("I already made a request.");
        }

        public static void RequestExceeded()
        {
            if (Localization.instance.currentLanguage == "Korean")
                normalError("친구 요청 수가 한계에 도달했습니다. \n기존 요청을 삭제하십시오.");
            else
                normalError("The number of friend requests has reached the limit. Please delete the existing request.");
        }

        public static void TargetRequestExceeded()
        {
            if (Localization.instance.currentLanguage == "Korean")
                normalError("상대방의 친구 요청 수가 한계에 도달했습니다.");
            else
                normalError("The friend request list for the destination is full.");
        }

        public static void MailOverlap()
        {
            if (Localization.instance.currentLanguage == "Korean")
                normalError("이미 수령한 우편 입니다.");
            else
                normalError("This is the mail I've already received.");
        }

        /// <summary>
        /// Gives the bag label used in the inventory-full message. It follows the device's system
        /// language, not the game's language setting used for the sentence around it. Korean
        /// returns a Korean label, and any other language returns the enum name, such as 'Item'. In
        /// Korean, a type outside the listed ones returns null.
        /// </summary>
        private static string GetInventoryString(InventoryType type)
        {
            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                switch (type)
                {
                    case InventoryType.Weapons: return "무기구";
                    case InventoryType.Armor: return "방어구";
                    case InventoryType.Companion: return "동료";
                    case InventoryType.Material: return "재료";
                    case InventoryType.Accessory: return "악세서리";
                    case InventoryType.Costume: return "코스튬";
                    case InventoryType.Item: return "포션";
                    default: return null;
                }
            }
            else
                return type.ToString();
        }

        /// <summary>
        /// 가방 크기 초과
        /// 어떤 창구인지는 알 수 없으므로 무보여주기 형으로 출력.
        /// </summary>
        public static void InventoryFull()
        {
            // Used when the bag type is not known, so the message names no bag.
            if (Localization.instance.currentLanguage == "Korean")
                normalError("가방이 이미 최대 크기 입니다.");
            else
                normalError("The bag has reached its maximum size.");
        }

        /// <summary>
        /// 가방 크기 초과
        /// </summary>
        /// <param name="inventoryType"></param>
        public static void InventoryFull(InventoryType inventoryType)
        {
            // The label from GetInventoryString goes into {0}; for Weapons in English this reads
            // 'The Weapons bag has reached its maximum size.'
            if (Localization.instance.currentLanguage == "Korean")
                normalError(string.Format("{0} 가방이 이미 최대 크기 입니다.", GetInventoryString(inventoryType)));
            else
                normalError(string.Format("The {0} bag has reached its maximum size.", GetInventoryString(inventoryType)));
        }

        /// <summary>
        /// 가방 크기 초과
        /// </summary>
        /// <param name="inventoryType"></param>
        /// <remarks>switch문(int) 호환 지원</remarks>
        public static void InventoryFull(int inventoryType)
        {
            // Maps a server reply code to a bag type, e.g. -41 gives Item and -42 gives Material;
            // codes outside -38 to -44 become InventoryType.ERROR.
            InventoryType type = InventoryType.Weapons;
            switch (inventoryType)
            {
                case -38:
                    type = InventoryType.Weapons;
                    break;
                case -39:
                    type = InventoryType.Armor;
                    break;
                case -40:
                    type = InventoryType.Companion;
                    break;
                case -41:
                    type = InventoryType.Item;
                    break;
                case -42:
                    type = InventoryType.Material;
                    break;
                case -43:
                    type = InventoryType.Accessory;
                    break;
                case -44:
                    type = InventoryType.Costume;
                    break;
                default: // 지원되지 않음.
                    type = InventoryType.ERROR;
                    break;
            }

            // Delegates to the typed overload, so the message wording stays in one place.
            InventoryFull(type);
        }

        /// <summary>
        /// Opens the dynamic error panel and sets its text; when Show does not return a
        /// DynamicErrorScreen, no text is set and no exception is raised.
        /// </summary>
        private static void normalError(string ErrorString)
        {
            DynamicErrorScreen D = UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1) as DynamicErrorScreen;
            if (D != null)
            {
                D.InitializeMessage(ErrorString);
            }
        }

        /// <summary>
        /// Shown when the account is not a Google-linked one, with the same two-language pattern as
        /// the other helpers.
        /// </summary>
        public static void GuestAndUnityLogin()
        {
            if (Localization.instance.currentLanguage == "Korean")
                normalError("구글 연동 계정이 아닙니다.");
            else
                normalError("This is not a Google linked account.");
        }
    }
}
