/*
 * Sends passive-skill level-ups, the production-skill list, story lookups and a trade cancel to
 * the game server, and applies the replies to shared client state. The three skill level-up
 * coroutines share one pattern. They return early when DatabaseChecker has stopped network use,
 * and they sign the request with an Md5Sum of the user ID, the character and the loading-screen
 * key. They start a new run of themselves on a transport error. They write the server's number
 * into the matching slot in SkillsDataHandler, and from there into GameInformation stats. The
 * story coroutines pass the server's raw reply to the caller's action.
 */
using static PlayerController;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static SkillsItem;
using UnityEngine.UI;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;
public static partial class ServerFunction
{

    #region [ OLD SKILL FUNCTIONS ]

    public partial class OLDSkill : Skill_Instance
    {
        /// <summary>
        /// Only the level and the signing fields are sent; the server answers with either a status
        /// text or the skill's new HP bonus as a number.
        /// </summary>
        public override IEnumerator Levelup_vitality_boost(float tot_addition_hp_percentage, float vitality_boost_percentage, int level)
        {
            if (DatabaseChecker.Instance.IsStopConnectingToInternet || DatabaseChecker.Instance.IsStopConnectingToServer)
                yield break;

            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

            string levelup_vitality_boost_url = "https://www.belretor.example/DatabasePhp/SavePlayerData_V2/SavePlayer_V2.1/Player_Skills/PassiveSkills/Calculate_Stat_Vitality_Boost.php?";
            // The user ID, character and hash are URL-escaped, while level is an int and is
            // appended as is.
            string levelup_vitality_boost = levelup_vitality_boost_url + "idnum=" + WWW.EscapeURL(GameInformation.UserIDRandNumber.ToString()) + "&chargen=" + WWW.EscapeURL(GameInformation.CharacterPlayer.ToString()) + "&codec=" + WWW.EscapeURL(code) + "&level=" + level;
            WWW levelup_vitality_boost_post = new WWW(levelup_vitality_boost);
            yield return levelup_vitality_boost_post.Get;
            Debug.Log(levelup_vitality_boost_post.text);

            //If there is an error, reconnect
            if (levelup_vitality_boost_post.error != null)
            {
                // A transport error starts a fresh copy of this coroutine with the same arguments
                // and ends this one, so the request repeats until it succeeds or the network stop
                // flags are set.
                StartCoroutine(Levelup_vitality_boost(tot_addition_hp_percentage, vitality_boost_percentage, level));
                yield break;
            }
            // The replies "0", "1" and "3" change nothing; any other text is read with float.Parse
            // as the new effect rate.
            if (levelup_vitality_boost_post.text == "0")
            {
            }
            else if (levelup_vitality_boost_post.text == "1")
            {
            }
            else if (levelup_vitality_boost_post.text == "3")
            {
            }
            else
            {
                // Both passiveEffectRate and firstSkillEffectRate get the same parsed value; the
                // slot is found by the first skill name that contains "Vitality Boost".
                SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("Vitality Boost")).SkillItemData.passiveEffectRate = float.Parse(levelup_vitality_boost_post.text);
                SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("Vitality Boost")).SkillItemData.firstSkillEffectRate = float.Parse(levelup_vitality_boost_post.text);

                // The old bonus is taken out before the new one is added, so MaxHp never holds two
                // bonuses at once. For example, MaxHp 1000 with a bonus of 50 and a reply of "80"
                // gives 950 and then 1030.
                GameInformation.MaxHp -= GameInformation.SkillAdditionalHP;
                GameInformation.SkillAdditionalHP = SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("Vitality Boost")).SkillItemData.passiveEffectRate;
                GameInformation.MaxHp += GameInformation.SkillAdditionalHP;

                // The HP slider is rebuilt only while the lobby HUD is active, so it shows the new
                // MaxHp.
                LobbyHUDScreen panel_LOBBY = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                if (panel_LOBBY != null)
                    panel_LOBBY.InitializeHPSlider();

