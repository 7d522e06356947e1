/*
 * Declares the per-feature server request layers nested in ServerFunction: each feature gets an
 * abstract class whose coroutines a concrete subclass fills in, and a few shared helpers carry
 * their bodies here. Those helpers post a form, read the reply, and then update global singletons
 * such as GameInformation, InventoryDataHandler and SkillsDataHandler and whichever
 * UIScreenManager screens are active. Callers run the coroutines and pass callbacks that run only
 * after the server accepts the request. Skill lookups share one lazily built static dictionary
 * that ReleaseData clears. The IAP indexer's loaded flag is static, so it is shared by every
 * instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public static partial class ServerFunction
{
    /// <summary>
    /// Abstract set of friend requests; list-style results come back through the action callback as
    /// dictionaries whose values are string arrays, and void actions signal completion.
    /// </summary>
    public abstract class Friend_Instance
    {
        public abstract IEnumerator FriendBlockList(Action<Dictionary<string, string[]>> action);

        public abstract IEnumerator FriendBlockPlayer(string friendName);

        public abstract IEnumerator UnBlock(string name, Action action);

        public abstract IEnumerator RemoveFriend(string name, Action action);

        public abstract IEnumerator RecommendedFriends(Action<Dictionary<string, string[]>> action);
		
		public abstract IEnumerator SearchPlayer(Action<Dictionary<string, string>> action, string m_strName);

        public abstract IEnumerator PlayerFriendsList(Action<Dictionary<string, string[]>> action);

        public abstract IEnumerator AcceptFriends(string[] m_arrData, int type, Action action);

        public abstract IEnumerator FriendRequest(Action<Dictionary<string, string[]>> action);

        public abstract IEnumerator FriendAddList(Action<Dictionary<string, string[]>> action);

        public abstract IEnumerator AddFriends(string[] m_arrData, Action action);
    }

    public abstract class BlackSmith_Instance
    {
        /// <summary>
        /// Maps a star value to its category text by exact match, so 4 gives "RARE" and 6 gives
        /// "LEGENDARY"; any value outside 1 to 6, including 0, negatives or 7, returns null, which
        /// callers must handle.
        /// </summary>
        public static string GetCategory(int starvalue)
        {
            if (starvalue == 1)
            {
                return "NORMAL";
            }
            if (starvalue == 2)
            {
                return "ENHANCED";
            }
            if (starvalue == 3)
            {
                return "MAGICAL";
            }
            if (starvalue == 4)
            {
                return "RARE";
            }
            if (starvalue == 5)
            {
                return "EPIC";
            }
            if (starvalue == 6)
            {
                return "LEGENDARY";
            }
            return null;
        }

        /// <summary>
        /// The strengthen result reaches the caller as the string passed to action, not as the
        /// coroutine's yielded values.
        /// </summary>
        public abstract IEnumerator ProcessStrengthen(
            int inventoryType,
            int main_upgrade_id,
            int[] Material_IDs, 
            Action<string> action);

        public abstract IEnumerator AdvanceEquipemnt(int mainID, int recipeID);

        public abstract IEnumerator LimitBreakEquipmeint(int mainID, int recipeID, bool isShield, int inventoryType);

        public abstract IEnumerator GenerateEndProductV2(int Item_ID, int intRankToken, int intLevelToken, int Inventory_Type);

        public abstract IEnumerator StartFusionAction();

        public abstract IEnumerator ManuFacturingPotion();

        public abstract IEnumerator GetMaterialCount();
    }

    /// <summary>
    /// Abstract set of shop requests; renew_Shop supplies the concrete Buy.
    /// </summary>
    public abstract class Shop_Instance
    {
        public abstract IEnumerator Buy(int slotID, string prodID, string transactionID, int nItemCount);

		public abstract IEnumerator BuyCompanion(int slotID);
        public abstract IEnumerator InitializeItemMallData(Action<string> action);

        public abstract IEnumerator Expand(int inventoryType);

        public abstract IEnumerator CostumeStats(string costumeName);

        public abstract IEnumerator InitializeMerchantData();

        public abstract IEnumerator BuyMaterials(int materialID, int materialCount);

        public abstract IEnumerator BuyPotions(int PotionID, int PotionCount);

		public abstract IEnumerator InitializeMerchantTokenData();
    }

    /// <summary>
    /// Base for skill requests; the static helpers here load skill data into the slots held by
    /// SkillsDataHandler, and subclasses supply the request coroutines.
    /// </summary>
    public abstract class Skill_Instance : ScriptableObject
    {
        /// <summary>
        /// Built on first read from SkillsDataHandler.Instance.AllSkillsSlotList, keyed by each
        /// slot's skillName, then reused until ReleaseData sets the field back to null. Slots added
        /// after the first read are not seen, and two slots with the same skillName make
        /// Dictionary.Add throw during the build.
        /// </summary>
        protected static Dictionary<string, SkillsSlot> SkillKeyData
        {
            get
            {
                if (skill_data == null)
                {
                    skill_data = new Dictionary<string, SkillsSlot>();
                    SkillsDataHandler.Instance.AllSkillsSlotList.ForEach(delegate(SkillsSlot slot)
                    {
                        skill_data.Add(slot.SkillItemData.skillName, slot);
                    });
                }
                return skill_data;
            }
        }

        /// <summary>
        /// Copies one skill's status, level and SP from JsonData["skillBaseData"][SkillKey] into
        /// the given slot.
        /// </summary>
        protected static void SetSkill(JSONNode JsonData, SkillsSlot skillsSlot, string SkillKey)
        {
            // The field names derive from the key: SkillKey "X" reads "X_Status", "X_Level" and
            // "X_SP", except that "Mine" reads its status from "Mine_Product_Count" instead.
            var passiveField = SkillKey != "Mine" ? string.Format("{0}_Status", SkillKey) : "Mine_Product_Count";
            var levelField = string.Format("{0}_Level", SkillKey);
            var spField = string.Format("{0}_SP", SkillKey);

            try
            {
                // Only the status read is guarded; a status text that matches none of the five
                // cases leaves skillStatus unchanged, and an exception is logged and the method
                // goes on.
                string skillState = JsonData["skillBaseData"][SkillKey][passiveField].ToString();
                if (string.IsNullOrEmpty(skillState) == false)
                {
                    switch (skillState)
                    {
                        case "LOCKED":
                            skillsSlot.SkillItemData.skillStatus = SkillsItem.SkillStatus.LOCKED;
                            break;

                        case "AVAILABLE":
                            skillsSlot.SkillItemData.skillStatus = SkillsItem.SkillStatus.AVAILABLE;
                            break;

                        case "PASSIVE":
                            skillsSlot.SkillItemData.skillStatus = SkillsItem.SkillStatus.PASSIVE;
                            break;

                        case "UNEQUIPPED":
                            skillsSlot.SkillItemData.skillStatus = SkillsItem.SkillStatus.UNEQUIPPED;
                            break;

                        case "EQUIPPED":
                            skillsSlot.SkillItemData.skillStatus = SkillsItem.SkillStatus.EQUIPPED;
                            break;

                    }
                }
            }
            catch (Exception e) { Debug.Log(e); }

            // Level and SP are read outside the try, so they are set even when the status read
            // failed.
            skillsSlot.SkillItemData.skillLevel = JsonData["skillBaseData"][SkillKey][levelField].AsInt;
            skillsSlot.SkillItemData.skillRequiredSP = JsonData["skillBaseData"][SkillKey][spField].AsInt;
        }

        /// <summary>
        /// Fills the production skill slots from the "ProductionSkillData" JSON asset: slot i takes
        /// the name of key i, so the slot list that InitializeProductionSkillsSlotList builds needs
        /// at least as many entries as the asset has keys.
        /// </summary>
        protected IEnumerator ProductionSkillData()
        {
            JSONObject jsonProdSkillData = AssetBundleLoader.Instance.GetAssetBundleJsonAsset(
                "https://api.game-server.example/DatabasePhp/AssetBundles/NewVer3/jsonbundle",
                GameInformation.bundleVersion.Jsonassetbundle, "ProductionSkillData");

            SkillsDataHandler.Instance.InitializeProductionSkillsSlotList();

            for (int i = 0; i < jsonProdSkillData.keys.Count; ++i)
            {
                SkillsDataHandler.Instance.ProductionSkillsSlotList[i].SkillItemData.skillName = jsonProdSkillData.keys[i];
                JSONObject skillItemData = jsonProdSkillData.GetField(jsonProdSkillData.keys[i]);
                // Fields are read by position, not by name: the first five keys of each skill
                // object go in order to required level, description, max level, ID and type, so
                // reordering keys in the asset changes which field gets which value.
                int keyCount = 0;
                skillItemData.GetField(
                   ref SkillsDataHandler.Instance.ProductionSkillsSlotList[i].SkillItemData.skillPlayerRequiredLevel,
                   skillItemData.keys[keyCount++]);
                skillItemData.GetField(
                    ref SkillsDataHandler.Instance.ProductionSkillsSlotList[i].SkillItemData.skillDescription,
                    skillItemData.keys[keyCount++]);
                skillItemData.GetField(
                    ref SkillsDataHandler.Instance.ProductionSkillsSlotList[i].SkillItemData.skillMaxLevel,
                    skillItemData.keys[keyCount++]);
                skillItemData.GetField(
                    ref SkillsDataHandler.Instance.ProductionSkillsSlotList[i].SkillItemData.skillID,
                    skillItemData.keys[keyCount++]);
                skillItemData.GetField(
                    ref SkillsDataHandler.Instance.ProductionSkillsSlotList[i].SkillItemData.skillType,
                    skillItemData.keys[keyCount++]);
                // Every production skill starts LOCKED; later status changes are left to the
                // subclass's ProductionSkill step run below.
                SkillsDataHandler.Instance.ProductionSkillsSlotList[i].SkillItemData.isProductionSkill = true;
                SkillsDataHandler.Instance.ProductionSkillsSlotList[i].SkillItemData.skillStatus =
                    SkillsItem.SkillStatus.LOCKED;
			}

            // Waits for the subclass's ProductionSkill so that this coroutine ends only after both
            // loading steps are complete.
            yield return StartCoroutine(ProductionSkill());
        }

        public abstract IEnumerator YesProductionLevelUpSkill(string skillName, int skillCurrentLevel, string skillStatus, int skillPoints);

        public abstract IEnumerator YesLevelUpSkill(string skillName, int skillCurrentLevel, string skillStatus, int skillPoints);

        public abstract IEnumerator ResetSkills(params object[] obj);

        public abstract IEnumerator UnEquip_Skill(params object[] obj);

        public abstract IEnumerator Load_Init_Player_Skills_Info(Action<int> action);

        public abstract IEnumerator Skill_Data(int skill_Type, int skill_ID, int skill_Level);

        public abstract IEnumerator Levelup_impenetrable_defense(int level);

        public abstract IEnumerator Levelup_vitality_boost(float tot_addition_hp_percentage, float vitality_boost_percentage, int level);
        public abstract IEnumerator Levelup_hp_recovery(int level);
        public abstract IEnumerator Levelup_physical_training(float tot_addition_str_percentage, int level, int wepMinAtk, int wepMaxAtk);

        public abstract IEnumerator ProductionSkill();

        /// <summary>
        /// Dropping the cache makes the next SkillKeyData read rebuild it from the current slot
        /// list.
        /// </summary>
        public override void ReleaseData()
        {
            skill_data = null;
            base.ReleaseData();
        }

        private static Dictionary<string, SkillsSlot> skill_data;
    }

    /// <summary>
    /// Abstract set of login requests.
    /// </summary>
    public abstract class Login_Instance
    {
        public abstract IEnumerator IncreaseDualLoginCount(string emailID);

        public abstract IEnumerator CheckLogin(string emailID, string accountType, string emailUsername, string email_address);
    }

    /// <summary>
    /// Abstract set of guild requests, plus the shared last-login text helper.
    /// </summary>
    public abstract class Guild_Instance
    {
        /// <summary>
        /// Turns a "year-month-day hour:minute:second" text into a localized "last login" phrase
        /// measured against local DateTime.Now. More than 30 whole days gives months (days / 30),
        /// more than 7 gives weeks (days / 7), 1 to 7 gives days, otherwise whole hours if at least
        /// one, otherwise minutes. Example: 45 days gives 1 month, 10 days gives 1 week, 5 hours 20
        /// minutes gives 5 hours. Text without a space or with non-numeric parts throws from the
        /// split indexing or int.Parse.
        /// </summary>
        protected static string DateCalculation(string Date)
        {
            DateTime time;
            time = new DateTime();
            time = DateTime.Now;

            string[] dateParts = Date.Split(' ')[0].Split('-');
            string[] timeParts = Date.Split(' ')[1].Split(':');
            DateTime m_datetime = new DateTime(int.Parse(dateParts[0]), int.Parse(dateParts[1]), int.Parse(dateParts[2]), int.Parse(timeParts[0]), int.Parse(timeParts[1]), int.Parse(timeParts[2]));
            TimeSpan m_ts = time - m_datetime;

            // The cast truncates, so 1 day 23 hours counts as 1 day and 23 hours alone counts as 0
            // days and falls through to hours.
            int totalDays = (int)m_ts.TotalDays;

            if (totalDays > 0)
            {
                if (30 < totalDays)
                {
                    // The format string joins the localized prefix with the localized pattern, so
                    // a translation of "{0} months ago" must keep its {0} placeholder for the
                    // count to appear.
                    return string.Format(Localization.Localize("LastLogin") + " : " + Localization.Localize("{0} months ago"), totalDays / 30);
                }
                else if (7 < totalDays)
                {
                    return string.Format(Localization.Localize("LastLogin") + " : " + Localization.Localize("{0} weeks ago"), totalDays / 7);
                }
                else
                {
                    return string.Format(Localization.Localize("LastLogin") + " : " + Localization.Localize("{0} days ago"), totalDays);
                }
            }

            int totalHours = (int)m_ts.TotalHours;
            if (totalHours > 0)
            {
                return string.Format(Localization.Localize("LastLogin") + " : " + Localization.Localize("{0} hours ago"), totalHours);
            }
            // Under one hour the whole minutes are shown, so 59 seconds shows 0 minutes; a date
            // later than now also ends here, with a negative count.
            return string.Format(Localization.Localize("LastLogin") + " : " + Localization.Localize("{0} minutes ago"), (int)m_ts.TotalMinutes);
        }

        public abstract IEnumerator Guild_Alliance(int eventType, string GuildName, Action<int> action);
        public abstract IEnumerator OtherGuildAlliance();
        public abstract IEnumerator ReleaseAlliance(string m_GuildName, Action<int> action);

        public abstract IEnumerator AllianceData(GameObject SmallLoadingWindow, Action<List<string>, List<int>> SucessAction);
        public abstract IEnumerator SetDelegationAndAppointment(int NextPosition, int PlayerID, int gender, Action<bool> action);
        public abstract IEnumerator ExitPlayer(int PlayerID, int Gender, Action<bool> action);

        public abstract IEnumerator GuildData(string GuildName, Action<string> action);
        public abstract IEnumerator GetGuildPlayerData(string GuildName);
        public abstract IEnumerator SingUpData(GuildNewsScreen guildNews);
        public abstract IEnumerator LoadRankingData(List<GuildRankingSlot> m_GuildRankingSlots, Transform ParentTransform);
        public abstract IEnumerator JoinGuild(Action<int> action, string GuildName);
        public abstract IEnumerator Accept_And_Refuse(int event_Type, int PlayerID, int playerGender, string playerName);
        public abstract IEnumerator NewsData(GuildNewsScreen newsScreen);
        public abstract IEnumerator CreateGuildPHP(string guildName, int joinway, string introduce, string binaryString, int width = 256, int height = 256, int format = 5);
        public abstract IEnumerator OnModifyData(string guild_name, string binaryData, int width, int height, int format, int join_way, string guild_Introduce, GuildDataScreen.eDataModifyEvent modifyEven, Action<int> action);
        public abstract IEnumerator GuildLeave(string guildName);
        public abstract IEnumerator RandomGuildData(Action<string> action);
        public abstract IEnumerator GuildCompensation(Action<string> action);
        public abstract IEnumerator LoadFundData(Action action);
        public abstract IEnumerator DonatePHP(Action<bool> action, int guild_Gold, int target_Gold);
        public abstract IEnumerator Divide_Guild_Gold(Action<bool> action, int guild_Gold, int target_Gold, int target_PlayerCount);
        public abstract IEnumerator OrherCompanionData(PetEquipmentSlot slot, int idnum, int chargen);

        public abstract IEnumerator LoadInfomation(Action<string> action);
    }

    /// <summary>
    /// Abstract inventory loading and parsing; the concrete helpers below store id lists for a
    /// character and reset the matching first-load flag.
    /// </summary>
    public abstract class Inventory_Instance
    {
        public abstract IEnumerator LoadInventoryData(int inventoryType);
        public abstract IEnumerator LoadWeaponInventoryData();
        public abstract IEnumerator LoadArmorInventoryData();
        public abstract IEnumerator LoadItemInventoryData();
        public abstract IEnumerator LoadMaterialInventoryData();
        public abstract IEnumerator LoadAccessoryData();
        public abstract IEnumerator LoadArmorCostumeInventoryData();
        public abstract IEnumerator LoadCompanionInventoryData(string idnum, string gender, bool isEquippedFromEvolving = false, string pCode = null);
        /// <summary>
        /// The Setting members return an int and take checkRetCode, which defaults to true.
        /// </summary>
        public abstract int WeaponSetting(JSONNode data, bool checkRetCode = true);
        public abstract int ArmorSetting(JSONNode data, bool checkRetCode = true);
        public abstract int AccessorySetting(JSONNode data, bool checkRetCode = true);
        public abstract int ItemSetting(JSONNode data, bool checkRetCode = true);
        public abstract int MaterialSetting(JSONNode data, bool checkRetCode = true);
        public abstract int CostumeSetting(JSONNode data, bool checkRetCode = true);

        /// <summary>
        /// Stores the given weapon inventory ids for a character on the back end (the list
        /// OLDInventory.Set_a_Item_inInventory builds) and marks the weapon tab for a reload. The
        /// action runs once the back end answers "0".
        /// </summary>
        public Coroutine Set_Data(int character_ID, List<int> itemID_List, Action action)
        {
            return StartCoroutine(SetInventoryIDs("UpdatePlayerData_SP/Player_Weapon/Set_Weapon_Inventory.php", character_ID, itemID_List, delegate
            {
                InventoryDataHandler.Instance.FirstLoadWeapon = false;
                if (action != null)
                    action();
            }));
        }

        /// <summary>
        /// The armour counterpart of Set_Data.
        /// </summary>
        public Coroutine Set_Armor_InInventory(int character_ID, List<int> itemID_List)
        {
            // Unlike Set_Data it takes no caller callback; the only work after success is clearing
            // FirstLoadArmor.
            return StartCoroutine(SetInventoryIDs("UpdatePlayerData_SP/Player_Armor/Set_Armor_Inventory.php", character_ID, itemID_List, delegate
            {
                InventoryDataHandler.Instance.FirstLoadArmor = false;
            }));
        }

        /// <summary>
        /// Posts the id list with the player id, character and an MD5 codec built from the player
        /// id, character and timerLoadingScreen.key_val. The ids are joined by commas, so [3, 7,
        /// 12] is sent as "3,7,12" and an empty list as an empty field.
        /// </summary>
        private IEnumerator SetInventoryIDs(string page, int character_ID, List<int> itemID_List, Action action)
        {
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + timerLoadingScreen.key_val);
            WWWForm form = new WWWForm();
            form.AddField("idnum", GameInformation.UserIDRandNumber);
            form.AddField("chargen", GameInformation.CharacterPlayer);
            form.AddField("codec", code);
            form.AddField("character_id", character_ID);
            form.AddField("item_ids", string.Join(",", itemID_List));
            WWW post = new WWW(ServerURL.SERVER_URL + page, form);
            yield return post.Get;

            if (post.error != null)
            {
                // A network error re-runs the same request with the same arguments and waits for
                // it, so the coroutine ends only after some attempt gets a reply without an error.
                yield return StartCoroutine(SetInventoryIDs(page, character_ID, itemID_List, action));
                yield break;
            }

            // Only the exact reply "0" runs the action; any other reply ends without a callback or
            // message. Both callers pass a delegate, so action is not null here.
            if (post.text == "0")
            {
                action();
            }
        }
    }

    /// <summary>
    /// Abstract saving requests, plus the shared companion strengthen and evolve requests.
    /// </summary>
    public abstract class Save_Instance
    {
        public abstract IEnumerator SavePotion();

        public abstract IEnumerator SaveCompanionAccessory(string CompanionData);

        public abstract IEnumerator SavingCompanionStatus(Action SucessAction, string CompanionData, bool isStart = false);

        /// <summary>
        /// Strengthens the companion mainID with the material companions (ids joined by ","), which the server uses up; SucessAction
        /// runs once it is done (a refusal, such as a companion at its last strengthen level, shows its message).
        /// </summary>
        public IEnumerator StrengthenCompanion(int mainID, string materialIDs, Action SucessAction)
        {
            WWWForm form = new WWWForm();
            form.AddField("main", mainID);
            form.AddField("materials", materialIDs);
            // The form carries only the request's own fields; CompanionWork adds the uuid and the
            // target address.
            yield return M.StartCoroutine(CompanionWork("renew_Companion_Strengthen.php", "CompanionStrengthen", form, SucessAction));
        }

        /// <summary>
        /// Evolves the companion mainID with the material companion and the evolution stone named; the server's evolution row says
        /// what it becomes. SucessAction runs once it is done (without the stone the refusal shows its message).
        /// </summary>
        public IEnumerator EvolveCompanion(int mainID, int materialID, string stoneName, Action SucessAction)
        {
            WWWForm form = new WWWForm();
            form.AddField("main", mainID);
            form.AddField("material", materialID);
            form.AddField("stone", stoneName);
            // Evolve shares CompanionWork with strengthen and differs only in the page, the
            // reply's root key and the form fields.
            yield return M.StartCoroutine(CompanionWork("renew_Companion_Evolve.php", "CompanionEvolve", form, SucessAction));
        }

        /// <summary>
        /// Posts the form to the companion page under the GameInformation host, customer and
        /// version parts, then reads retCode from the reply object named rootKey, for example
        /// "CompanionStrengthen".
        /// </summary>
        private IEnumerator CompanionWork(string page, string rootKey, WWWForm form, Action SucessAction)
        {
            string url = GameInformation.Host + GameInformation.customer + GameInformation.Version + "UpdatePlayerData_SP/" + GameInformation.Player_Companion + page;
            form.AddField("uuid", GameInformation.UserUniqueID);

            bool done = false;
            WWWUtility web = new WWWUtility();
            yield return M.StartCoroutine(web.CreateWWW(url, form, EchoData =>
            {
                try
                {
                    // A refusal (as a companion at its last strengthen level) is an answer: its message shows, the work stops.
                    int retCode = JSON.Parse(EchoData)[rootKey]["retCode"].AsInt;
                    // ErrorString is called for every code, accepted or not, and success depends
                    // only on the code being at least eError.Success.
                    web.ErrorString(retCode);
                    done = retCode >= (int)WWWUtility.eError.Success;
                    return null;
                }
                catch (Exception e)
                {
                    // A reply that can't be parsed is handed back to CreateWWW as an exception
                    // instead of being thrown, and done stays false.
                    return e;
                }
            }));

            // SucessAction runs only after an accepted code and may be null.
            if (done && SucessAction != null)
            {
                SucessAction();
            }
        }
    }

    public partial class OLDSave : Save_Instance
    {
        /// <summary>
        /// Posts the companion status data and handles the plain-text reply. With isStart true no
        /// loading panel is shown or hidden and SucessAction never runs.
        /// </summary>
        public override IEnumerator SavingCompanionStatus(Action SucessAction, string CompanionData, bool isStart = false)
        {
            if (isStart == false)
			{
                UIScreenManager.Instance.Show("LoadingWindowPanel2");
			}
			
            // The codec is the same MD5 of player id, character and key_val that SetInventoryIDs
            // uses.
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + timerLoadingScreen.key_val);
            string Saving_Companionstatus_Url = "https://api.game-server.example/DatabasePhp/UpdatePlayerData_SP/Player_Equipment/Saving_Player_Companion_Inventory_Status.php";

            WWWForm Saving_Companionstatus_Form = new WWWForm();
            Saving_Companionstatus_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Saving_Companionstatus_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Saving_Companionstatus_Form.AddField("codec", code);
            Saving_Companionstatus_Form.AddField("data", CompanionData);
            WWW Saving_Companionstatus_post = new WWW(Saving_Companionstatus_Url, Saving_Companionstatus_Form);
            yield return Saving_Companionstatus_post.Get;

            // A network error closes the loading panel and ends silently, with no retry and no
            // callback.
            if (Saving_Companionstatus_post.error != null)
            {
                if (isStart == false)
                {
                    LoadingWindowScreen errorLoading = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                    if (errorLoading != null)
                    {
                        errorLoading.OnBack();
                    }
                }
                yield break;
            }

            // The loading panel is closed before the reply is read, so each reply path below runs
            // with it already gone.
            if (isStart == false)
            {
                LoadingWindowScreen loading = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                if (loading != null)
                {
                    loading.OnBack();
                }
            }

            // Any exception inside, including a null error screen when the panel can't be found,
            // is only logged.
            try
            {
                if (UIScreenManager.Instance == null)
                {
                    yield break;
                }

                // Reply "3" and "2" show different error messages; any reply other than "3", "2"
                // or "0" does nothing.
                if (Saving_Companionstatus_post.text == "3")
                {
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    errorScreen.InitializeMessage("Database Error");
                    yield break;
                }
                else if (Saving_Companionstatus_post.text == "2")
                {
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    errorScreen.InitializeMessage("Invalid");
                    yield break;
                }
                else if (Saving_Companionstatus_post.text == "0")
                {
                    // On "0", an active world map inventory screen is closed instead of running
                    // SucessAction, so the callback runs only when that screen is not open.
                    WorldMapInventoryScreen worldMapInventoryScreen = UIScreenManager.Instance.GetActiveScreen("WorldMapInventoryPanel") as WorldMapInventoryScreen;
                    if (worldMapInventoryScreen != null)
                    {
                        worldMapInventoryScreen.OnBack();
                    }
                    else if (isStart == false && SucessAction != null)
                    {
                        SucessAction();
                    }
                }

            }
            catch (Exception error)
            {
                Debug.LogError(error.Message);
            }
            yield break;
        }
    }

    /// <summary>
    /// Abstract set of market requests.
    /// </summary>
    public abstract class Market_Instance
    {
        public abstract IEnumerator Add_Item(int item_inventory_ID, string gold_price, string dia_price, int duration_type, int market_type, int inventoryType);

        public abstract IEnumerator Buy_Item(int marketID, int currency);

        public abstract IEnumerator Edit_Price(int marketID, int currencyType, int newAmount, int slotIndex);

        public abstract IEnumerator Item_List(int inventory_type, int market_id, Action<Dictionary<string, string[]>> action);

        public abstract IEnumerator Item_View(TradeSlot tradeSlot, bool isBuyView);
    }

    /// <summary>
    /// Abstract set of arena requests.
    /// </summary>
    public abstract class Arena_Instance
    {
        protected int iCount;

        public abstract IEnumerator ArenaClear(int judg);

        public abstract IEnumerator ArenaMyRanking();

        public abstract IEnumerator ArenaPlayerInfo();

        public abstract IEnumerator ArenaRandomAI(params int[] Properties);

        public abstract IEnumerator ArenaRanking(int min, int max, int isfriend);
    }

    /// <summary>
    /// Abstract set of chaos gate requests.
    /// </summary>
    public abstract class ChaosGate_Instance
    {
        public abstract IEnumerator ChaosGateClear();

        public abstract IEnumerator ChaosMyRanking();

        public abstract IEnumerator ChaosRanking();

        public abstract IEnumerator ChaosMonster(int stage, Action<string[]> action);
    }

    /// <summary>
    /// Abstract set of forest stage requests.
    /// </summary>
    public abstract class Forest_Instance
    {
        protected int LoadingTimer;

        public abstract IEnumerator StageClear
        (
            int curStage,
            int soloPlay,
            int isHpLess10,
            int Pet3StarCount, 
            int doesAttack, 
            int doesUsedSkill,
            int stageClearHPremaining,
            int stageRank,
            int runTime
        );

        public abstract IEnumerator MonsterSpawn(int stage, Action<string[]> action);

        public abstract IEnumerator DropPreview(int stage);

        public abstract IEnumerator DropZone(
            int curStage,
            int soloPlay,
            int Pet3StarCount, 
            int doesAttack, 
            int doesUsedSkill,
            int stageRank,
            int runTime,
            Action<List <DropItem>> action);

        public abstract IEnumerator PlayerLevelUP(int charLevelholder);

        public abstract IEnumerator Revive();

        /// <summary>
        /// Only the exact, case-sensitive currency "Gold" is counted: Count is added both to
        /// GameInformation.PlayerGold and to the forest generator's tempGold; any other currency is
        /// ignored.
        /// </summary>
        protected void isGold(string Currency, int Count)
        {
            if (Currency == "Gold")
            {
                GameInformation.PlayerGold += Count;
                GeneratorParent.forestGenerator.tempGold += Count;
            }
        }
    }
    
    /// <summary>
    /// Abstract set of purchase requests, with a guarded package load behind the indexer.
    /// </summary>
    public abstract class IAP_Instance
    {
        /// <summary>
        /// Reading this[true] forces a package reload; this[false] loads only while g_firstLoad is
        /// false. Because the getter is an iterator, nothing runs, not even the flag reset, until
        /// the returned enumerator is started as a coroutine. The getter itself never sets
        /// g_firstLoad to true.
        /// </summary>
        public IEnumerator this[bool reload]
        {
            get
            {
                if (reload == true)
                {
                    g_firstLoad = false;
                }

                if (g_firstLoad == false)
                {
                    LoadingWindowScreen loading = null;
                    if (UIScreenManager.Instance != null)
                    {
                        // The loading panel is shown only when a UIScreenManager exists, and the
                        // same check guards closing it after LoadPackage finishes.
                        loading = UIScreenManager.Instance.Show("LoadingWindowPanel2") as LoadingWindowScreen;
                    }
                    
                    yield return StartCoroutine(LoadPackage());

                    if (loading != null)
                    {
                        loading.OnBack();
                    }
                }
            }
        }

        /// <summary>
        /// Static, so every instance shares it; false means the package still has to be loaded.
        /// </summary>
        public static bool g_firstLoad;
        
        public abstract IEnumerator LoadPackage();

        public abstract IEnumerator GoogleChechk(Action<bool> action);

        public abstract IEnumerator ServerPurchasePHP(string id, string pid, string time, string tid, string PaymentSequence, string AccessToken);

        public abstract IEnumerator ServerPurchasePHP2(string id, string pid, string time, string tid);
    }

    /// <summary>
    /// Abstract set of story requests; results come back as strings through action.
    /// </summary>
    public abstract class Story_Instance
    {
        public abstract IEnumerator GetStoryLine(int Area, int Number, int Timing, int ClassJob, Action<string> action);

        public abstract IEnumerator AllStoryCheck(int ClassJob, Action<string> action);
    }

    /// <summary>
    /// Abstract set of mail requests.
    /// </summary>
    public abstract class Mail_Instance
    {
        public abstract IEnumerator OpenMail(int char_mailID, int mail_type);

        public abstract IEnumerator DeleteMail(int mailID);

        public abstract IEnumerator MailReceive(int mail_id, int mailType, MailReward reward);

        public abstract IEnumerator AllMailReceive();

        public abstract IEnumerator LoadMail(MailScreen mailScreen);
    }

    /// <summary>
    /// Abstract set of gemstone requests.
    /// </summary>
    public abstract class GemStone_Instance
    {
        /// <summary>
        /// Returns the active yes/no confirmation panel, or null when it isn't active or isn't a
        /// DynamicYesNoConfirmationScreen, so callers must check before use.
        /// </summary>
        protected DynamicYesNoConfirmationScreen dynamicYesNo
        {
            get
            {
                DynamicYesNoConfirmationScreen dynamicYesNoConfirmationScreen = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
                return dynamicYesNoConfirmationScreen;
            }
        }

        public abstract IEnumerator Create_Gemstone(int fragmentIDToSend, int sandIDToSend);

        public abstract IEnumerator Insert_Gemstone(AddGemStoneSlot addGemStoneSlot, Action<int> action);

        public abstract IEnumerator Remove_Gemstone(GemStoneSlot gemStoneSlot);

        public abstract IEnumerator Unlock_GemstoneSlot();

        public abstract IEnumerator Upgrade_Gemstone();
    }

    /// <summary>
    /// Abstract set of achievement requests.
    /// </summary>
    public abstract class Achievement_Instance
    {
        /// <summary>
        /// Returns the active achievements panel, or null when it isn't open.
        /// </summary>
        protected AchievementsScreen Achievements
        {
            get
            {
                AchievementsScreen achievementScreen = UIScreenManager.Instance.GetActiveScreen("AchievementsPanel") as AchievementsScreen;
                return achievementScreen;
            }
        }

        public abstract IEnumerator GetAchievements(int category, bool isUnachievedTab);

        public abstract IEnumerator UpdateAchievementState(AchievementReward reward);

        public abstract IEnumerator ClaimAchievement(int achievementID, int totalProgress, AchievementReward reward);
    }
}
