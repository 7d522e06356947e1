using UnityEngine;
using System.Collections;
using System;
using SimpleJSON;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public static partial class ServerFunction
{
	public partial class OLDSkill : Skill_Instance
	{
		public OLDSkill()
		{
		}

		public override IEnumerator YesProductionLevelUpSkill(string skillName, int skillCurrentLevel, string skillStatus, int skillPoints)
		{
			SkillsScreen skillsScreen = UIScreenManager.Instance.GetActiveScreen("SkillsPanel") as SkillsScreen;
			UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty, -1);

			string passcode = timerLoadingScreen.key_val;
			string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

			string Levelup_skill_Url = "https://www.gameserver.example/DatabasePhp/SavePlayerData_V2/SavePlayer_V2.1/Player_Skills/LevelUp_Skills/SavePlayer_MakeSkills_Level.php";

			var Levelup_Skill_Form = new WWWForm();
			Levelup_Skill_Form.AddField("idnum", GameInformation.UserIDRandNumber);
			Levelup_Skill_Form.AddField("chargen", GameInformation.CharacterPlayer);
			Levelup_Skill_Form.AddField("skillname", skillName);
			Levelup_Skill_Form.AddField("curskillLevel", skillCurrentLevel + 1);
			Levelup_Skill_Form.AddField("skillstatus", skillStatus);
			Levelup_Skill_Form.AddField("player_skill_ponts", skillPoints - skillsScreen.CurrentSlot.SkillItemData.skillRequiredSP);
			Levelup_Skill_Form.AddField("codec", code);
			WWW Levelup_skill_post = new WWW(Levelup_skill_Url, Levelup_Skill_Form);
			yield return Levelup_skill_post.Get;
			if (Levelup_skill_post.error != null)
			{
				yield return StartCoroutine(YesProductionLevelUpSkill(skillName, skillCurrentLevel, skillStatus, skillPoints));
				yield break;
			}
			SkillNoticeScreen skillNoticeScreen = UIScreenManager.Instance.GetActiveScreen("SkillNoticePanel") as SkillNoticeScreen;
			bool flag = Levelup_skill_post.text == "1";
			if (flag)
			{
				LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
				if (loadingWindowScreen != null)
				{
					loadingWindowScreen.OnBack();
				}
				skillNoticeScreen.OnBack();
				UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
				DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				dynamicErrorScreen.InitializeMessage(SkillNames.GetCondition(skillsScreen.CurrentSlot.SkillItemData.skillID));
			}
			else
			{
				if (Levelup_skill_post.text == "2")
				{
					yield break;
				}
				if (Levelup_skill_post.text == "3")
				{
					LoadingWindowScreen loadingWindowScreen2 = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
					if (loadingWindowScreen2 != null)
					{
						loadingWindowScreen2.OnBack();
					}
					skillNoticeScreen.OnBack();
					UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
					DynamicErrorScreen dynamicErrorScreen2 = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
					dynamicErrorScreen2.InitializeMessage(SkillNames.GetCondition(skillsScreen.CurrentSlot.SkillItemData.skillID));
				}
				else
				{
					if (Levelup_skill_post.text == "0")
					{
						skillsScreen.CurrentSlot.SkillItemData.skillLevel = skillsScreen.CurrentSlot.SkillItemData.skillLevel + 1;

						SkillsDataHandler.Instance.PlayerAvailableSP -= skillsScreen.CurrentSlot.SkillItemData.skillRequiredSP;
						skillCurrentLevel = skillsScreen.CurrentSlot.SkillItemData.skillLevel;
						skillPoints -= skillsScreen.CurrentSlot.SkillItemData.skillRequiredSP;

						if (skillsScreen.CurrentSlot.SkillItemData.skillID > 100)
						{
							if (skillCurrentLevel == 1)
							{
								SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains(skillName)).SkillItemData.skillStatus = SkillsItem.SkillStatus.UNEQUIPPED;
							}
							SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains(skillName)).SkillItemData.isTouched = false;

							skillsScreen.SkillNewData(skillsScreen.CurrentSlot.SkillItemData.skillType, skillsScreen.CurrentSlot.SkillItemData.skillID, skillsScreen.CurrentSlot.SkillItemData.skillLevel);
							skillsScreen.RefreshLeftWindow();
						}
					}
				}
			}
		}

		public override IEnumerator YesLevelUpSkill(string skillName, int skillCurrentLevel, string skillStatus, int skillPoints)
		{
			SkillsScreen skillsScreen = UIScreenManager.Instance.GetActiveScreen("SkillsPanel") as SkillsScreen;
			UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty, -1);

			string passcode = timerLoadingScreen.key_val;
			string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

			string Levelup_skill_Url = "https://www.gameserver.example/DatabasePhp/SavePlayerData_V2/SavePlayer_V2.1/Player_Skills/LevelUp_Skills/SavePlayer_Skills_Level.php";

			var Levelup_Skill_Form = new WWWForm();
			Levelup_Skill_Form.AddField("idnum", GameInformation.UserIDRandNumber);
			Levelup_Skill_Form.AddField("chargen", GameInformation.CharacterPlayer);
			Levelup_Skill_Form.AddField("skillname", skillName);
			Levelup_Skill_Form.AddField("curskillLevel", skillCurrentLevel + 1);
			Levelup_Skill_Form.AddField("skillstatus", skillStatus);
			Levelup_Skill_Form.AddField("player_skill_ponts", skillPoints - skillsScreen.CurrentSlot.SkillItemData.skillRequiredSP);
			Levelup_Skill_Form.AddField("codec", code);
			WWW Levelup_skill_post = new WWW(Levelup_skill_Url, Levelup_Skill_Form);
			yield return Levelup_skill_post.Get;
			if (Levelup_skill_post.error != null)
			{
				yield return StartCoroutine(YesLevelUpSkill(skillName, skillCurrentLevel, skillStatus, skillPoints));
				yield break;
			}
			SkillNoticeScreen skillNoticeScreen = UIScreenManager.Instance.GetActiveScreen("SkillNoticePanel") as SkillNoticeScreen;
			bool flag = Levelup_skill_post.text == "1";
			if (flag)
			{
				LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
				if (loadingWindowScreen != null)
				{
					loadingWindowScreen.OnBack();
				}
				skillNoticeScreen.OnBack();
				UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
				DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				dynamicErrorScreen.InitializeMessage(SkillNames.GetCondition(skillsScreen.CurrentSlot.SkillItemData.skillID));
			}
			else
			{
				if (Levelup_skill_post.text == "2")
				{
					yield break;
				}
				if (Levelup_skill_post.text == "3")
				{
					LoadingWindowScreen loadingWindowScreen2 = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
					if (loadingWindowScreen2 != null)
					{
						loadingWindowScreen2.OnBack();
					}
					skillNoticeScreen.OnBack();
					UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
					DynamicErrorScreen dynamicErrorScreen2 = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
					dynamicErrorScreen2.InitializeMessage(SkillNames.GetCondition(skillsScreen.CurrentSlot.SkillItemData.skillID));
				}
				else
				{
					if (Levelup_skill_post.text == "0")
					{
						skillsScreen.CurrentSlot.SkillItemData.skillLevel = skillsScreen.CurrentSlot.SkillItemData.skillLevel + 1;
						SkillsDataHandler.Instance.PlayerAvailableSP -= skillsScreen.CurrentSlot.SkillItemData.skillRequiredSP;
						skillCurrentLevel = skillsScreen.CurrentSlot.SkillItemData.skillLevel;
						skillPoints -= skillsScreen.CurrentSlot.SkillItemData.skillRequiredSP;

						if (skillCurrentLevel == 1)
						{
							SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains(skillName)).SkillItemData.skillStatus = SkillsItem.SkillStatus.UNEQUIPPED;
						}
						SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains(skillName)).SkillItemData.isTouched = false;
						if (skillName == "Physical Training")
						{
							StartCoroutine(skillsScreen.Levelup_physical_training(SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("Physical Training")).SkillItemData.passiveEffectRate * 100f, skillCurrentLevel, EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.attackMinValue, EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.attackMaxValue));
						}
						else if (skillName == "HP Recovery")
						{
							StartCoroutine(skillsScreen.Levelup_hp_recovery(skillCurrentLevel));
						}
						else if (skillName == "Vitality Boost")
						{
							skillsScreen.TotalHPBoost = 0f;
							skillsScreen.TotalHPBoost += SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("Vitality Boost")).SkillItemData.passiveEffectRate * 100f;
							StartCoroutine(skillsScreen.Levelup_vitality_boost(skillsScreen.TotalHPBoost, SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("Vitality Boost")).SkillItemData.passiveEffectRate * 100f, skillCurrentLevel));
						}
						else if (skillName == "Berserk")
						{
							StartCoroutine(skillsScreen.Levelup_berserk(skillCurrentLevel));
						}
						else if (skillName == "Impenetrable Defense")
						{
							StartCoroutine(skillsScreen.Levelup_impenetrable_defense(skillCurrentLevel));
						}

						yield return StartCoroutine(Skill_Data(skillsScreen.CurrentSlot.SkillItemData.skillType, skillsScreen.CurrentSlot.SkillItemData.skillID, skillsScreen.CurrentSlot.SkillItemData.skillLevel));
						skillsScreen.RefreshLeftWindow();
						if (!GameInformation.IsSkillTutorialDone)
						{
							HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
							handTutorialScreen.SkillTutorialFifthPosition();
							UIScreenManager.Instance.GetActiveScreen<SkillNoticeScreen>().OnBack();
						}
					}
				}
			}
		}
	}
}