                // The skills panel's pending HP boost total goes back to zero once the server
                // value is applied.
                SkillsScreen panel_SKILLS = UIScreenManager.Instance.GetActiveScreen("SkillsPanel") as SkillsScreen;
                if (panel_SKILLS != null)
                    panel_SKILLS.TotalHPBoost = 0;
            }
        }

        public override IEnumerator Levelup_hp_recovery(int level)
        {
            if (DatabaseChecker.Instance.IsStopConnectingToInternet || DatabaseChecker.Instance.IsStopConnectingToServer)
                yield break;

            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

            string levelup_hp_recovery_url = "https://www.belretor.example/DatabasePhp/SavePlayerData_V2/SavePlayer_V2.1/Player_Skills/PassiveSkills/Increase_Regen_HP_Recovery.php?";
            string levelup_hp_recovery = levelup_hp_recovery_url + "idnum=" + WWW.EscapeURL(GameInformation.UserIDRandNumber.ToString()) + "&chargen=" + WWW.EscapeURL(GameInformation.CharacterPlayer.ToString()) + "&codec=" + WWW.EscapeURL(code) + "&level=" + level;
            WWW levelup_hp_recovery_post = new WWW(levelup_hp_recovery);
            yield return levelup_hp_recovery_post.Get;
            //If there is an error, reconnect
            if (levelup_hp_recovery_post.error != null)
            {
                StartCoroutine(Levelup_hp_recovery(level));
                yield break;
            }
            // Unlike the other two level-ups, only "0" and "1" are ignored here; any other reply,
            // "3" included, is parsed as the regen rate.
            if (levelup_hp_recovery_post.text == "0")
            {
            }
            else if (levelup_hp_recovery_post.text == "1")
            {
            }
            else
            {
                SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("HP Recovery")).SkillItemData.passiveEffectRate = float.Parse(levelup_hp_recovery_post.text);
                SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("HP Recovery")).SkillItemData.firstSkillEffectRate = float.Parse(levelup_hp_recovery_post.text);

                // The regen bonus is replaced outright, not subtracted and re-added, so nothing
                // else needs to be undone first.
                GameInformation.SkillAdditionalHPRegen = SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("HP Recovery")).SkillItemData.firstSkillEffectRate;

                // A new GameStatsInfo recomputes the displayed stats after the bonus changes.
                GameStatsInfo statsInfo = new GameStatsInfo();
                statsInfo.UpdateStatsInfo(false);
            }
        }

        public override IEnumerator Levelup_physical_training(float tot_addition_str_percentage, int level, int wepMinAtk, int wepMaxAtk)
        {
            if (DatabaseChecker.Instance.IsStopConnectingToInternet || DatabaseChecker.Instance.IsStopConnectingToServer)
                yield break;

            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

            string levelup_physical_training_url = "https://www.belretor.example/DatabasePhp/SavePlayerData_V2/SavePlayer_V2.1/Player_Skills/PassiveSkills/Calculate_Stat_Physical_Training.php?";
            // Besides the signing fields, this request carries the current strength, the strength
            // percentage, the level and the weapon's attack range, so the server can work out the
            // new bonus.
            string levelup_physical_training = levelup_physical_training_url + "idnum=" + WWW.EscapeURL(GameInformation.UserIDRandNumber.ToString()) + "&chargen=" + WWW.EscapeURL(GameInformation.CharacterPlayer.ToString()) + "&codec=" + WWW.EscapeURL(code) + "&curstr=" + GameInformation.Strength + "&strPerc=" + tot_addition_str_percentage + "&level=" + level + "&curatkmin=" + wepMinAtk+"&curatkmax="+ wepMaxAtk;
            WWW levelup_physical_training_post = new WWW(levelup_physical_training);
            yield return levelup_physical_training_post.Get;
            //If there is an error, reconnect
            if (levelup_physical_training_post.error != null)
            {
                StartCoroutine(Levelup_physical_training(tot_addition_str_percentage, level, wepMinAtk, wepMaxAtk));
                yield break;
            }
            if (levelup_physical_training_post.text == "0")
            {
            }
            else if (levelup_physical_training_post.text == "1")
            {
            }
            else if (levelup_physical_training_post.text == "3")
            {
            }
            else
            {
                SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("Physical Training")).SkillItemData.passiveEffectRate = float.Parse(levelup_physical_training_post.text);
                SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("Physical Training")).SkillItemData.firstSkillEffectRate = float.Parse(levelup_physical_training_post.text);
                // The int cast truncates on both removal and re-add. For example, an old bonus of
                // 12.7 takes 12 off AttackMin and AttackMax, and a new one of 15.4 adds 15.
                GameInformation.AttackMax -= (int)GameInformation.SkillAdditionalAttack;
                GameInformation.AttackMin -= (int)GameInformation.SkillAdditionalAttack;

                GameInformation.SkillAdditionalAttack = SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("Physical Training")).SkillItemData.passiveEffectRate;
                GameInformation.AttackMax += (int)GameInformation.SkillAdditionalAttack;
                GameInformation.AttackMin += (int)GameInformation.SkillAdditionalAttack;
                GameStatsInfo statsInfo = new GameStatsInfo();
                statsInfo.UpdateStatsInfo(false);
            }
        }

        /// <summary>
        /// Loads the production skills from the server and sets each listed skill's level, marking
        /// it PASSIVE.
        /// </summary>
        public override IEnumerator ProductionSkill()
        {
            string SkillsEquipped_url = "https://www.belretor.example/DatabasePhp/LoadPlayerData_SP/Player_Skills/Skills_MakeEquipped.php";
            string passcode = timerLoadingScreen.key_val;

            string code;
            code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

            WWWForm SkillsEquipped_Form = new WWWForm();
            SkillsEquipped_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            SkillsEquipped_Form.AddField("chargen", GameInformation.CharacterPlayer);
            SkillsEquipped_Form.AddField("codec", code);
            // Unlike the level-ups, this is a POST form and has no network-stop check.
            WWW SkillsEquipped_post = new WWW(SkillsEquipped_url, SkillsEquipped_Form);
            yield return SkillsEquipped_post.Get;

            if (SkillsEquipped_post.error != null)
            {
                // After an error it waits three seconds and then runs itself to completion before
                // ending.
                yield return new WaitForSeconds(3f);
                yield return StartCoroutine(ProductionSkill());
                yield break;
            }
            yield return null;

            string SKILLS_DATA = SkillsEquipped_post.text;
            if (!string.IsNullOrEmpty(SKILLS_DATA))
            {
                // The reply is a list of records separated by underscores, each "id,level". For
                // example, "12,3_15,1" sets skill 12 to level 3 and skill 15 to level 1.
                string[] SKILLS_DATA_DivStk = SKILLS_DATA.Split('_');

                for (int i = 0; i < SKILLS_DATA_DivStk.Length; i++)
                {

                    string[] Skills_Equip_DivStk = SKILLS_DATA_DivStk[i].Split(',');
                    int s_id = int.Parse(Skills_Equip_DivStk[0]);
                    int s = int.Parse(Skills_Equip_DivStk[1]);

                    // List.Find returns null for an ID that is not in ProductionSkillsSlotList,
                    // and the resulting exception is caught here and logged, so the remaining
                    // records are still applied.
                    try
                    {
                        SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == s_id).SkillItemData.skillLevel = s;
                        SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == s_id).SkillItemData.skillStatus = SkillsItem.SkillStatus.PASSIVE;
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e.Message);
                    }

                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Story requests whose callbacks return null on success and an Exception on failure.
    /// </summary>
    public class renewStory : Story_Instance
    {
        /// <summary>
        /// Sends the class job, checks the reply for a "Check_Story" entry and hands the raw reply
        /// text to the action.
        /// </summary>
        public override IEnumerator AllStoryCheck(int ClassJob, Action<string> action)
        {
            string url = "https://www.belretor.example/DatabasePhp/StoryBoard/renew_Check_Story.php";

            WWWForm form = new WWWForm();
            form.AddField("class", ClassJob);

            WWWUtility WWW_Utility = new WWWUtility();
            yield return StartCoroutine(WWW_Utility.CreateWWW(url, form, (EchoData) =>
            {
                try
                {
                    SimpleJSON.JSONNode temp_Json_Data;
                    // An error code below 1 returns the utility's error text as an exception, and
                    // the action is not called.
                    int errorCode = SimpleJSON.JSON.Parse(EchoData, "Check_Story", out temp_Json_Data);
                    if (errorCode < 1)
                    {
                        return new System.Exception(WWW_Utility.ErrorString(errorCode));
                    }
                    action(EchoData);
                    return null;
                }
                catch (System.Exception e)
                {
                    return e;
                }
            }, false, true));
        }

        /// <summary>
        /// Posts the area, number, timing and class job and passes the reply text to the action
        /// without checking it.
        /// </summary>
        public override IEnumerator GetStoryLine(int Area, int Number, int Timing, int ClassJob, Action<string> action)
        {
            string url = "https://www.belretor.example/DatabasePhp/StoryBoard/Load_Astra_Story.php";

            WWWForm form = new WWWForm();
            form.AddField("Area", Area);
            form.AddField("Number", Number);
            form.AddField("timing", Timing);
            form.AddField("class", ClassJob);

            WWWUtility WWW_Utility = new WWWUtility();
            yield return StartCoroutine(WWW_Utility.CreateWWW(url, form, (EchoData) =>
            {
                try
                {
                    // An exception thrown by the action is caught and returned as the callback's
                    // failure.
                    action(EchoData);
                    return null;
                }
                catch (System.Exception e)
                {
                    return e;
                }
            }, false, true));
        }
    }

    private static IEnumerator CancelTradeItem(int otherTraderID, int otherTraderGender)
    {
        var passcode = timerLoadingScreen.key_val;
        // The hash combines the trade partner's ID and gender from GameInformation with the user
        // ID, the character and the key.
        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + GameInformation.otherTraderID + GameInformation.otherTraderGender + passcode);

        WWWForm form_Trade = new WWWForm();
        form_Trade.AddField("idnum", GameInformation.UserIDRandNumber);
        form_Trade.AddField("chargen", GameInformation.CharacterPlayer);
        form_Trade.AddField("sub_idnum", otherTraderID);
        form_Trade.AddField("sub_chargen", otherTraderGender);

        form_Trade.AddField("codec", code);

        // The request is built with the partner fields and the hash, and the coroutine then ends
        // with yield break.
        WWW post_Trade = new WWW("https://www.belretor.example/DatabasePhp/Trade/Cancel_TradeItem.php", form_Trade);
        yield break;
    }
}
