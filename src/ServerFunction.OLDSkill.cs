/*
 * Sends the current character's skill changes to the game server and applies each plain-text or
 * JSON reply to local skill, stat and screen state. Every request carries the user id, the
 * character and a "codec" value: an MD5 of those two joined with the loading screen's key_val.
 * Each request is sent as a form or a query string, and the coroutine waits for the reply before
 * branching on it. The two level-up methods read the skill being raised from the open
 * SkillsPanel's CurrentSlot, so that panel must be active with a slot selected. The later
 * background requests restart themselves with the same arguments whenever the request reports an
 * error.
 */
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

		/// <summary>
		/// Raises a production skill by one level on the server, then updates local state only when
		/// the reply is "0". Any reply other than "0" to "3" falls through every branch and changes
		/// nothing.
		/// </summary>
		public override IEnumerator YesProductionLevelUpSkill(string skillName, int skillCurrentLevel, string skillStatus, int skillPoints)
		{
			// Required SP and the skill ID are read from this screen's CurrentSlot, so the cast
			// must not yield null.
			SkillsScreen skillsScreen = UIScreenManager.Instance.GetActiveScreen("SkillsPanel") as SkillsScreen;
			UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty, -1);

			string passcode = timerLoadingScreen.key_val;
			// The codec concatenates id, character and key with no separator before hashing, so
			// the server must build the same string.
			string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

			string Levelup_skill_Url = "https://www.gameserver.example/DatabasePhp/SavePlayerData_V2/SavePlayer_V2.1/Player_Skills/LevelUp_Skills/SavePlayer_MakeSkills_Level.php";

			var Levelup_Skill_Form = new WWWForm();
			Levelup_Skill_Form.AddField("idnum", GameInformation.UserIDRandNumber);
			Levelup_Skill_Form.AddField("chargen", GameInformation.CharacterPlayer);
			Levelup_Skill_Form.AddField("skillname", skillName);
			// The level sent is the level after the raise: current level 2 sends 3.
			Levelup_Skill_Form.AddField("curskillLevel", skillCurrentLevel + 1);
			Levelup_Skill_Form.AddField("skillstatus", skillStatus);
			// The remaining points are worked out here: 10 points with a cost of 3 sends 7.
			Levelup_Skill_Form.AddField("player_skill_ponts", skillPoints - skillsScreen.CurrentSlot.SkillItemData.skillRequiredSP);
			Levelup_Skill_Form.AddField("codec", code);
			WWW Levelup_skill_post = new WWW(Levelup_skill_Url, Levelup_Skill_Form);
			yield return Levelup_skill_post.Get;
			// On a transport error only the loading window is closed; no retry is made and local
			// state is unchanged.
			if (Levelup_skill_post.error != null)
			{
				LoadingWindowScreen errorLoadingScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
				if (errorLoadingScreen != null)
				{
					errorLoadingScreen.OnBack();
				}
				yield break;
			}
			// Looked up only after the reply arrives; the "1" and "3" branches call OnBack on it
			// without a null check.
			SkillNoticeScreen skillNoticeScreen = UIScreenManager.Instance.GetActiveScreen("SkillNoticePanel") as SkillNoticeScreen;
			// "1" and "3" get identical handling: close loading and notice, then show the error
			// panel with the condition text for this skill ID.
			if (Levelup_skill_post.text == "1")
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
				// On "2" the coroutine stops and leaves the loading window and notice panel open.
				if (Levelup_skill_post.text == "2")
				{
					yield break;
				}
				if (Levelup_skill_post.text == "3")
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
					if (Levelup_skill_post.text == "0")
					{
						// The local level is only raised after the server accepts, so a failed
						// request never leaves the client ahead of the server.
						skillsScreen.CurrentSlot.SkillItemData.skillLevel = skillsScreen.CurrentSlot.SkillItemData.skillLevel + 1;

						SkillsDataHandler.Instance.PlayerAvailableSP -= skillsScreen.CurrentSlot.SkillItemData.skillRequiredSP;
						skillCurrentLevel = skillsScreen.CurrentSlot.SkillItemData.skillLevel;
						// Only the local copies of the arguments are updated here; the caller's
						// values are unchanged.
						skillPoints -= skillsScreen.CurrentSlot.SkillItemData.skillRequiredSP;

						// Only skills with an ID above 100 get their slot updated and the panel
						// refreshed; lower IDs stop after the SP deduction.
						if (skillsScreen.CurrentSlot.SkillItemData.skillID > 100)
						{
							// A level of 1 after the increment means the skill has just been
							// learned, so it becomes available to equip.
							if (skillCurrentLevel == 1)
							{
								// The slot is matched by substring and the first hit wins; if no
								// slot name contains skillName, Find returns null and this line
								// throws.
								SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains(skillName)).SkillItemData.skillStatus = SkillsItem.SkillStatus.UNEQUIPPED;
							}
							SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains(skillName)).SkillItemData.isTouched = false;

							// Reloads the current slot's data for its new level before the left
							// window is redrawn.
							skillsScreen.SkillNewData(skillsScreen.CurrentSlot.SkillItemData.skillType, skillsScreen.CurrentSlot.SkillItemData.skillID, skillsScreen.CurrentSlot.SkillItemData.skillLevel);
							skillsScreen.RefreshLeftWindow();
						}
					}
				}
			}
		}

		/// <summary>
		/// Raises a general skill by one level. It uses the same request, codec and reply codes as
		/// the production path, but updates AllSkillsSlotList and starts the passive-effect update
		/// for the named skill.
		/// </summary>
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
				LoadingWindowScreen errorLoadingScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
				if (errorLoadingScreen != null)
				{
					errorLoadingScreen.OnBack();
				}
				yield break;
			}
			SkillNoticeScreen skillNoticeScreen = UIScreenManager.Instance.GetActiveScreen("SkillNoticePanel") as SkillNoticeScreen;
			if (Levelup_skill_post.text == "1")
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
					if (Levelup_skill_post.text == "0")
					{
						skillsScreen.CurrentSlot.SkillItemData.skillLevel = skillsScreen.CurrentSlot.SkillItemData.skillLevel + 1;
						SkillsDataHandler.Instance.PlayerAvailableSP -= skillsScreen.CurrentSlot.SkillItemData.skillRequiredSP;
						skillCurrentLevel = skillsScreen.CurrentSlot.SkillItemData.skillLevel;
						skillPoints -= skillsScreen.CurrentSlot.SkillItemData.skillRequiredSP;

						// Going from 0 to 1 makes a newly learned skill equippable.
						if (skillCurrentLevel == 1)
						{
							SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains(skillName)).SkillItemData.skillStatus = SkillsItem.SkillStatus.UNEQUIPPED;
						}
						SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains(skillName)).SkillItemData.isTouched = false;
						// The passive-effect coroutines are started without waiting and run
						// alongside the stat reload below. Only these five exact names trigger
						// one.
						if (skillName == "Physical Training")
						{
							// The rate is scaled by 100, so 0.05 is passed as 5, together with the
							// new level and the equipped weapon's attack range.
							StartCoroutine(skillsScreen.Levelup_physical_training(SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("Physical Training")).SkillItemData.passiveEffectRate * 100f, skillCurrentLevel, EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.attackMinValue, EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.attackMaxValue));
						}
						else if (skillName == "HP Recovery")
						{
							StartCoroutine(skillsScreen.Levelup_hp_recovery(skillCurrentLevel));
						}
						else if (skillName == "Vitality Boost")
						{
							// Reset before adding, so the total equals this skill's rate times 100
							// rather than accumulating: 0.1 gives 10.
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

						// The stat load is awaited so that RefreshLeftWindow draws the new level's
						// data.
						yield return StartCoroutine(Skill_Data(skillsScreen.CurrentSlot.SkillItemData.skillType, skillsScreen.CurrentSlot.SkillItemData.skillID, skillsScreen.CurrentSlot.SkillItemData.skillLevel));
						skillsScreen.RefreshLeftWindow();
						// During the skill tutorial the hand pointer moves to its next step and
						// the notice panel closes; the tutorial panel must be active.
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
	public partial class OLDSkill : Skill_Instance
	{
		/// <summary>
		/// The skill stats come from the current skill slot's own loader on the md5-signed page
		/// (SkillsSlot.Skill_Data).
		/// </summary>
		public override IEnumerator Skill_Data(int skill_Type, int skill_ID, int skill_Level)
		{
			SkillsScreen skillsScreen = UIScreenManager.Instance.GetActiveScreen("SkillsPanel") as SkillsScreen;
			// Callers that yield on this wait until the slot's own load has finished.
			yield return StartCoroutine(skillsScreen.CurrentSlot.Skill_Data(skill_Type, skill_ID, skill_Level));
		}

		/// <summary>
		/// Like Levelup_hp_recovery: the answer is the skill's new effect value, or "0"/"1".
		/// </summary>
		public override IEnumerator Levelup_impenetrable_defense(int level)
		{
			// Skipped entirely while either offline flag is set, so no retry loop starts then.
			if (DatabaseChecker.Instance.IsStopConnectingToInternet || DatabaseChecker.Instance.IsStopConnectingToServer)
				yield break;

			string passcode = timerLoadingScreen.key_val;
			string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

			string levelup_impenetrable_defense_url = "https://www.belretor.example/DatabasePhp/SavePlayerData_V2/SavePlayer_V2.1/Player_Skills/PassiveSkills/Increase_Defense_Impenetrable_Defense.php?";
			// Values are URL-escaped except level, which is an integer and is appended as is.
			string levelup_impenetrable_defense = levelup_impenetrable_defense_url + "idnum=" + WWW.EscapeURL(GameInformation.UserIDRandNumber.ToString()) + "&chargen=" + WWW.EscapeURL(GameInformation.CharacterPlayer.ToString()) + "&codec=" + WWW.EscapeURL(code) + "&level=" + level;
			WWW levelup_impenetrable_defense_post = new WWW(levelup_impenetrable_defense);
			yield return levelup_impenetrable_defense_post.Get;
			if (levelup_impenetrable_defense_post.error != null)
			{
				// A new copy is started and this one ends at once, so the caller's yield does not
				// wait for the retry.
				StartCoroutine(Levelup_impenetrable_defense(level));
				yield break;
			}
			// On these replies the stored rate and Defense are left as they were.
			if (levelup_impenetrable_defense_post.text == "0" || levelup_impenetrable_defense_post.text == "1")
			{
				yield break;
			}

			SkillsItem skillItem = SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("Impenetrable Defense")).SkillItemData;
			// Any other reply must parse as a float; non-numeric text makes float.Parse throw.
			skillItem.passiveEffectRate = float.Parse(levelup_impenetrable_defense_post.text);
			skillItem.firstSkillEffectRate = skillItem.passiveEffectRate;
			// The old bonus is removed before the new one is added, so bonuses never stack. Both
			// steps truncate: Defense 50 with old bonus 4.7 gives 46, then a new bonus of 6.2
			// gives 52.
			GameInformation.Defense = GameInformation.Defense - (int)GameInformation.SkillAdditionalDefense;
			GameInformation.SkillAdditionalDefense = skillItem.passiveEffectRate;
			GameInformation.Defense = GameInformation.Defense + (int)GameInformation.SkillAdditionalDefense;
		}

		/// <summary>
		/// renewSkill.ResetSkills on the md5-signed page. The answer is "gem@sp" on success, "4"
		/// for too few diamonds and "1" to "3" for other failures.
		/// </summary>
		public override IEnumerator ResetSkills(params object[] obj)
		{
			// The loading window opens here and closes once a reply arrives, whether or not it
			// failed. A retry opens it again.
			UIScreenManager.Instance.Show("LoadingWindowPanel2");

			string passcode = timerLoadingScreen.key_val;
			string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
			WWWForm form = new WWWForm();
			form.AddField("idnum", GameInformation.UserIDRandNumber);
			form.AddField("chargen", GameInformation.CharacterPlayer);
			form.AddField("codec", code);
			WWW post = new WWW("https://www.gameserver.example/DatabasePhp/SavePlayerData_V2/SavePlayer_V2.1/Player_Skills/Reset_Skills.php", form);
			yield return post.Get;

			LoadingWindowScreen loading = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
			if (loading != null)
			{
				loading.OnBack();
			}

			if (post.error != null)
			{
				// The retry is awaited, so callers yielding on this wait through all attempts.
				yield return StartCoroutine(ResetSkills(obj));
				yield break;
			}

			switch (post.text)
			{
				case "1":
				case "2":
				case "3":
					ServerFunction.Error.SkillResetFail();
					yield break;
				case "4":
					ServerFunction.Error.DiamondErrorPopup();
					yield break;
			}

			// A reply of "120@35" sets PlayerGem to 120 and available SP to 35. A reply with no
			// '@' throws on values[1].
			string[] values = post.text.Split('@');
			GameInformation.PlayerGem = int.Parse(values[0]);
			SkillsDataHandler.Instance.PlayerAvailableSP = int.Parse(values[1]);
			// Runs only after both values are stored, so the reset handler sees the refunded SP.
			yield return StartCoroutine(SkillsWereReset(this));
		}

		/// <summary>
		/// Saves the skill arrangement to the page SkillsScreen.UnEquip_Skill posts to; "1" to "3"
		/// are its failure answers.
		/// </summary>
		public override IEnumerator UnEquip_Skill(params object[] obj)
		{
			// Shows no loading window itself; it only closes one if one is open when a success
			// reply arrives.
			string passcode = timerLoadingScreen.key_val;
			string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
			WWWForm form = new WWWForm();
			form.AddField("idnum", GameInformation.UserIDRandNumber);
			form.AddField("chargen", GameInformation.CharacterPlayer);
			form.AddField("codec", code);
			// The equipment fields go into the same signed form before it is posted.
			AddSkillEquipFields(form);
			WWW post = new WWW("https://www.game-server.example/DatabasePhp/SavePlayerData_V2/SavePlayer_V2.1/Player_Skills/SavePlayer_Skills_UnEquip.php", form);
			yield return post.Get;

			if (post.error != null)
			{
				yield return StartCoroutine(UnEquip_Skill(obj));
				yield break;
			}

			// On these failure replies the coroutine ends without closing an open loading window.
			if (post.text == "1" || post.text == "2" || post.text == "3")
			{
				yield break;
			}

			LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
			if (loadingWindowScreen != null)
			{
				loadingWindowScreen.OnBack();
			}
		}

		/// <summary>
		/// renewSkill.Load_Init_Player_Skills_Info on the md5-signed page, whose answer is the
		/// same skill data as JSON without the envelope ("2" a rejected code).
		/// </summary>
		public override IEnumerator Load_Init_Player_Skills_Info(Action<int> action)
		{
			string passcode = timerLoadingScreen.key_val;
			string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
			WWWForm form = new WWWForm();
			form.AddField("idnum", GameInformation.UserIDRandNumber);
			form.AddField("chargen", GameInformation.CharacterPlayer);
			form.AddField("codec", code);
			WWW post = new WWW("https://www.gameserver.example/DatabasePhp/LoadPlayerData_SP/Player_Skills/Skills_Info.php", form);
			yield return post.Get;

			if (post.error != null)
			{
				// The retry is awaited, so the action and the production load run only once a
				// request succeeds.
				yield return StartCoroutine(Load_Init_Player_Skills_Info(action));
				yield break;
			}

			// On "2" neither the action nor the production skill load runs.
			if (post.text == "2")
			{
				yield break;
			}

			// The parsed JSON and the callback go to renewSkill.ApplySkillInfo, and production
			// skill data is loaded only after that returns.
			renewSkill.ApplySkillInfo(JSON.Parse(post.text), action);
			yield return StartCoroutine(ProductionSkillData());
		}
	}
}
