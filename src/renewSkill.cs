/*
 * Talks to the game server about the player's skills and copies each answer into the shared skill
 * state in SkillsDataHandler and the player stats in GameInformation. Each coroutine posts a form
 * with the player's uuid through WWWUtility.CreateWWW. Its callback parses the JSON, returns an
 * Exception when retCode is below 1 and otherwise writes the results. Because the callback cannot
 * yield, the flags leveled, reset and loaded carry success out to the code that runs after the
 * request. Loading runs ApplySkillInfo, then Skill_Data for each equipped skill, then the
 * production data. A level-up saves the level and then refreshes the passive bonus and the stats.
 * A reset takes off the passive bonuses and loads everything again.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using SimpleJSON;

public static partial class ServerFunction
{
	public partial class renewSkill : Skill_Instance
	{
        /// <summary>
        /// Fetches one skill's stat rows for its type, ID and level and writes them into that
        /// skill's SkillItemData. Types 1 and 2 are looked up in AllSkillsSlotList and type 3 in
        /// ProductionSkillsSlotList. It runs after a battle level-up and, during loading, once for
        /// each equipped skill. It ends by rebuilding the skill screen's right window when that
        /// screen is open.
        /// </summary>
        public override IEnumerator Skill_Data(int skill_Type, int skill_ID, int skill_Level)
        {
            string SkillStat_url = "https://www.gameserver.example/DatabasePhp/LoadPlayerData_SP/Player_Skills/renew_Skills_Stats.php";
            WWWForm SkillStat_Form = new WWWForm();
            SkillStat_Form.AddField("uuid", GameInformation.UserUniqueID);
            SkillStat_Form.AddField("id", skill_ID);
            SkillStat_Form.AddField("level", skill_Level);
            SkillStat_Form.AddField("type", skill_Type);

            WWWUtility utility = new WWWUtility();
            // In the active and passive branches, level 0 or 5 reads only the first row and leaves
            // the next-level fields with their old values. Any other level, say 3, fills the
            // current fields from row 0 and the next ones from row 1.
            bool SkillLevelEnd = (skill_Level == 0 || skill_Level == 5);
            // The lambda gets the server's text. Returning null counts as success, and returning
            // an Exception hands the error back to CreateWWW. This includes any exception the
            // catch below receives.
            yield return M.StartCoroutine(utility.CreateWWW(SkillStat_url, SkillStat_Form,
                (EchoData) =>
                {
                    try
                    {
                        JSONNode jsonNode = JSON.Parse(EchoData);

                        // A retCode below 1 marks a refused answer. The message comes from
                        // utility.ErrorString and no slot is touched.
                        int retCode = jsonNode["SkillsStats"]["retCode"].AsInt;
                        if (retCode < 1)
                        {
                            return new Exception(utility.ErrorString(retCode));
                        }
						
						// skillStatus is the row array. The first row holds the stats at the sent
						// level and, where present, the second row holds those that follow it.
						JSONNode JArray = jsonNode["SkillsStats"]["skillStatus"];

                            // The loop body runs for index 0 only, because the step of 2 ends it
                            // at once. So SkillStats is row 0 and the next row is row 1, and each
                            // continue below just ends that single pass.
                            for (int index = 0; index < 2; index += 2)
                            {
                                JSONNode SkillStats = JArray[index];

                                if (skill_Type == 1 || skill_Type == 2)
                                {
                                    // Find returns the first slot with this skill ID. With no such
                                    // slot allSkill is null, the first write throws, and the catch
                                    // below returns that as the error.
                                    var allSkill = SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID));

                                    //Active
                                    if (skill_Type == 1)
                                    {

                                        if (SkillLevelEnd)
                                        {
                                            // Only the current fields and the SP cost are set
                                            // here. The next fields stay as an earlier call wrote
                                            // them.
                                            allSkill.SkillItemData.currentSkillDamageMultiplier = SkillStats["Skill_Damage_Multiplier"].AsFloat;      //skill_Damage_Multiplier
                                            allSkill.SkillItemData.currentSkillCooldown = SkillStats["Skill_Cooldown"].AsFloat;         //skill_Cooldown
                                            allSkill.SkillItemData.currentSkillMPCost = SkillStats["Skill_MP_Cost"].AsInt;         //skill_MP_Cost
                                            allSkill.SkillItemData.skillRequiredSP = SkillStats["Skill_SP_Cost"].AsInt;         //skill_SP_Cost
                                            allSkill.SkillItemData.currentSkillLastHitDamageMultiplier = SkillStats["Skill_Damage_Multiplier_LastHit"].AsFloat;         //skill_Damage_Multiplier_LastHit
                                            allSkill.SkillItemData.activeSkillEffect_Chance = SkillStats["Skill_Effect_Chance"].AsFloat;  //skill_Effect_Chance
                                        } else
                                        {
                                            //Current
                                            allSkill.SkillItemData.currentSkillDamageMultiplier = SkillStats["Skill_Damage_Multiplier"].AsFloat;      //skill_Damage_Multiplier
                                            allSkill.SkillItemData.currentSkillCooldown = SkillStats["Skill_Cooldown"].AsFloat;         //skill_Cooldown
                                            allSkill.SkillItemData.currentSkillMPCost = SkillStats["Skill_MP_Cost"].AsInt;         //skill_MP_Cost
                                            allSkill.SkillItemData.skillRequiredSP = SkillStats["Skill_SP_Cost"].AsInt;         //skill_SP_Cost
                                            allSkill.SkillItemData.currentSkillLastHitDamageMultiplier = SkillStats["Skill_Damage_Multiplier_LastHit"].AsFloat;         //skill_Damage_Multiplier_LastHit
                                            allSkill.SkillItemData.activeSkillEffect_Chance = SkillStats["Skill_Effect_Chance"].AsFloat;  //skill_Effect_Chance

                                            // When the answer holds a single row, the next fields
                                            // are left untouched and the pass ends here.
                                            if (index + 1 >= JArray.Count)
                                            {
                                                continue;
                                            }

                                            //Next
                                            JSONNode SkillStats_next = JArray[index + 1];

                                            allSkill.SkillItemData.nextSkillDamageMultiplier = SkillStats_next["Skill_Damage_Multiplier"].AsFloat;      //skill_Damage_Multiplier
                                            allSkill.SkillItemData.nextSkillCooldown = SkillStats_next["Skill_Cooldown"].AsFloat;         //skill_Cooldown
                                            allSkill.SkillItemData.nextSkillMPCost = SkillStats_next["Skill_MP_Cost"].AsInt;         //skill_MP_Cost
                                            // This overwrites the skillRequiredSP just read from
                                            // row 0, so after this branch the slot holds row 1's
                                            // Skill_SP_Cost.
                                            allSkill.SkillItemData.skillRequiredSP = SkillStats_next["Skill_SP_Cost"].AsInt;         //skill_SP_Cost
                                            allSkill.SkillItemData.nextSkillLastHitDamageMultiplier = SkillStats_next["Skill_Damage_Multiplier_LastHit"].AsFloat;         //skill_Damage_Multiplier_LastHit
                                            allSkill.SkillItemData.nextactiveSkillEffect_Chance = SkillStats_next["Skill_Effect_Chance"].AsFloat;  //skill_Effect_Chance
                                        }
                                    } else if (skill_Type == 2)
                                    {//Passive

                                        // Only the IDs 8, 11, 13 and 17 map to an effect type, and
                                        // any other passive ID is stored as EMPTY. These are the
                                        // same four IDs that PassiveSkillLevelUp handles.
                                        SkillsItem.SkillEffectType skillEffectType = SkillsItem.SkillEffectType.EMPTY;
                                        switch (skill_ID)
                                        {
                                            case 8: skillEffectType = SkillsItem.SkillEffectType.STR_BOOST; break;
                                            case 11: skillEffectType = SkillsItem.SkillEffectType.HP_REGEN; break;
                                            case 13: skillEffectType = SkillsItem.SkillEffectType.MAX_HP; break;
                                            case 14: skillEffectType = SkillsItem.SkillEffectType.DMG_BOOST; break;
                                            case 17: skillEffectType = SkillsItem.SkillEffectType.DMG_REDUCE; break;
                                        }
                                        // The effect type is written before the level branch, so
                                        // it is set at every level, including 0 and 5.
                                        allSkill.SkillItemData.firstSkillEffectType = skillEffectType;
                                        if (SkillLevelEnd)
                                        {
                                            allSkill.SkillItemData.firstSkillEffectRate = SkillStats["Skill_Passive_Effect_Value"].AsFloat;         //skill_Passive_Effect_Value
                                            allSkill.SkillItemData.skillRequiredSP = SkillStats["Skill_SP_Cost"].AsInt;         //skill_SP_Cost
                                            allSkill.SkillItemData.passiveSkillEffect_TimeInterval = SkillStats["Skill_Effect_Time_Interval"].AsInt;         //skill_Effect_Time_Interval
                                        } else
                                        { 
                                            //Current
                                            allSkill.SkillItemData.firstSkillEffectRate = SkillStats["Skill_Passive_Effect_Value"].AsFloat;         //skill_Passive_Effect_Value
                                            allSkill.SkillItemData.skillRequiredSP = SkillStats["Skill_SP_Cost"].AsInt;         //skill_SP_Cost
                                            allSkill.SkillItemData.passiveSkillEffect_TimeInterval = SkillStats["Skill_Effect_Time_Interval"].AsInt;         //skill_Effect_Time_Interval

                                            //Next
                                            JSONNode SkillStats_next = JArray[index + 1];

                                            // As in the active branch, row 1 supplies the second
                                            // rate and the next interval. Its Skill_SP_Cost
                                            // replaces the row-0 cost in skillRequiredSP.
                                            allSkill.SkillItemData.secondSkillEffectRate = SkillStats_next["Skill_Passive_Effect_Value"].AsFloat;         //skill_Passive_Effect_Value
                                            allSkill.SkillItemData.skillRequiredSP = SkillStats_next["Skill_SP_Cost"].AsInt;         //skill_SP_Cost
                                            allSkill.SkillItemData.nextpassiveSkillEffect_TimeInterval = SkillStats_next["Skill_Effect_Time_Interval"].AsInt;         //skill_Effect_Time_Interval
                                        }
                                    }
                                }
                                else if (skill_Type == 3)
                                {
                                    // Production skills read other keys (Skill_Effect,
                                    // Skill_NextLevel_Effect and Skill_SP) and use row 0 only. The
                                    // status they end with depends on the level, not on the row
                                    // count.
                                    var allSkill = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID));
                                    // Skill 107 is handled apart from the other production skills.
                                    // At level 0 its next value, not its current one, comes from
                                    // Skill_NextLevel_Effect. At level 5 nothing is written. In
                                    // between, both values come from Skill_Effect, and
                                    // nowProductionSkillCount is filled from Skill_mine_num.
                                    if (allSkill.SkillItemData.skillID == 107)
                                    {
                                        if (skill_Level == 0)
                                        {
                                            allSkill.SkillItemData.nextProductionSkillValue = SkillStats["Skill_NextLevel_Effect"].AsInt;
                                            allSkill.SkillItemData.skillRequiredSP = SkillStats["Skill_SP"].AsInt;

                                            allSkill.SkillItemData.skillStatus = SkillsItem.SkillStatus.LOCKED;
                                        }
                                        else if (skill_Level == 5)
                                        {
                                            // Ends the single pass and leaves every field of this
                                            // slot, its status included, as it was.
                                            continue;
                                        }
                                        else
                                        {
                                            allSkill.SkillItemData.currentProductionSkillValue = SkillStats["Skill_Effect"].AsInt;
                                            allSkill.SkillItemData.nextProductionSkillValue = SkillStats["Skill_Effect"].AsInt;
                                            allSkill.SkillItemData.skillRequiredSP = SkillStats["Skill_SP"].AsInt;
                                            allSkill.SkillItemData.nowProductionSkillCount = SkillStats["Skill_mine_num"].AsInt;

                                            allSkill.SkillItemData.skillStatus = SkillsItem.SkillStatus.PASSIVE;
                                        }
                                    }
                                    else
                                    {
                                        // For the other production skills, level 0 stores the
                                        // first level's effect as the current value and sets the
                                        // slot to LOCKED. Every higher level, 5 included, takes
                                        // both values from the row and sets the slot to PASSIVE.
                                        if(skill_Level == 0)
                                        {
                                            allSkill.SkillItemData.currentProductionSkillValue = SkillStats["Skill_NextLevel_Effect"].AsInt;
                                            allSkill.SkillItemData.skillRequiredSP = SkillStats["Skill_SP"].AsInt;

                                            allSkill.SkillItemData.skillStatus = SkillsItem.SkillStatus.LOCKED;
                                        } else if (skill_Level == 5) {
                                            allSkill.SkillItemData.currentProductionSkillValue = SkillStats["Skill_Effect"].AsInt;
                                            allSkill.SkillItemData.nextProductionSkillValue = SkillStats["Skill_NextLevel_Effect"].AsInt;
                                            allSkill.SkillItemData.skillRequiredSP = SkillStats["Skill_SP"].AsInt;

                                            allSkill.SkillItemData.skillStatus = SkillsItem.SkillStatus.PASSIVE;
                                        } else
                                        {
                                            allSkill.SkillItemData.currentProductionSkillValue = SkillStats["Skill_Effect"].AsInt;
                                            allSkill.SkillItemData.nextProductionSkillValue = SkillStats["Skill_NextLevel_Effect"].AsInt;
                                            allSkill.SkillItemData.skillRequiredSP = SkillStats["Skill_SP"].AsInt;

                                            allSkill.SkillItemData.skillStatus = SkillsItem.SkillStatus.PASSIVE;
                                        }
                                    }
                                }
                        }
                        // The raw answer is logged only on success, because the failure paths
                        // return before this line.
                        Debug.Log(EchoData);
						return null;
					} catch (Exception error) {
						return error;
					}
				}, false, true));
            // This runs after the request whether or not it succeeded, so an open skill screen
            // rebuilds its right window either way.
            SkillsScreen skillsScreen = UIScreenManager.Instance.GetActiveScreen("SkillsPanel") as SkillsScreen;
            if (skillsScreen != null)
            {
                yield return StartCoroutine(skillsScreen.InitializedRightWindowData());
            }
        }

        /// <summary>
        /// The four passive level-up overrides each pass only the level to PassiveSkillLevelUp,
        /// together with that skill's fixed ID: 17, 13, 11 and 8. These are the IDs its switch
        /// handles.
        /// </summary>
        public override IEnumerator Levelup_impenetrable_defense(int level)
        {
            yield return StartCoroutine(PassiveSkillLevelUp(17, level));
        }
        public override IEnumerator Levelup_vitality_boost(float tot_addition_hp_percentage, float vitality_boost_percentage, int level)
        {
            yield return StartCoroutine(PassiveSkillLevelUp(13, level));
        }
        public override IEnumerator Levelup_hp_recovery(int level)
        {
            yield return StartCoroutine(PassiveSkillLevelUp(11, level));
        }
        public override IEnumerator Levelup_physical_training(float tot_addition_str_percentage, int level, int wepMinAtk, int wepMaxAtk)
        {
            yield return StartCoroutine(PassiveSkillLevelUp(8, level));
        }

        /// <summary>
        /// Saves a passive skill's level and applies the returned effect value to the skill's slot
        /// and to the player's stats. Each case takes the stored bonus off the stat, replaces the
        /// bonus and adds it back. A second call for the same level therefore leaves the stat as it
        /// was instead of stacking.
        /// </summary>
        public IEnumerator PassiveSkillLevelUp(int Skill_ID, int Skill_Level)
        {
            string url = "https://www.gameserver.example/DatabasePhp/SavePlayerData_V2/SavePlayer_V2.1/Player_Skills/PassiveSkills/renew_PassiveStatInfo.php";
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("skill_ID", Skill_ID);
            form.AddField("skill_level", Skill_Level);

            WWWUtility wWWUtility = new WWWUtility();
            yield return StartCoroutine(wWWUtility.CreateWWW(url, form,
                (EchoData) => {
                    try
                    {
                        JSONNode skillInfo = null;
                        // Parsing with a root name returns the retCode and puts the node under
                        // PassiveStat into skillInfo. Below 1 nothing changes on the client.
                        int retCode = JSON.Parse(EchoData, "PassiveStat", out skillInfo);
                        if (retCode < 1)
                        {
                            return new Exception(wWWUtility.ErrorString(retCode));
                        }
                        
                        // The single value that every case applies is read once, before the
                        // switch.
                        float Skill_Passive_Effect_Value = skillInfo["Skill_Passive_Effect_Value"].AsFloat;

                        //배우는 스킬
                        switch (Skill_ID)
                        {
                            case 8:
                                // The slot is found by a name containing "Physical Training", not
                                // by ID. If no name matches, Find yields null and the resulting
                                // exception is returned through the catch.
                                SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("Physical Training")).SkillItemData.passiveEffectRate = Skill_Passive_Effect_Value;
                                SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("Physical Training")).SkillItemData.firstSkillEffectRate = Skill_Passive_Effect_Value;
                                // The old bonus comes off with the same int cast that added it, so
                                // the truncation cancels out. With AttackMax 100 and an old bonus
                                // of 5.7, 5 comes off to give 95; a new value of 8.2 then adds 8,
                                // for 103.
                                GameInformation.AttackMax = GameInformation.AttackMax - (int)GameInformation.SkillAdditionalAttack;
                                GameInformation.AttackMin = GameInformation.AttackMin - (int)GameInformation.SkillAdditionalAttack;
                                GameInformation.SkillAdditionalAttack = SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("Physical Training")).SkillItemData.passiveEffectRate;
                                GameInformation.AttackMax = GameInformation.AttackMax + (int)GameInformation.SkillAdditionalAttack;
                                GameInformation.AttackMin = GameInformation.AttackMin + (int)GameInformation.SkillAdditionalAttack;
                                // GameStatsInfo is asked to update after the attack values have
                                // changed.
                                GameStatsInfo statsinfo = new GameStatsInfo();
                                statsinfo.UpdateStatsInfo(false);
                                break;

                            case 11:
                                SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("HP Recovery")).SkillItemData.passiveEffectRate = Skill_Passive_Effect_Value;
                                SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("HP Recovery")).SkillItemData.firstSkillEffectRate = Skill_Passive_Effect_Value;
                                // HP regen has no base stat to adjust, so the bonus is simply
                                // replaced with the new rate.
                                GameInformation.SkillAdditionalHPRegen = SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("HP Recovery")).SkillItemData.firstSkillEffectRate;
                                GameStatsInfo statsinfo1 = new GameStatsInfo();
                                statsinfo1.UpdateStatsInfo(false);
                                break;

                            case 13:
                                SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("Vitality Boost")).SkillItemData.passiveEffectRate = Skill_Passive_Effect_Value;
                                SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("Vitality Boost")).SkillItemData.firstSkillEffectRate = Skill_Passive_Effect_Value;
                                // MaxHp takes the bonus off and puts it back without an int cast,
                                // so no fraction is dropped here.
                                GameInformation.MaxHp = GameInformation.MaxHp - GameInformation.SkillAdditionalHP;
                                GameInformation.SkillAdditionalHP = SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("Vitality Boost")).SkillItemData.passiveEffectRate;
                                GameInformation.MaxHp = GameInformation.MaxHp + GameInformation.SkillAdditionalHP;
                                // When the lobby HUD is open, its HP slider is rebuilt for the new
                                // maximum. An open skill screen has its TotalHPBoost set back to
                                // 0.
                                LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                                if (lobbyHUDScreen != null)
                                {
                                    lobbyHUDScreen.InitializeHPSlider();
                                }
                                SkillsScreen skillsScreen = UIScreenManager.Instance.GetActiveScreen("SkillsPanel") as SkillsScreen;
                                if (skillsScreen != null)
                                {
                                    skillsScreen.TotalHPBoost = 0f;
                                }
                                break;

                            case 17:
                                SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("Impenetrable Defense")).SkillItemData.passiveEffectRate = Skill_Passive_Effect_Value;
                                SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("Impenetrable Defense")).SkillItemData.firstSkillEffectRate = Skill_Passive_Effect_Value;
                                // Defense follows the same remove, replace and add steps as
                                // attack, with the same int cast both ways.
                                GameInformation.Defense = GameInformation.Defense - (int)GameInformation.SkillAdditionalDefense;
                                GameInformation.SkillAdditionalDefense = SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("Impenetrable Defense")).SkillItemData.passiveEffectRate;
                                GameInformation.Defense = GameInformation.Defense + (int)GameInformation.SkillAdditionalDefense;
                                break;

                            // Any other ID is saved on the server but changes nothing on the
                            // client.
                            default:
                                break;
                        }
                        return null;

                    }
                    catch (Exception error)
                    {
                        return error;
                    }
                }, false, true));
        }

        /// <summary>
        /// Loads the level of each production skill and writes it into ProductionSkillsSlotList
        /// through SetProductionSkill, with one call per group in the answer.
        /// </summary>
        public override IEnumerator ProductionSkill()
        {
            string url = "https://www.gameserver.example/DatabasePhp/LoadPlayerData_SP/Player_Skills/renew_skills_MakeEquipped.php";
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);

            WWWUtility wWWUtility = new WWWUtility();
            yield return StartCoroutine(wWWUtility.CreateWWW(url, form,
                (EchoData) => {
                    try
                    {
                        JSONNode skillInfo = null;
                        // skillMakeEquipped holds one object per production skill. Each object has
                        // an ID field and a level field named after the object.
                        int retCode = JSON.Parse(EchoData, "skillMakeEquipped", out skillInfo);
                        if (retCode < 1)
                        {
                            return new Exception(wWWUtility.ErrorString(retCode));
                        }

                        //포션 수리
                        SetProductionSkill(skillInfo["Portion_Rebate"]["Portion_Rebate_ID"].AsInt, skillInfo["Portion_Rebate"]["Portion_Rebate"].AsInt);
                        //포션 제작
                        SetProductionSkill(skillInfo["Potion_manufacturing"]["Potion_Manufacturing_ID"].AsInt, skillInfo["Potion_manufacturing"]["Potion_Manufacturing"].AsInt);
                        //기능 포션
                        SetProductionSkill(skillInfo["Function_Potion"]["Function_Potion_ID"].AsInt, skillInfo["Function_Potion"]["Function_Potion"].AsInt);
                        //대량구매할인 수정
                        SetProductionSkill(skillInfo["Discount"]["Discount_ID"].AsInt, skillInfo["Discount"]["Discount"].AsInt);
                        //강화숙련
                        SetProductionSkill(skillInfo["Enhancement_Mastery"]["Enhancement_Mastery_ID"].AsInt, skillInfo["Enhancement_Mastery"]["Enhancement_Mastery"].AsInt);
                        //융합숙련
                        SetProductionSkill(skillInfo["Fusion_Mastery"]["Fusion_Mastery_ID"].AsInt, skillInfo["Fusion_Mastery"]["Fusion_Mastery"].AsInt);
                        //채굴고수
                        SetProductionSkill(skillInfo["Mine"]["Mine_ID"].AsInt, skillInfo["Mine"]["Mine"].AsInt);
                        //수금지식
                        SetProductionSkill(skillInfo["Get_Gold"]["Get_Gold_ID"].AsInt, skillInfo["Get_Gold"]["Get_Gold"].AsInt);
                        // Each SetProductionSkill call catches its own error, so an unknown ID is
                        // logged and the remaining groups are still applied.
                        return null;
                    }
                    catch (Exception error)
                    {
                        return error;
                    }
                }, false, true));
        }

        /// <summary>
        /// Sets the level of the production slot with this ID and marks it PASSIVE at any level, 0
        /// included. If no slot has this ID, the first Find yields null and the exception is
        /// logged, so the caller carries on.
        /// </summary>
        private void SetProductionSkill(int skill_ID, int skill_Level)
        {
            try
            {
                SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == skill_ID).SkillItemData.skillLevel = skill_Level;
                SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == skill_ID).SkillItemData.skillStatus = SkillsItem.SkillStatus.PASSIVE;
            } catch(Exception error)
            {
                Debug.LogError(error.Message);
            }
        }

        /// <summary>
        /// Levels up a production skill: the same request as OLDSkill with uuid, and the same
        /// bookkeeping once the answer's retCode is 1.
        /// </summary>
        public override IEnumerator YesProductionLevelUpSkill(string skillName, int skillCurrentLevel, string skillStatus, int skillPoints)
        {
            // isProduction true makes LevelUpSkill update ProductionSkillsSlotList and skip the
            // passive bonus step and Skill_Data.
            yield return StartCoroutine(LevelUpSkill("renew_SavePlayer_MakeSkills_Level.php", "makeSkillLevelUp", skillName, skillCurrentLevel, skillStatus, skillPoints, true));
        }

        /// <summary>
        /// Levels up a battle skill, as OLDSkill.YesLevelUpSkill does on the md5-signed page.
        /// </summary>
        public override IEnumerator YesLevelUpSkill(string skillName, int skillCurrentLevel, string skillStatus, int skillPoints)
        {
            // isProduction false sends the battle skill through the passive bonus step and then
            // Skill_Data after the save.
            yield return StartCoroutine(LevelUpSkill("renew_SavePlayer_Skills_Level.php", "skillLevelUp", skillName, skillCurrentLevel, skillStatus, skillPoints, false));
        }

        /// <summary>
        /// Saves one level-up for the skill selected on the skill screen, then updates the client.
        /// SkillsPanel must be open, since its CurrentSlot supplies the SP cost and is used without
        /// a null check. The server gets the new level and the points left after paying. The client
        /// raises the level, spends the SP and reloads the stats only on success.
        /// </summary>
        private IEnumerator LevelUpSkill(string page, string root, string skillName, int skillCurrentLevel, string skillStatus, int skillPoints, bool isProduction)
        {
            SkillsScreen skillsScreen = UIScreenManager.Instance.GetActiveScreen("SkillsPanel") as SkillsScreen;
            // The loading window stays up during the request. On failure the callback closes it;
            // on success it is closed after the request.
            UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty, -1);

            string url = "https://www.gameserver.example/DatabasePhp/SavePlayerData_V2/SavePlayer_V2.1/Player_Skills/LevelUp_Skills/" + page;
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("skillname", skillName);
            // The level sent is one above the current one, so a skill at level 2 is saved as 3.
            form.AddField("curskillLevel", skillCurrentLevel + 1);
            form.AddField("skillstatus", skillStatus);
            // This is the number of points left after paying the slot's current cost: 10 points
            // and a cost of 3 send 7.
            form.AddField("player_skill_ponts", skillPoints - skillsScreen.CurrentSlot.SkillItemData.skillRequiredSP);

            // Set only inside the callback after a good retCode, because the callback cannot
            // yield. The code after the request runs only when it is true.
            bool leveled = false;
            WWWUtility utility = new WWWUtility();
            yield return StartCoroutine(utility.CreateWWW(url, form, (EchoData) =>
            {
                try
                {
                    JSONNode res = null;
                    int retCode = JSON.Parse(EchoData, root, out res);
                    if (retCode < 1)
                    {
                        // On a refused level-up, the loading and notice windows close and the
                        // error panel shows the text from SkillNames.GetCondition for the skill's
                        // ID. The callback still returns null, and leveled stays false.
                        LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                        if (loadingWindowScreen != null)
                        {
                            loadingWindowScreen.OnBack();
                        }
                        SkillNoticeScreen skillNoticeScreen = UIScreenManager.Instance.GetActiveScreen("SkillNoticePanel") as SkillNoticeScreen;
                        if (skillNoticeScreen != null)
                        {
                            skillNoticeScreen.OnBack();
                        }
                        UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                        DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                        dynamicErrorScreen.InitializeMessage(SkillNames.GetCondition(skillsScreen.CurrentSlot.SkillItemData.skillID));
                        return null;
                    }
                    leveled = true;
                    return null;
                }
                catch (Exception e)
                {
                    return e;
                }
            }, false, true));

            // A refused or failed request stops here, so the client's level and SP stay unchanged.
            if (!leveled)
            {
                yield break;
            }
            LoadingWindowScreen loadingWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loadingWindow != null)
            {
                loadingWindow.OnBack();
            }

            // The level goes up by one and the SP cost is paid before Skill_Data runs below.
            // Skill_Data rewrites skillRequiredSP from the server rows, so the cost must be taken
            // first.
            skillsScreen.CurrentSlot.SkillItemData.skillLevel = skillsScreen.CurrentSlot.SkillItemData.skillLevel + 1;
            SkillsDataHandler.Instance.PlayerAvailableSP -= skillsScreen.CurrentSlot.SkillItemData.skillRequiredSP;
            // skillCurrentLevel now holds the new level, e.g. 1 after learning a skill at 0. That
            // value decides the status change and is the level passed to PassiveSkillLevelUp.
            skillCurrentLevel = skillsScreen.CurrentSlot.SkillItemData.skillLevel;

            if (isProduction)
            {
                // The slot is found by a name that contains skillName. A name that is part of a
                // longer skill name can therefore match that skill if it comes first in the list.
                SkillsSlot productionSlot = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains(skillName));
                // A skill just learned, now at level 1, goes to UNEQUIPPED; higher levels keep
                // their status.
                if (skillCurrentLevel == 1)
                {
                    productionSlot.SkillItemData.skillStatus = SkillsItem.SkillStatus.UNEQUIPPED;
                }
                productionSlot.SkillItemData.isTouched = false;
                // Production skills refresh through SkillNewData and the left window and stop
                // here, without the passive step or Skill_Data.
                skillsScreen.SkillNewData(skillsScreen.CurrentSlot.SkillItemData.skillType, skillsScreen.CurrentSlot.SkillItemData.skillID, skillsScreen.CurrentSlot.SkillItemData.skillLevel);
                skillsScreen.RefreshLeftWindow();
                yield break;
            }

            SkillsSlot skillSlot = SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains(skillName));
            if (skillCurrentLevel == 1)
            {
                skillSlot.SkillItemData.skillStatus = SkillsItem.SkillStatus.UNEQUIPPED;
            }
            skillSlot.SkillItemData.isTouched = false;

            // The passive skills' bonuses follow their new level.
            switch (skillSlot.SkillItemData.skillID)
            {
                // Only the four passive IDs with stat bonuses call PassiveSkillLevelUp. It
                // finishes before Skill_Data starts, so the stats change before the slot's data is
                // reloaded.
                case 8:
                case 11:
                case 13:
                case 17:
                    yield return StartCoroutine(PassiveSkillLevelUp(skillSlot.SkillItemData.skillID, skillCurrentLevel));
                    break;
            }

            // Reloads the skill's stats at its new level. This also rebuilds the right window when
            // the skill screen is open.
            yield return StartCoroutine(Skill_Data(skillsScreen.CurrentSlot.SkillItemData.skillType, skillsScreen.CurrentSlot.SkillItemData.skillID, skillsScreen.CurrentSlot.SkillItemData.skillLevel));
            skillsScreen.RefreshLeftWindow();
            // While the skill tutorial is still running, the hand pointer moves on and the notice
            // window closes. HandTutorialPanel is used without a null check, so it must be open
            // here.
            if (!GameInformation.IsSkillTutorialDone)
            {
                HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
                handTutorialScreen.SkillTutorialFifthPosition();
                UIScreenManager.Instance.GetActiveScreen<SkillNoticeScreen>().OnBack();
            }
        }

        /// <summary>
        /// Resets every skill for skillResetGem diamonds. The answer carries the player's Gem and
        /// Player_Skill_Point after the reset; the skills are then loaded again.
        /// </summary>
        public override IEnumerator ResetSkills(params object[] obj)
        {
            // The loading window is closed after the request, whatever its result.
            UIScreenManager.Instance.Show("LoadingWindowPanel2");

            string url = "https://www.gameserver.example/DatabasePhp/SavePlayerData_V2/SavePlayer_V2.1/Player_Skills/renew_Reset_Skills.php";
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            // skillResetGem is the diamond price sent with the request. The answer carries the gem
            // count that is left.
            form.AddField("gem", skillResetGem);

            bool reset = false;
            WWWUtility utility = new WWWUtility();
            yield return StartCoroutine(utility.CreateWWW(url, form, (EchoData) =>
            {
                try
                {
                    JSONNode res = null;
                    int retCode = JSON.Parse(EchoData, "resetSkills", out res);
                    if (retCode < 1)
                    {
                        // A GemLack code opens the diamond popup and any other refusal shows the
                        // reset-failure message. Both return null, so no exception is raised and
                        // reset stays false.
                        if (retCode == (int)WWWUtility.eError.GemLack)
                        {
                            ServerFunction.Error.DiamondErrorPopup();
                        }
                        else
                        {
                            ServerFunction.Error.SkillResetFail();
                        }
                        return null;
                    }
                    // On success the client takes the gem count and skill points from the answer
                    // rather than working them out itself.
                    GameInformation.PlayerGem = res["Gem"].AsInt;
                    SkillsDataHandler.Instance.PlayerAvailableSP = res["Player_Skill_Point"].AsInt;
                    reset = true;
                    return null;
                }
                catch (Exception e)
                {
                    return e;
                }
            }, false, false));

            LoadingWindowScreen loading = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loading != null)
            {
                loading.OnBack();
            }

            // The reload runs only after a successful reset and after the loading window has
            // closed.
            if (reset)
            {
                yield return StartCoroutine(SkillsWereReset(this));
            }
        }

        /// <summary>
        /// Saves which skills are equipped where (after the skill screen changed them) and closes
        /// the loading window.
        /// </summary>
        public override IEnumerator UnEquip_Skill(params object[] obj)
        {
            // AddSkillEquipFields sends the status of every named skill and the contents of every
            // equip slot, so the whole arrangement goes to the server in one request.
            string url = "https://www.gameserver.example/DatabasePhp/SavePlayerData_V2/SavePlayer_V2.1/Player_Skills/renew_SavePlayer_Skills_UnEquip.php";
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            AddSkillEquipFields(form);

            WWWUtility utility = new WWWUtility();
            yield return StartCoroutine(utility.CreateWWW(url, form, (EchoData) =>
            {
                try
                {
                    JSONNode res = null;
                    int retCode = JSON.Parse(EchoData, "skillUnEquip", out res);
                    if (retCode < 1)
                    {
                        // A refused save is returned as an error. The client's arrangement is kept
                        // either way.
                        return new Exception(utility.ErrorString(retCode));
                    }
                    return null;
                }
                catch (Exception e)
                {
                    return e;
                }
            }, false, false));

            // The loading window is closed after the request, whether it succeeded or not.
            LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loadingWindowScreen != null)
            {
                loadingWindowScreen.OnBack();
            }
        }

        /// <summary>
        /// Loads the player's skills: skillList (Skill_ID, Skill_Name, Skill_Type, Skill_Max_Level,
        /// Skill_Required_Level, Skill_Desc, one row per skill slot), skillBaseData (status, level
        /// and SP of each skill by name, read by SetSkill), skillEquipped (the names in the eight
        /// equip slots, "" for none) and Player_Skill_Point; then the equipped skills' stats (Skill_Data) and the production skills. The action
        /// gets the index of every skill slot that was filled.
        /// </summary>
        public override IEnumerator Load_Init_Player_Skills_Info(Action<int> action)
        {
            string url = "https://www.gameserver.example/DatabasePhp/LoadPlayerData_SP/Player_Skills/renew_Skills_Info.php";
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);

            // Set inside the callback only after ApplySkillInfo has finished, so stats are fetched
            // only for a fully applied answer.
            bool loaded = false;
            WWWUtility utility = new WWWUtility();
            yield return StartCoroutine(utility.CreateWWW(url, form, (EchoData) =>
            {
                try
                {
                    JSONNode info = null;
                    int retCode = JSON.Parse(EchoData, "skillInfo", out info);
                    if (retCode < 1)
                    {
                        return new Exception(utility.ErrorString(retCode));
                    }
                    ApplySkillInfo(info, action);
                    loaded = true;
                    return null;
                }
                catch (Exception e)
                {
                    return e;
                }
            }, false, false));

            if (loaded)
            {
                // The equipped skills' cost, cooldown and multipliers at their level (the answer names them only).
                foreach (SkillsSlot equipped in SkillsDataHandler.Instance.EquippedSkillsSlotList.FindAll(x => x.SkillSlotState == SkillsSlot.SlotState.FULL))
                {
                    // Each equipped slot's Skill_Data runs to its end before the next one starts,
                    // so the requests go out one at a time.
                    yield return StartCoroutine(Skill_Data(equipped.SkillItemData.skillType, equipped.SkillItemData.skillID, equipped.SkillItemData.skillLevel));
                }
                // The production skill data loads last, after all the equipped skills.
                yield return StartCoroutine(ProductionSkillData());
            }
        }

        /// <summary>
        /// Fills the skill slots from a skill answer (see Load_Init_Player_Skills_Info).
        /// </summary>
        internal static void ApplySkillInfo(JSONNode info, Action<int> action)
        {
            // Both lists are reset first, so whatever an earlier load or a reset left in them is
            // replaced by this answer.
            SkillsDataHandler.Instance.InitializeAllSkillsSlotList();
            SkillsDataHandler.Instance.InitializeEquippedSkillsSlotList();

            List<SkillsSlot> allSkills = SkillsDataHandler.Instance.AllSkillsSlotList;
            // Row i of skillList goes to slot i. The loop stops at the shorter of the answer's
            // skillList and AllSkillsSlotList, so extra rows or extra slots are left out.
            for (int i = 0; i < info["skillList"].Count && i < allSkills.Count; i++)
            {
                JSONNode row = info["skillList"][i];
                SkillsItem item = allSkills[i].SkillItemData;
                item.skillID = row["Skill_ID"].AsInt;
                item.skillName = row["Skill_Name"].ToString();
                item.skillType = row["Skill_Type"].AsInt;
                item.skillMaxLevel = row["Skill_Max_Level"].AsInt;
                item.skillPlayerRequiredLevel = row["Skill_Required_Level"].AsInt;
                item.skillDescription = row["Skill_Desc"].ToString();
                // SetSkill is given the name just stored, so skillName must be filled in before
                // this call.
                SetSkill(info, allSkills[i], item.skillName);
                if (action != null)
                {
                    // action receives the slot index once that slot is fully set. A null action is
                    // skipped.
                    action(i);
                }
            }

            List<SkillsSlot> equippedSkills = SkillsDataHandler.Instance.EquippedSkillsSlotList;
            for (int k = 0; k < equippedSkills.Count; k++)
            {
                // Equip slot k reads entry k of skillEquipped, so the server's order decides which
                // equip slot each skill lands in.
                string skillName = info["skillEquipped"][k].ToString();
                // An empty name, or a name that no loaded skill matches exactly, leaves skillSlot
                // null, and the equip slot is emptied.
                SkillsSlot skillSlot = string.IsNullOrEmpty(skillName) ? null : allSkills.Find(x => x.SkillItemData.skillName == skillName);
                if (skillSlot == null)
                {
                    // A slot the server holds empty (after a reset too) is emptied, as the skill screen's unequip does.
                    SkillsItem empty = new SkillsItem(skillSprite: null);
                    empty.skillStatus = SkillsItem.SkillStatus.EMPTY;
                    equippedSkills[k].SkillSlotState = SkillsSlot.SlotState.EMPTY;
                    // SlotIndex -1 marks an empty equip slot. A filled slot copies the SlotIndex
                    // of the skill's slot in AllSkillsSlotList.
                    equippedSkills[k].SlotIndex = -1;
                    equippedSkills[k].InitializeSkillItemData(empty);
                    // skillEquipSlotIndex records the position k in the equip list, for empty and
                    // filled slots alike.
                    equippedSkills[k].SkillItemData.skillEquipSlotIndex = k;
                    continue;
                }
                equippedSkills[k].SkillSlotState = SkillsSlot.SlotState.FULL;
                equippedSkills[k].SlotIndex = skillSlot.SlotIndex;
                equippedSkills[k].InitializeSkillItemData(skillSlot.SkillItemData);
                equippedSkills[k].SkillItemData.skillEquipSlotIndex = k;
            }

            // IsFirstLoadSkillsInventory is set true only at the end, after every slot is filled.
            // SkillsWereReset sets it false before loading again.
            SkillsDataHandler.Instance.PlayerAvailableSP = info["Player_Skill_Point"].AsInt;
            SkillsDataHandler.Instance.IsFirstLoadSkillsInventory = true;
        }
    }

    /// <summary>
    /// The save fields of the skill arrangement, named as SkillsScreen.UnEquip_Skill names them:
    /// "&lt;skill&gt;Status" for every skill ("sword_impact_Status" for Sword Impact) and
    /// skillnameEquippedslotN / skillequippedlevelslotN for the eight equip slots.
    /// </summary>
    private static void AddSkillEquipFields(WWWForm form)
    {
        // Every named skill sends one status field. Slots with no name are skipped.
        foreach (SkillsSlot slot in SkillsDataHandler.Instance.AllSkillsSlotList)
        {
            string name = slot.SkillItemData.skillName;
            if (string.IsNullOrEmpty(name))
            {
                continue;
            }
            // The field is the name in lower case, with spaces turned into underscores, plus
            // "Status": "HP Recovery" gives "hp_recoveryStatus". That rule would turn Sword Impact
            // into "sword_impactStatus", so it is named separately.
            string field = name == "Sword Impact" ? "sword_impact_Status" : name.ToLower().Replace(' ', '_') + "Status";
            form.AddField(field, slot.SkillItemData.skillStatus.ToString());
        }

        List<SkillsSlot> equippedSkills = SkillsDataHandler.Instance.EquippedSkillsSlotList;
        for (int k = 0; k < equippedSkills.Count; k++)
        {
            // Any state other than EMPTY counts as equipped.
            bool equipped = equippedSkills[k].SkillSlotState != SkillsSlot.SlotState.EMPTY;
            // Fields are numbered from 1, so equip slot 0 sends skillnameEquippedslot1. An empty
            // slot sends an empty name and level 0.
            form.AddField("skillnameEquippedslot" + (k + 1), equipped ? equippedSkills[k].SkillItemData.skillName : string.Empty);
            form.AddField("skillequippedlevelslot" + (k + 1), equipped ? equippedSkills[k].SkillItemData.skillLevel : 0);
        }
    }

    /// <summary>
    /// After a reset: the passive skills' bonuses come off the stats, and the skills (and the
    /// skill screen, when open) are loaded again.
    /// </summary>
    private static IEnumerator SkillsWereReset(Skill_Instance skill)
    {
        // Each bonus is taken off with the cast used when it was added and then set to 0. A later
        // PassiveSkillLevelUp therefore has nothing left to take off.
        GameInformation.AttackMax -= (int)GameInformation.SkillAdditionalAttack;
        GameInformation.AttackMin -= (int)GameInformation.SkillAdditionalAttack;
        GameInformation.SkillAdditionalAttack = 0f;
        GameInformation.MaxHp -= GameInformation.SkillAdditionalHP;
        GameInformation.SkillAdditionalHP = 0f;
        GameInformation.Defense -= (int)GameInformation.SkillAdditionalDefense;
        GameInformation.SkillAdditionalDefense = 0f;
        // HP regen has no base stat, so only the bonus itself is cleared.
        GameInformation.SkillAdditionalHPRegen = 0f;
        // GameStatsInfo is updated once, after all the bonuses are off.
        GameStatsInfo statsInfo = new GameStatsInfo();
        statsInfo.UpdateStatsInfo(false);

        LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        if (lobbyHUDScreen != null)
        {
            lobbyHUDScreen.InitializeHUDLabels();
        }

        // The discard panel is hidden before the skills are loaded again.
        UIScreenManager.Instance.ForceHide("SkillsDiscardPanel");
        // Cleared here; ApplySkillInfo sets it true again once the reload has filled the slots.
        SkillsDataHandler.Instance.IsFirstLoadSkillsInventory = false;
        SkillsScreen skillsScreen = UIScreenManager.Instance.GetActiveScreen("SkillsPanel") as SkillsScreen;
        // With the skill screen open, the screen reloads the skills, rebuilds its equip slots and
        // refreshes the left window. Otherwise the instance's own loader runs, with an action that
        // does nothing with the slot indices.
        if (skillsScreen != null)
        {
            yield return StartCoroutine(skillsScreen.Load_Init_Player_Skills_Info());
            yield return StartCoroutine(skillsScreen.SetupEquipSkills());
            skillsScreen.RefreshLeftWindow();
        }
        else
        {
            yield return StartCoroutine(skill.Load_Init_Player_Skills_Info(delegate(int slot) { }));
        }
    }
}
