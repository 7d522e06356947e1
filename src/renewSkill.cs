using UnityEngine;
using System.Collections;
using System;
using SimpleJSON;

public static partial class ServerFunction
{
	public partial class renewSkill : Skill_Instance
	{
        public override IEnumerator Skill_Data(int skill_Type, int skill_ID, int skill_Level)
        {
            string SkillStat_url = "https://www.gameserver.example/DatabasePhp/LoadPlayerData_SP/Player_Skills/renew_Skills_Stats.php";
            WWWForm SkillStat_Form = new WWWForm();
            SkillStat_Form.AddField("uuid", GameInformation.UserUniqueID);
            SkillStat_Form.AddField("id", skill_ID);
            SkillStat_Form.AddField("level", skill_Level);
            SkillStat_Form.AddField("type", skill_Type);

            WWWUtility utility = new WWWUtility();
            bool SkillLevelEnd = (skill_Level == 0 || skill_Level == 5);
            yield return M.StartCoroutine(utility.CreateWWW(SkillStat_url, SkillStat_Form,
                (EchoData) =>
                {
                    try
                    {
                        JSONNode jsonNode = JSON.Parse(EchoData);

                        int retCode = jsonNode["SkillsStats"]["retCode"].AsInt;
                        if (retCode < 1)
                        {
                            return new Exception(utility.ErrorString(retCode));
                        }
						
						JSONNode JArray = jsonNode["SkillsStats"]["skillStatus"];

                            for (int index = 0; index < 2; index += 2)
                            {
                                JSONNode SkillStats = JArray[index];

                                if (skill_Type == 1 || skill_Type == 2)
                                {
                                    var allSkill = SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID));

                                    //Active
                                    if (skill_Type == 1)
                                    {

                                        if (SkillLevelEnd)
                                        {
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

                                            if (index + 1 >= JArray.Count)
                                            {
                                                continue;
                                            }

                                            //Next
                                            JSONNode SkillStats_next = JArray[index + 1];

                                            allSkill.SkillItemData.nextSkillDamageMultiplier = SkillStats_next["Skill_Damage_Multiplier"].AsFloat;      //skill_Damage_Multiplier
                                            allSkill.SkillItemData.nextSkillCooldown = SkillStats_next["Skill_Cooldown"].AsFloat;         //skill_Cooldown
                                            allSkill.SkillItemData.nextSkillMPCost = SkillStats_next["Skill_MP_Cost"].AsInt;         //skill_MP_Cost
                                            allSkill.SkillItemData.skillRequiredSP = SkillStats_next["Skill_SP_Cost"].AsInt;         //skill_SP_Cost
                                            allSkill.SkillItemData.nextSkillLastHitDamageMultiplier = SkillStats_next["Skill_Damage_Multiplier_LastHit"].AsFloat;         //skill_Damage_Multiplier_LastHit
                                            allSkill.SkillItemData.nextactiveSkillEffect_Chance = SkillStats_next["Skill_Effect_Chance"].AsFloat;  //skill_Effect_Chance
                                        }
                                    } else if (skill_Type == 2)
                                    {//Passive

                                        SkillsItem.SkillEffectType skillEffectType = SkillsItem.SkillEffectType.EMPTY;
                                        switch (skill_ID)
                                        {
                                            case 8: skillEffectType = SkillsItem.SkillEffectType.STR_BOOST; break;
                                            case 11: skillEffectType = SkillsItem.SkillEffectType.HP_REGEN; break;
                                            case 13: skillEffectType = SkillsItem.SkillEffectType.MAX_HP; break;
                                            case 14: skillEffectType = SkillsItem.SkillEffectType.DMG_BOOST; break;
                                            case 17: skillEffectType = SkillsItem.SkillEffectType.DMG_REDUCE; break;
                                        }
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

                                            allSkill.SkillItemData.secondSkillEffectRate = SkillStats_next["Skill_Passive_Effect_Value"].AsFloat;         //skill_Passive_Effect_Value
                                            allSkill.SkillItemData.skillRequiredSP = SkillStats_next["Skill_SP_Cost"].AsInt;         //skill_SP_Cost
                                            allSkill.SkillItemData.nextpassiveSkillEffect_TimeInterval = SkillStats_next["Skill_Effect_Time_Interval"].AsInt;         //skill_Effect_Time_Interval
                                        }
                                    }
                                }
                                else if (skill_Type == 3)
                                {
                                    var allSkill = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID.Equals(skill_ID));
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
                        Debug.Log(EchoData);
						return null;
					} catch (Exception error) {
						return error;
					}
				}, false, true));
            SkillsScreen skillsScreen = UIScreenManager.Instance.GetActiveScreen("SkillsPanel") as SkillsScreen;
            if (skillsScreen != null)
            {
                yield return StartCoroutine(skillsScreen.InitializedRightWindowData());
            }
        }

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
                        int retCode = JSON.Parse(EchoData, "PassiveStat", out skillInfo);
                        if (retCode < 1)
                        {
                            return new Exception(wWWUtility.ErrorString(retCode));
                        }
                        
                        float Skill_Passive_Effect_Value = skillInfo["Skill_Passive_Effect_Value"].AsFloat;

                        //배우는 스킬
                        switch (Skill_ID)
                        {
                            case 8:
                                SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("Physical Training")).SkillItemData.passiveEffectRate = Skill_Passive_Effect_Value;
                                SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("Physical Training")).SkillItemData.firstSkillEffectRate = Skill_Passive_Effect_Value;
                                GameInformation.AttackMax = GameInformation.AttackMax - (int)GameInformation.SkillAdditionalAttack;
                                GameInformation.AttackMin = GameInformation.AttackMin - (int)GameInformation.SkillAdditionalAttack;
                                GameInformation.SkillAdditionalAttack = SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("Physical Training")).SkillItemData.passiveEffectRate;
                                GameInformation.AttackMax = GameInformation.AttackMax + (int)GameInformation.SkillAdditionalAttack;
                                GameInformation.AttackMin = GameInformation.AttackMin + (int)GameInformation.SkillAdditionalAttack;
                                GameStatsInfo statsinfo = new GameStatsInfo();
                                statsinfo.UpdateStatsInfo(false);
                                break;

                            case 11:
                                SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("HP Recovery")).SkillItemData.passiveEffectRate = Skill_Passive_Effect_Value;
                                SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("HP Recovery")).SkillItemData.firstSkillEffectRate = Skill_Passive_Effect_Value;
                                GameInformation.SkillAdditionalHPRegen = SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("HP Recovery")).SkillItemData.firstSkillEffectRate;
                                GameStatsInfo statsinfo1 = new GameStatsInfo();
                                statsinfo1.UpdateStatsInfo(false);
                                break;

                            case 13:
                                SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("Vitality Boost")).SkillItemData.passiveEffectRate = Skill_Passive_Effect_Value;
                                SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("Vitality Boost")).SkillItemData.firstSkillEffectRate = Skill_Passive_Effect_Value;
                                GameInformation.MaxHp = GameInformation.MaxHp - GameInformation.SkillAdditionalHP;
                                GameInformation.SkillAdditionalHP = SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("Vitality Boost")).SkillItemData.passiveEffectRate;
                                GameInformation.MaxHp = GameInformation.MaxHp + GameInformation.SkillAdditionalHP;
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
                                GameInformation.Defense = GameInformation.Defense - (int)GameInformation.SkillAdditionalDefense;
                                GameInformation.SkillAdditionalDefense = SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("Impenetrable Defense")).SkillItemData.passiveEffectRate;
                                GameInformation.Defense = GameInformation.Defense + (int)GameInformation.SkillAdditionalDefense;
                                break;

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
                        return null;
                    }
                    catch (Exception error)
                    {
                        return error;
                    }
                }, false, true));
        }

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
    }


}
