/*
 * Shows error messages to the player and runs the forest stage's server requests. The Error
 * helpers either pass fixed text to normalError or open a DynamicErrorPanel screen. IAPError
 * returns null when it has already shown a message, and otherwise an Exception built from the
 * code. renewForest posts form data keyed by the user's unique id through WWWUtility.CreateWWW,
 * and each callback parses the JSON reply and writes the results into shared static state such as
 * GameInformation, InitializeData.Instance and SkillsDataHandler.Instance. DropZone awaits
 * StageClear before it builds the drop list. OLDForest sends an MD5 code instead and parses a
 * pipe-delimited text reply.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine.Purchasing.Security;
using UnityEngine.UI;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

#region  Server Functions 

public static partial class ServerFunction
{
    public partial struct Error
    {
        /// <summary>
        /// Each member has an explicit integer value from 0 to 7, so an int cast to this enum maps
        /// to a member by that number.
        /// </summary>
        public enum InventoryType
        {
            Weapons = 0,
            Armor = 1,
            Companion = 2,
            Material = 3,
            Accessory = 4,
            Costume = 5,
            Item = 6,
            ERROR = 7,
        }

        /// <summary>
        /// Codes -124, -125 and -126 show their message through normalError right away and return
        /// null. Every other code, including zero and positive values, is turned into an Exception
        /// carrying utility.ErrorString's text. That Exception is returned, not thrown, so a null
        /// result only means a message was already shown.
        /// </summary>
        public static Exception IAPError(int ErrorCode)
        {
            // The utility instance is only read in the default branch.
            WWWUtility utility = new WWWUtility();
            switch (ErrorCode)
            {
                case -124: //이미 구매 한 패키지로 구매할 수 없을 때 
                    normalError("이미 구매한 패키지 입니다.");
                    break;
                case -125: //이달 이미 구매하였을 경우 
                    normalError("이번 달에는 이미 구매 하셨습니다.");
                    break;
                case -126: //이주에 이미 구매하였을 경우 
                    normalError("이번 주에는 이미 구매 하셨습니다.");
                    break;
                default:
                    // Any code not listed above lands here, so a code with no mapping still
                    // produces an Exception and never null.
                    return new Exception(utility.ErrorString(ErrorCode));
            }

            return null; // 성공했을때 
        }

        /// <summary>
        /// The text is chosen from Application.systemLanguage: a Korean system gets the Korean
        /// text, and every other language gets the English one.
        /// </summary>
        public static void MarketAddItemError() //마켓에 진입할 수 없을 때 
        {
            if (Application.systemLanguage == SystemLanguage.Korean)
                normalError("마켓에 진입할 수 없는 재료 입니다.");
            else
                normalError("It is a material that can not enter the market.");
        }

        /// <summary>
        /// Uses the same language choice as MarketAddItemError; only the message differs.
        /// </summary>
        public static void MarketAddItemError2()
        {
            if (Application.systemLanguage == SystemLanguage.Korean)
                normalError("아이템 항목이 없거나 유효하지 않습니다.");
            else
                normalError("The item item is missing or invalid.");
        }

        /// <summary>
        /// Uses the same Korean-or-English choice based on the system language.
        /// </summary>
        public static void SkillResetFail()
        {
            if (Application.systemLanguage == SystemLanguage.Korean)
                normalError("스킬 초기화에 실패하였습니다.");
            else
                normalError("Skill initialization failed.");
        }

        public static void InventoryNotEnough()
        {

        }

        /// <summary>
        /// Opens DynamicErrorPanel and fills it with a fixed template around the code. If Show
        /// returns something that is not a DynamicErrorScreen, the 'as' cast gives null and no
        /// message is set.
        /// </summary>
        public static void ErrorWindow(int errorCode)
        {
          
            var panel = UIScreenManager.Instance.Show("DynamicErrorPanel") as DynamicErrorScreen;
            if (panel != null)
            {
                // The code is negated before it is shown. For example, an errorCode of -5 appears
                // as "Error Code : 5".
                panel.InitializeMessage("<에러가 발생했습니다>" + "\n" +
                    "Error Code : " + -errorCode + "\n" + "공식 카페로 문의해 주세요.");
            }
        }
        /// <summary>
        /// Shows the given string as the whole message, with none of the template or negation used
        /// by the int overload.
        /// </summary>
        public static void ErrorWindow(string errorCode)
        {

            var panel = UIScreenManager.Instance.Show("DynamicErrorPanel") as DynamicErrorScreen;
            if (panel != null)
            {
                panel.InitializeMessage(errorCode);
            }
        }

        /// <summary>
        /// The branch follows Localization.instance.currentLanguage, which is the in-game setting,
        /// rather than the system language used by the market and skill messages.
        /// </summary>
        public static void NotAchievedClear()
        {
            if (Localization.instance.currentLanguage == "Korean")
            {
                normalError(String.Format("아직 업적을 완료하지 못했습니다. 업적 조건을 완료하고 다시 시도해 주세요."));
            }
            else
            {
                normalError(String.Format("아직 업적을 완료하지 못했습니다. 업적 조건을 완료하고 다시 시도해 주세요."));
            }
        }
    }

    public partial class OLDForest : Forest_Instance
    {

        /// <summary>
        /// Builds a codec hash from the user id, the character and timerLoadingScreen.key_val, then
        /// posts it along with the stage. A reply of exactly "err" opens the error panel. Any other
        /// reply is split on '|'. Fields 0 to 3 are parallel comma lists, field 4 is stamina, field
        /// 5 is the map description and field 6 is stardust. For example,
        /// "a,b|3,4|1,1|2,5|10|desc|7" adds two loot entries and sets stamina to 10 and stardust to
        /// 7.
        /// </summary>
        public override IEnumerator DropPreview(int stage)
        {
            string passcode = timerLoadingScreen.key_val;
            // The hash input is id, then character, then passcode, concatenated with no separator.
            // Changing that order changes the codec value that is sent.
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber.ToString() + GameInformation.CharacterPlayer.ToString() + passcode); //MD5 code

            string Load_Spawn_Data_Url = GameInformation.MainDomainName + "/DatabasePhp/Generate_Items/DropSystem/DropPreview.php";
            WWWForm Possible_Loot_Form = new WWWForm();
            
            Possible_Loot_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            
            Possible_Loot_Form.AddField("chargen", GameInformation.CharacterPlayer);
            
            Possible_Loot_Form.AddField("stage", stage);
            
            Possible_Loot_Form.AddField("codec", code);

            WWW Load_Spawn_Data_post = new WWW(Load_Spawn_Data_Url, Possible_Loot_Form);

            yield return Load_Spawn_Data_post.Get;

            if (Load_Spawn_Data_post.error != null)
            {
                // On a transport error the whole request is retried with the same stage after a
                // pause; it recurses until a request gets through.
                yield return new WaitForSeconds(3f);
                yield return StartCoroutine(DropPreview(stage));
                yield break;
            }

            // Only the exact text "err" counts as a missing-data reply. The panel is shown first
            // and then fetched as the active screen so its message can be set.
            if (Load_Spawn_Data_post.text == "err")
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel");
                DynamicErrorScreen loadingScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                loadingScreen.InitializeMessage("NO loot data");
                yield break;
            }

            // The reply needs at least seven '|' fields. Fewer fields throw
            // IndexOutOfRangeException here, and a non-numeric field 4 or 6 makes int.Parse throw
            // FormatException.
            string[] getData = Load_Spawn_Data_post.text.Split('|');
            string[] lootName = getData[0].Split(',');
            string[] qualityType = getData[1].Split(',');
            string[] rewardType = getData[2].Split(',');
            string[] quantity = getData[3].Split(',');

            GameInformation.PlayerRequiredStamina = int.Parse(getData[4]);

            InitializeData.Instance.MapLootDescription = getData[5];

            GameInformation.PlayerRequiredStardust = int.Parse(getData[6]);

            // The loop length comes from lootName alone, so the quality, reward and quantity lists
            // must each have at least as many entries. Values are appended to the InitializeData
            // lists, which are never cleared in this method.
            for (int x = 0; x <= lootName.Length - 1; x++)
            {
                InitializeData.Instance.ItemLootName.Add(lootName[x]);
                InitializeData.Instance.StarValue.Add(qualityType[x]);
                InitializeData.Instance.ItemRewardCount.Add(rewardType[x]);
                InitializeData.Instance.ItemReqLevel.Add(quantity[x]);
            }
        }

    }

    /// <summary>
    /// Every request sends GameInformation.UserUniqueID as "uuid". Each callback returns null on
    /// success, or returns an Exception (built from a parse code below 1, or caught) for CreateWWW
    /// to handle.
    /// </summary>
    public class renewForest : Forest_Instance
    { //여기는 20210609새로운 드롭시스템 들어가는 방식 new

        /// <summary>
        /// Posts uuid and stage, then parses the reply under the "dropPreview" key. It fills the
        /// same four InitializeData lists as OLDForest, reading them from the previewData array.
        /// </summary>
        public override IEnumerator DropPreview(int stage)
        {
            string Load_Spawn_Data_Url = GameInformation.MainDomainName + "/DatabasePhp/Generate_Items/DropSystem/renew_DropPreview.php";
            WWWForm Possible_Loot_Form = new WWWForm();

            Possible_Loot_Form.AddField("uuid", GameInformation.UserUniqueID);

            Possible_Loot_Form.AddField("stage", stage);

            WWWUtility utility = new WWWUtility();

            yield return StartCoroutine(utility.CreateWWW(Load_Spawn_Data_Url, Possible_Loot_Form, (string EchoData) =>
            {
                try
                {
                    JSONNode JsonData = null;

                    // This Parse overload returns an int. Any result below 1 is treated as an
                    // error code and turned into an Exception through ErrorString.
                    var Error_Catch = JSON.Parse(EchoData, "dropPreview", out JsonData);
                    if (Error_Catch < 1)
                    {
                        return new Exception(utility.ErrorString(Error_Catch));
                    }

                    // Stamina, description, stardust and exp are read from the first preview entry
                    // only, so an empty previewData array leaves them as whatever the null node
                    // yields.
                    GameInformation.PlayerRequiredStamina = JsonData["previewData"][0]["Required_Sta"].AsInt;
                   
                    // ToString on a SimpleJSON string node gives its plain text, without quotes.
                    InitializeData.Instance.MapLootDescription = JsonData["previewData"][0]["MapDesc"].ToString();
                   
                    GameInformation.PlayerRequiredStardust = JsonData["previewData"][0]["Required_Stardust"].AsInt;
                    // The stage's own exp, which its clear panel shows as the Stage EXP.
                    GameInformation.ExperienceAdditional[stage - 1] = JsonData["previewData"][0]["Exp"].AsInt;
                    
                    // Every previewData entry, including the first, adds one value to each of the
                    // four parallel lists. Inventory_Type_ID goes into ItemRewardCount and
                    // Required_Level into ItemReqLevel, which match the positions of OLDForest's
                    // third and fourth fields.
                    for (int x = 0; x < JsonData["previewData"].Count; x++)
                    {
                        JSONNode instance = JsonData["previewData"][x];
                        InitializeData.Instance.ItemLootName.Add(instance["Equipment_Name"].ToString());
                        InitializeData.Instance.StarValue.Add(instance["StarGrade_ID"].ToString());
                        InitializeData.Instance.ItemRewardCount.Add(instance["Inventory_Type_ID"].ToString());
                        InitializeData.Instance.ItemReqLevel.Add(instance["Required_Level"].ToString());
                    }
                    // Returning null tells CreateWWW the callback succeeded. Anything thrown while
                    // reading nodes is caught below and returned instead of escaping the
                    // coroutine.
                    return null;
                }
                catch (Exception e) { return e; }
            }));
        }

        /// <summary>
        /// Posts uuid and stage, then treats a small set of parse codes as success alongside normal
        /// replies. After the request it closes the loading window whatever the result. Only on
        /// success does it run StageClear, build the drop list for the callback, and open
        /// DropSystemPanel. Most parameters are only forwarded to StageClear.
        /// </summary>
        public override IEnumerator DropZone(int curStage, int soloPlay, int Pet3StarCount, int doesAttack, int doesUsedSkill, int stageRank, int runTime, Action<List<DropItem>> action)
        {
            string Load_Spawn_Data_Url = GameInformation.MainDomainName + "/DatabasePhp/Generate_Items/DropSystem/renew_DropZone.php";
            WWWForm Possible_Loot_Form = new WWWForm();

            Possible_Loot_Form.AddField("uuid", GameInformation.UserUniqueID);

            Possible_Loot_Form.AddField("stage", curStage);

            WWWUtility utility = new WWWUtility();

            bool isSucess = false;

            // JsonData is declared outside the lambda so the callback's parse result can still be
            // read once the request coroutine has finished.
            JSONNode JsonData = null;
            yield return StartCoroutine(utility.CreateWWW(Load_Spawn_Data_Url, Possible_Loot_Form, (string EchoData) =>
            {
                try
                {
                    var Error_Catch = JSON.Parse(EchoData, "DropZone", out JsonData);
                    if (Error_Catch < 1)
                    {
                        // For the listed codes the switch breaks out, and the code reaches
                        // isSucess = true, so these replies count as success. JsonData holds
                        // whatever Parse put into it.
                        switch (Error_Catch)
                        {
                            case -38:
                            case -39:
                            case -40:
                            case -41:
                            case -42:
                            case -21:
                                break;
                            default:
                                return new Exception(utility.ErrorString(Error_Catch));
                        }
                    }
                    isSucess = true;
                    return null;
                }
                catch (Exception e) { return e; }
            }));

            // The loading overlay is closed before the success check, so it is dismissed after
            // failed requests too.
            var loadingScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if(loadingScreen != null)
            {
                loadingScreen.OnBack();
            }

            if (isSucess)
            {
                // This flag is 1 when the rounded HP percentage is below 10. For example, 47 of
                // 500 HP is 9.4, which rounds to 9 and sets the flag, while 49.6 of 500 is 9.92,
                // which rounds to 10 and leaves it at 0.
                int isHpLess10Perc = 0;
                //stage clear part
                if (Mathf.RoundToInt(GameInformation.CurHp / GameInformation.MaxHp * 100) < 10)
                {
                    isHpLess10Perc = 1;
                }

                int stageClearHPremaining = 0;

                // This is the same rounded percentage, sent to StageClear as curHPperc.
                stageClearHPremaining = Mathf.RoundToInt((GameInformation.CurHp / GameInformation.MaxHp) * 100);

                // StageClear runs on CoroutineHandler.Instance and is awaited. Level, experience
                // and gold are therefore updated from its reply before the drop list and panel are
                // built.
                yield return CoroutineHandler.Instance.StartCoroutine(StageClear(curStage, soloPlay, isHpLess10Perc, Pet3StarCount, doesAttack, doesUsedSkill, stageClearHPremaining, stageRank, runTime));


                List<DropItem> droppableItems = new List<DropItem>();

                SkillsDataHandler.Instance.IsFirstLoadSkillsInventory = false;

                // Drops are built only when dropCounterDisplay exists and is positive. The number
                // of items comes from the length of StringClientDisplay, not from the counter.
                // Otherwise the callback gets an empty list.
                if (JsonData["dropCounterDisplay"] != null)
                {
                    if (JsonData["dropCounterDisplay"].AsInt > 0)
                    {
                        for (int x = 0; x < JsonData["StringClientDisplay"].Count; x++)
                        {
                            JSONNode instance = JsonData["StringClientDisplay"][x];
                            // One item is added per pass, so index x always refers to the item
                            // just added, and its fields are set through the list.
                            DropItem tmp = new DropItem(string.Empty, DropItem.Grade.EMPTY, 0, 1); //아이템 생성 구조체 
                            droppableItems.Add(tmp); //리스트에 추가해줌(개수만큼) 
                            droppableItems[x].dropName = instance["ItemName"].ToString();
                            droppableItems[x].assetType = instance["DropTypeItem"].AsInt;
                            droppableItems[x].dropGrade = (DropItem.Grade)instance["ItemStarGradeID"].AsInt;

                            // requiredLevel holds different data by asset type. Types 1 to 3 store
                            // the required level, 4 and 5 the item count, and 6 the gold amount,
                            // which is also passed to isGold. Any other type keeps the value set
                            // by the constructor.
                            switch (droppableItems[x].assetType)
                            {
                                case 1:
                                case 2:
                                case 3:
                                    droppableItems[x].requiredLevel = instance["ItemRequiredLevel"].AsInt;
                                    break;
                                case 4:
                                case 5:
                                    droppableItems[x].requiredLevel = instance["ItemCount"].AsInt;
                                    break;
                                case 6:
                                    droppableItems[x].requiredLevel = instance["goldDropCounter"].AsInt;
                                    isGold(droppableItems[x].dropName, droppableItems[x].requiredLevel);
                                    break;
                                default:
                                    break;
                            }
                           
                        }
                    }

                }

                //droppableItems = 아이템 정보들 담기는 리스트 
                action(droppableItems);


                // The panel is shown, then fetched as the active screen. The four slot counts are
                // set before InitializeDrop runs, and a missing key reads as 0 through
                // SimpleJSON's AsInt.
                UIScreenManager.Instance.Show("DropSystemPanel");
                DropSystemScreen dropSystemScreen = UIScreenManager.Instance.GetActiveScreen("DropSystemPanel") as DropSystemScreen;

                dropSystemScreen.armorInventorySlotLeft = JsonData["ArmorOpenSlot"].AsInt;
                dropSystemScreen.weaponInventorySlotLeft = JsonData["WeaponOpenSlot"].AsInt;
                dropSystemScreen.companionInventorySlotLeft = JsonData["CompanionOpenSlot"].AsInt;
                dropSystemScreen.itemInventorySlotLeft = JsonData["ItemOpenSlot"].AsInt;

                dropSystemScreen.InitializeDrop();
                    
            
                // The tutorial-done notification fires only on the first successful clear. After
                // that the flag stays true and this block is skipped.
                if(!GameInformation.IsForestTutorialDones)
                {
                    GameInformation.IsForestTutorialDones = true;
                   
                    AchievementNotification.achievementNotification.StartDoneTutorial(2,false);
                }
                
              
            }
        }

        /// <summary>
        /// The stage is sent as stage + 1, so an argument of 0 is posted as 1. The reply is parsed
        /// under "monsterlist", and the callback receives 32 strings in the order of the key array
        /// below.
        /// </summary>
        public override IEnumerator MonsterSpawn(int stage, Action<string[]> action)
        {
            string url = GameInformation.MainDomainName + "/DatabasePhp/MonsterSpawn/SpawnMonsterPerStage/renew_midSpawn_Monster.php";
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("stage", stage + 1);

            WWWUtility utility = new WWWUtility();
            yield return StartCoroutine(utility.CreateWWW(url, form, (string EchoData) =>
            {
                try
                {
                    JSONNode JsonData = null;
                    int errorCatch = JSON.Parse(EchoData, "monsterlist", out JsonData);
                    if (errorCatch < 1)
                    {
                        return new Exception(utility.ErrorString(errorCatch));
                    }

                    // Each index of the result matches the position of its key in this array.
                    // GetString reads exactly 32 keys, so this array needs at least 32 entries.
                    string[] result = GetString(JsonData, new string[] { "Monster_Name", "Monster_Level", "Monster_AttackMIN", "Monster_AttackMAX",
                     "Monster_HP", "Monster_DEF", "Monster_CritRate", "Monster_CritDamage", "Monster_MovementSpeed", "Delay1", "Delay2",
                     "Wave_Info", "Etc", "MS_TimeScale", "ASPD_TimeScale", "Postion", "Event_Points", "Bonus_Exp", "Gold", "Dia", "Last_Wave", "Attack1", "Attack2",
                     "Attack3", "Attack4", "Monster_Skill", "Attack_Frequency1", "Attack_Frequency2", "Attack_Frequency3", "Attack_Frequency4", "Skill_Frequency", "ToTal_Monster" });
                    action(result);

                    return null;
                }
                catch (Exception e) { return e; }
            }));
        }

        /// <summary>
        /// Runs exactly 32 passes, using key[i] for slot i. Each value's text has its square
        /// brackets removed, so an array is left as its comma-separated element list. Postion is
        /// rebuilt from its elements joined with "+", and Event_Points and Bonus_Exp have their
        /// commas replaced with "+". For example, a Bonus_Exp text of "5,6" becomes "5+6".
        /// </summary>
        private string[] GetString(JSONNode node, string[] key)
        {
            string[] result = new string[32]; //필요한 만큼의 모든 몬스터 데이터를 담음 

            for (int i = 0; i < 32; i++)
            {
                result[i] = node[key[i]].ToString();
                result[i] = result[i].Replace("[", string.Empty);
                result[i] = result[i].Replace("]", string.Empty);
               
                switch (key[i])
                {
                    case "Postion":
                        result[i] = string.Empty;
                        int m = 0;
                        while (m < node[key[i]].Count)
                        {
                            // Each element's text is appended, with "+" after every element except
                            // the last. Elements 1, 2 and 3 give "1+2+3", and an empty array
                            // leaves an empty string.
                            string tempstr = node[key[i]][m].ToString(); //string "tempstr"에  node데이터를 받아 넣는다 
                            if (m + 1 == node[key[i]].Count)  //만약 m+1번째가 node에 들어있는 크기와 같다면 
                                result[i] += tempstr; //result 데이터에 tempstr을 더해준다 
                            else
                                result[i] += tempstr + "+"; //아니면 +도 붙혀준다 
                            m++;
                        }
                        break;
                    case "Event_Points": //이벤트 포인트 
                    case "Bonus_Exp":
                        result[i] = result[i].Replace(",", "+");
                        break;
                    default:
                        break;
                }



            }
            return result;
        }
        /// <summary>
        /// Posts uuid, current level and available skill points, plus the stage name when the scene
        /// is "Forest". It then applies the base stats and skill points from the reply and
        /// recomputes stats through GameStatsInfo. Finally it emits LEVELUP on the chat socket,
        /// with charLevelholder as the level before.
        /// </summary>
        public override IEnumerator PlayerLevelUP(int charLevelholder)
        {
            string url = GameInformation.MainDomainName + "/DatabasePhp/UpdatePlayerData_SP/Player_BasicInfo/renew_Player_Levelup.php";
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("curlevel", GameInformation.PlayerLevel);

            if (GameInformation.SceneName == "Forest") //쪼개기를 통한 퀘스트 체크 기능
            {
                form.AddField("stage", GeneratorParent.forestGenerator.StageName);
            }
            form.AddField("cursp", SkillsDataHandler.Instance.PlayerAvailableSP);


            WWWUtility utility = new WWWUtility();
            yield return StartCoroutine(utility.CreateWWW(url, form, (string EchoData) =>
            {
                try
                {
                    JSONNode JsonData = null;
                    int errorCatch = JSON.Parse(EchoData, "Levelup_Stats", out JsonData);
                    if (errorCatch < 1)
                    {
                        return new Exception(utility.ErrorString(errorCatch));
                    }
                    GameInformation.BaseStrength = JsonData["LevelUp_STR"].AsInt;
                    GameInformation.BaseIntelligence = JsonData["LevelUp_INT"].AsInt;
                    GameInformation.BaseVitality = JsonData["LevelUp_VIT"].AsInt;
                    GameInformation.BaseDexterity = JsonData["LevelUp_DEX"].AsInt;
                    GameInformation.BaseAgility = JsonData["LevelUp_AGI"].AsFloat;
                    GameInformation.BaseCriticalDamage = JsonData["LevelUp_CRITDMG"].AsFloat;

                    // Skill points are assigned before the null check. A missing key therefore
                    // sets them to 0, because AsInt on a missing SimpleJSON node is 0.
                    SkillsDataHandler.Instance.PlayerAvailableSP = JsonData["LevelUp_SKILLPOINTS"].AsInt;

                    // A missing key yields a SimpleJSON node that compares equal to null, so the
                    // new-skill check runs only when the key is present.
                    if (JsonData["LevelUp_SKILLPOINTS"] != null)
                    {
                        int value = JsonData["LevelUp_SKILLPOINTS"].AsInt;
                        // Only a value of exactly 5 sets isNewSkill. Any other value leaves the
                        // flag as it was and never clears it.
                        if (value.Equals(5))
                        {
                            GeneratorParent.forestGenerator.isNewSkill = true;
                        }
                    }

                    GameStatsInfo newInfo = new GameStatsInfo();
                    newInfo.UpdateStatsInfo(true);

                    Dictionary<string, string> pdict = new Dictionary<string, string>();

                    pdict["beforelevel"] = charLevelholder.ToString();
                    pdict["afterlevel"] = GameInformation.PlayerLevel.ToString();
                    pdict["charname"] = GameInformation.FinalUsername;
                    pdict["reputation"] = GameInformation.PlayerReputationPoints;
                    pdict["class"] = GameInformation.PlayerClassRank;

                    // This is emitted only after the reply has parsed and the new stats have been
                    // applied, so a failed level-up sends nothing.
                    ChatUI.chatUi.socket.Emit("LEVELUP", new JSONObject(pdict));

                    return null;
                }
                catch (Exception e) { return e; }
            }));
        }

        /// <summary>
        /// Posts uuid, then replaces PlayerGem with the Dia value from the reply. A parse code
        /// below 1 leaves the gem count unchanged.
        /// </summary>
        public override IEnumerator Revive()
        {
            string url = GameInformation.MainDomainName + "/DatabasePhp/Revive/renew_Revive.php";
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);

            WWWUtility utility = new WWWUtility();
            yield return StartCoroutine(utility.CreateWWW(url, form, (string EchoData) =>
            {
                try
                {
                    JSONNode JsonData = null;
                    int errorCatch = JSON.Parse(EchoData, "Revive", out JsonData);
                    if (errorCatch < 1)
                    {
                        return new Exception(utility.ErrorString(errorCatch));
                    }

                    GameInformation.PlayerGem = JsonData["Dia"].AsInt;
                    return null;
                }
                catch (Exception e) { return e; }
            }));
        }

        /// <summary>
        /// Sends the stage result along with the run's combat counters, then updates level,
        /// experience and gold from the reply. Base stats are replaced only when the level changed.
        /// After a successful reply, the active StageClearPanel's level-up check runs against the
        /// level captured before the request; otherwise an error is logged.
        /// </summary>
        public override IEnumerator StageClear(int curStage, int soloPlay, int isHpLess10, int Pet3StarCount, int doesAttack, int doesUsedSkill, int stageClearHPremaining, int stageRank, int runTime)
        {
            string url = GameInformation.MainDomainName + "/DatabasePhp/Achievement/Part2/renew_StageClear_Achievements.php";
            WWWForm stageData_Form = new WWWForm();
            stageData_Form.AddField("uuid", GameInformation.UserUniqueID);
            stageData_Form.AddField("pxp", GameInformation.Expirience);
            stageData_Form.AddField("stagenum", curStage);
            // curStage is 1-based here, so stage 1 reads StageStarCtr[0].
            stageData_Form.AddField("stageStar", GameInformation.StageStarCtr[curStage - 1]);
            stageData_Form.AddField("stageAvail", GameInformation.ChangeStageAvail);
            stageData_Form.AddField("pgold", GameInformation.PlayerGold);
            stageData_Form.AddField("soloPlay", soloPlay);
            stageData_Form.AddField("pot1ID", GeneratorParent.forestGenerator.Pot1_ID);
            stageData_Form.AddField("pot2ID", GeneratorParent.forestGenerator.Pot2_ID);

            stageData_Form.AddField("pot1count", EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCount);

            stageData_Form.AddField("pot2count", EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCount);
            stageData_Form.AddField("mpUsed", GeneratorParent.forestGenerator.Mp_UsedCount);//농경시 사용된 mp물약 갯수
            stageData_Form.AddField("hpUsed", GeneratorParent.forestGenerator.Hp_UsedCount);//농경시 사용된 hp 물약 갯수 
            stageData_Form.AddField("isless10", isHpLess10);//피10프로 
            stageData_Form.AddField("isnodmg", GeneratorParent.forestGenerator.isNoTakenDamage);//무피격 
            stageData_Form.AddField("pet3star", Pet3StarCount);//펫 별 
            stageData_Form.AddField("combo", GeneratorParent.forestGenerator.MaxCombo);//콤보 
            stageData_Form.AddField("critx5", GeneratorParent.forestGenerator.isCritX5Counter);//5연속 크리티컬 
            stageData_Form.AddField("missx5", GeneratorParent.forestGenerator.isMissX5Counter);//5연속 멈춤
            stageData_Form.AddField("attack", doesAttack);
            stageData_Form.AddField("skill", doesUsedSkill);
            stageData_Form.AddField("noAPcount", AchievementNotification.achievementNotification.countNotUseAutoPlay); //오토 미실행 카운터
            stageData_Form.AddField("curHPperc", stageClearHPremaining);
            stageData_Form.AddField("ispetnodmg", GeneratorParent.forestGenerator.isPetNoTakenDamage);
            stageData_Form.AddField("stagerank", stageRank);
            stageData_Form.AddField("monsKillUnder10hp", GeneratorParent.forestGenerator.countMonsterDiedUnder10HPplayer);
            stageData_Form.AddField("dungeonRunTime", runTime);
            stageData_Form.AddField("monsDiedwithSkills", GeneratorParent.forestGenerator.passMonsDiedwithSkills);
            stageData_Form.AddField("twentyCombocount", GeneratorParent.forestGenerator.combo20Counter); //20연속 콤보
            stageData_Form.AddField("bashKillCount", GeneratorParent.forestGenerator.bashKillCount);
            stageData_Form.AddField("sword_impactKillCount", GeneratorParent.forestGenerator.sword_impactKillCount);
            stageData_Form.AddField("raging_forceKillCount", GeneratorParent.forestGenerator.raging_forceKillCount);
            stageData_Form.AddField("chargeKillCount", GeneratorParent.forestGenerator.chargeKillCount);
            stageData_Form.AddField("unlimited_bladesKillCount", GeneratorParent.forestGenerator.unlimited_bladesKillCount);
            stageData_Form.AddField("sword_cannonKillCount", GeneratorParent.forestGenerator.sword_cannonKillCount);
            stageData_Form.AddField("tornado_slashKillCount", GeneratorParent.forestGenerator.tornado_slashKillCount);
            stageData_Form.AddField("blade_rainKillCount", GeneratorParent.forestGenerator.blade_rainKillCount);
            stageData_Form.AddField("fatal_slashKillCount", GeneratorParent.forestGenerator.fatal_slashKillCount);
            stageData_Form.AddField("madnessKillCount", GeneratorParent.forestGenerator.madnessKillCount);
            stageData_Form.AddField("petSkillMultiKill", GeneratorParent.forestGenerator.passPetSkillKill);
            // The counter is incremented before the form is sent, so the value posted includes
            // this clear. It also increases on every call, even when the request then fails.
            GameInformation.PartyTotalPlayerAfterFinishStage++;
            stageData_Form.AddField("partyCount", GameInformation.PartyTotalPlayerAfterFinishStage);
            stageData_Form.AddField("clearTime", runTime); //클리어 타임
            stageData_Form.AddField("CurrentHP", (int)GameInformation.CurHp); // 현재 체력
            stageData_Form.AddField("maxHP", (int)GameInformation.MaxHp); // 최대 체력


            // The level is captured before the callback overwrites PlayerLevel, so CheckLeveUP can
            // compare the old level with the new one.
            int pastLevel = GameInformation.PlayerLevel;

            bool success = false;

            WWWUtility utility = new WWWUtility();
            yield return StartCoroutine(utility.CreateWWW(url, stageData_Form, (string EchoData) =>
            {
                try
                {
                    JSONNode JsonData = null;
                    int errorCatch = JSON.Parse(EchoData, "StageClear", out JsonData);
                    if (errorCatch < 1)
                    {
                        return new Exception(utility.ErrorString(errorCatch));
                    }
                    // The comparison must happen before the assignment below. Otherwise the level
                    // would always look unchanged.
                    bool isLevelup = GameInformation.PlayerLevel != JsonData["Player_Level"].AsInt;
 
                    GameInformation.PlayerLevel = JsonData["Player_Level"].AsInt;
                    GameInformation.Expirience = JsonData["Player_Exp"].AsInt;
                    GameInformation.PlayerGold = JsonData["Result_Gold"].AsInt;

                    if (isLevelup)
                    {
                        GameInformation.BaseStrength = JsonData["LevelUp_STR"].AsInt;
                        GameInformation.BaseIntelligence = JsonData["LevelUp_INT"].AsInt;
                        GameInformation.BaseVitality = JsonData["LevelUp_VIT"].AsInt;
                        GameInformation.BaseDexterity = JsonData["LevelUp_DEX"].AsInt;
                        GameInformation.BaseAgility = JsonData["LevelUp_AGI"].AsFloat;
                        GameInformation.BaseCriticalDamage = JsonData["LevelUp_CRITDMG"].AsFloat;

                        SkillsDataHandler.Instance.PlayerAvailableSP = JsonData["LevelUp_SKILLPOINTS"].AsInt;

                        if (JsonData["LevelUp_SKILLPOINTS"] != null)
                        {
                            int value = JsonData["LevelUp_SKILLPOINTS"].AsInt;
                            if (value.Equals(5))
                            {
                                GeneratorParent.forestGenerator.isNewSkill = true;
                            }
                        }
                    }

                    // Stats are recomputed on every successful clear, not only after a level-up.
                    GameStatsInfo newInfo = new GameStatsInfo();
                    newInfo.UpdateStatsInfo(true);

                    // This value replaces the LevelUp_SKILLPOINTS value set above, so after a
                    // level-up the final skill points come from Player_Skill_Point.
                    SkillsDataHandler.Instance.PlayerAvailableSP = JsonData["Player_Skill_Point"].AsInt;
                    success = true;
                    return null;
                }
                catch (Exception e) { return e; }
            }));

            if (success)
            {
                // The panel is looked up as the currently active StageClearPanel, and its level-up
                // check is awaited before this coroutine ends.
                var panel = UIScreenManager.Instance.GetActiveScreen("StageClearPanel") as StageClearScreen;
                yield return CoroutineHandler.Instance.StartCoroutine(panel.CheckLeveUP(pastLevel));
            }
            else
            {
                // This runs for any failure of the request or the callback, including the parse
                // codes that IAPError-style errors return.
                DebugLogHandler.LogError("Forest.StageClear 에러");
            }
        }
    }
}

#endregion
