using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;

public static partial class ServerFunction
{
	public partial class renewInventory : Inventory_Instance
	{
		/// <summary>
		/// 등록된 동료 정보를 불러온다
		/// </summary>
		/// <param name="idnum">장비 고유코드(인벤토리 내 고유코드 아님!)</param>
		/// <param name="gender">성별</param>	
		public override IEnumerator LoadCompanionInventoryData(string idnum, string gender, bool isEquippedFromEvolving = false, string pCode = null)
		{
			string _Url = GameInformation.Host + GameInformation.customer + GameInformation.Version + GameInformation.PlayerDataBase + GameInformation.Player_Companion + GameInformation.Companion_Inventory;

			WWWForm form = new WWWForm();
			form.AddField("uuid", GameInformation.UserUniqueID);
			form.AddField("idnum", idnum);
			form.AddField("chnum", gender);

			WWWUtility _WWWUtility = new WWWUtility();
			yield return M.StartCoroutine(_WWWUtility.CreateWWW(_Url, form, (EchoData) =>
			{
				try
				{
					JSONNode node = JSON.Parse(EchoData);

					int retCode = node["Companion_Inventory"]["retCode"].AsInt;
					if (retCode < 1)
					{
						return new Exception(_WWWUtility.ErrorString(retCode));
					}

					PetInventoryDataHandler.Instance.InitializePetInventorySlot();

					for (int i = 0; i < GameInformation.Companion_UnlockInventory_Count; i++)
					{
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetSlotState = PetInventorySlot.SlotState.EMPTY;
					}

					int nCount = GameInformation.Companion_UnlockInventory_Count >= node["Companion_Inventory"]["CompanionInventoryData"].Count ? node["Companion_Inventory"]["CompanionInventoryData"].Count : GameInformation.Companion_UnlockInventory_Count;
					for (int i = 0; i < nCount; i++)
					{
						JSONNode value = node["Companion_Inventory"]["CompanionInventoryData"][i];

						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petName = value["Companion"].ToString();
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petPrice = value["Price"].AsInt;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petSkillName = value["CompanionSkill"].ToString();
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petSkillTime = value["CompanionSkillCooldown"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petSkillDamageMultiplier = value["Companion_Skill_DamageMultiplier"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetSlotState = PetInventorySlot.SlotState.FULL;

						switch (value["Grade"].ToString())
						{
							case "ONESTAR": PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petGrade = PetItem.PetGrade.ONESTAR; break;
							case "TWOSTAR": PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petGrade = PetItem.PetGrade.TWOSTAR; break;
							case "THREESTAR": PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petGrade = PetItem.PetGrade.THREESTAR; break;
							case "FOURSTAR": PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petGrade = PetItem.PetGrade.FOURSTAR; break;
							case "FIVESTAR": PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petGrade = PetItem.PetGrade.FIVESTAR; break;
							case "SIXSTAR": PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petGrade = PetItem.PetGrade.SIXSTAR; break;
						}

						switch (value["StatusPvM"].ToString())
						{
							case "":
							case "EMPTY":
								PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petEquipStatusPVE = PetItem.PetEquipStatusPVE.EMPTY;
								break;
							case "UNEQUIPPED":
								PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petEquipStatusPVE = PetItem.PetEquipStatusPVE.UNEQUIPPED;
								break;
							case "EQUIPPED":
								PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petEquipStatusPVE = PetItem.PetEquipStatusPVE.EQUIPPED;
								for (int j = 0; j < PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Count; j++)
								{
									if (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[j].PetItemData.itemID == PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.itemID)
									{
										PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petEquipStatusPVE = PetItem.PetEquipStatusPVE.EQUIPPED;
										break;
									}
								}
								break;
						}

						switch (value["StatusPvP"].ToString())
						{
							case "":
							case "EMPTY":
								PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petEquipStatusPVP = PetItem.PetEquipStatusPVP.EMPTY;
								break;
							case "UNEQUIPPED":
								PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petEquipStatusPVP = PetItem.PetEquipStatusPVP.UNEQUIPPED;
								break;
							case "EQUIPPED":
								PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petEquipStatusPVP = PetItem.PetEquipStatusPVP.EQUIPPED;
								break;
						}

						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petStrengthenLevel = value["StrengthenLevel"].AsInt;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petMaxStrengthenLevel = value["MaxStrengthenLevel"].AsInt;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petLevel = value["Level"].AsInt;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.pveRequiredEXP = value["ReqExp"].AsInt;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.pveCurrentEXP = value["CurExp"].AsInt;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.itemID = value["CompanionID"].AsInt;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petAttackMin = value["AttackMin"].AsInt;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petAttackMax = value["AttackMax"].AsInt;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petMaxHP = value["HP"].AsInt;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petCurHP = value["HP"].AsInt;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petDefense = value["Defense"].AsInt;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petCritRate = value["CritRate"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petLoyalty = value["Loyalty"].AsInt;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.strengthenCurrentEXP = value["CurStrengthenExp"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.strengthenRequiredEXP = value["ReqStrengthenExp"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.strengthenEXPGiven = value["StrengthenExpRate"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petType = value["CompanionType"].ToString();
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petMovementSpeed = value["CompanionMovementSpeed"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.premiumCompanion = value["Companion_Kind"].AsInt == 0 ? false : true;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petAttack1Distance = value["Companion_Attack1_Distance"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petAttack2Distance = value["Companion_Attack2_Distance"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petSkillDistance = value["Companion_Skill_Distance"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petMovementSpeedTimeScale = value["MS_Timescale"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petAttackSpeedTimeScale = value["ASPD_Timescale"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalHpToPlayer = value["Heal_HP"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalHpRegenToPlayer = value["Regen_HP"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetHpRequiredToPlayer = value["Heal_HP_Req"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetHpRegenRequiredToPlayer = value["Regen_HP_Req"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalMpToPlayer = value["Heal_MP"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalMpRegenToPlayer = value["Regen_MP"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetMpRequiredToPlayer = value["Heal_MP_Req"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetMpRegenRequiredToPlayer = value["Regen_MP_Req"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalAttackDamageToPlayer = value["Plus_Dmg"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalAttackSpeedToPlayer = value["Plus_Aspd"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalCritDamageToPlayer = value["Plus_CritD"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalCritRateToPlayer = value["Plus_CritR"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalSkillBonusDamageToPlayer = value["Plus_SkillDmge"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalHitRateToPlayer = value["Plus_HitRate"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalDefToPlayer = value["Plus_Def"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalDodgeRateToPlayer = value["Plus_Dodge"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalArmorPointsToPlayer = value["Plus_ArmorPoints"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalReturnDamageToPlayer = value["Plus_Reflect"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalPoisonToPlayer = value["Plus_PoisonDamage"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalStunToPlayer = value["Plust_Stun"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalFreezeToPlayer = value["Plus_Freeze"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetSubtractDefToEnemy = value["Monster_MinusDef"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetSubtractCritRateToEnemy = value["Monster_MinusCritRate"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetSubtractCritDamageToEnemy = value["Monster_MinusCritDamage"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetSubtractMovementSpeedToEnemy = value["Monster_MinusMS"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetSubtractAttackSpeedToEnemy = value["Monster_MinusASPD"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalHpToCompanion = value["Pet_Heal"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalDefToCompanion = value["Pet_Def"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalCritRateToCompanion = value["Pet_CritRate"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalCritDamageToCompanion = value["Pet_CritDamage"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalMovementSpeedToCompanion = value["Pet_MS"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalAttackSpeedToCompanion = value["Pet_ASPD"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalHpRegenToPlayerDuration = value["HP_Regen_Skill_duration"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalMpRegenToPlayerDuration = value["MP_Regen_Skill_duration"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalAttackDamageToPlayerDuration = value["Plus_AttackDamage_duration"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalAttackSpeedToPlayerDuration = value["Plus_ASPD_duration"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalCritDamageToPlayerDuration = value["Plus_CritDamage_duration"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalCritRateToPlayerDuration = value["Plus_CritRate_duration"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalSkillBonusDamageToPlayerDuration = value["Plus_SkillDamage_duration"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalHitRateToPlayerDuration = value["Plus_HitRate_duration"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalDefToPlayerDuration = value["Plus_Def_duration"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalDodgeRateToPlayerDuration = value["Plus_Dodge_duration"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalArmorPointsToPlayerDuration = value["Plus_ArmorPoints_duration"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalReturnDamageToPlayerDuration = value["Plus_Reflect_duration"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalPoisonToPlayerDuration = value["Plus_PoisonDamage_duration"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalStunToPlayerDuration = value["Plust_Stun_duration"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalFreezeToPlayerDuration = value["Plus_Freeze_duration"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetSubtractDefToEnemyDuration = value["Monster_MinusDef_duration"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetSubtractCritRateToEnemyDuration = value["Monster_MinusCritRate_duration"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetSubtractCritDamageToEnemyDuration = value["Monster_MinusCritDamage_duration"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetSubtractMovementSpeedToEnemyDuration = value["Monster_MinusMS_duration"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetSubtractAttackSpeedToEnemyDuration = value["Monster_MinusASPD_duration"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalDefToCompanionDuration = value["Pet_Plus_Def_duration"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalCritRateToCompanionDuration = value["Pet_Plus_CritRate_duration"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalCritDamageToCompanionDuration = value["Pet_Plus_CritDamage_duration"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalMovementSpeedToCompanionDuration = value["Pet_Plus_MS_duration"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalAttackSpeedToCompanionDuration = value["Pet_Plus_ASPD_duration"].AsFloat;
						if (value["is_SelfBuff"].AsInt == 1) { PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.skillBuffIncludeItself = true; }
						if (value["is_CompanionBuff"].AsInt == 1) { PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.skillBuffIncludeCompanion = true; }
						if (value["is_CharacterBuff"].AsInt == 1) { PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.skillBuffIncludePlayer = true; }
						if (value["is_MonsterBuff"].AsInt == 1) { PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.skillDebuff = true; }
						if (value["is_SkillBuff_Follow"].AsInt == 1) { PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.isBulletSkillFollowPosition = true; }
						if (value["is_AOE_Rebuff"].AsInt == 1) { PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.isSkillAOEOnAndOff = true; }
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalAttackToCompanion = value["Pet_Plus_AttackDamage"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalReturnDamageToCompanion = value["Pet_Plus_Reflect"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetSubtractAttackToEnemy = value["Monster_MinusAttackDamage"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalAttackToCompanionDuration = value["Pet_Plus_AttackDamage_duration"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalReturnDamageToCompanionDuration = value["Pet_Plus_Reflect_duration"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetSubtractAttackToEnemyDuration = value["Monster_MinusAttackDamage_duration"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalAbsorbDamageToPlayer = value["Pet_Absorb_Player_TakenDamage"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetAdditionalAbsorbDamageToPlayerDuration = value["Pet_Absorb_Player_TakenDamage_duration"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetMovementSpeedLobby = value["Lobby_MovementSpeed"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.PetMovementSpeedTimescaleLobby = value["Lobby_TimeScale_MovementSpeed"].AsFloat;
						PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petPositionIndex = value["Starting_Point"].AsInt;
					}

					for (int i = 0; i < node["Companion_Inventory"]["CompanionAccessoryData"].Count; i++)
					{
						for (int j = 0; j < node["Companion_Inventory"]["CompanionAccessoryData"][i].Count; j++)
						{
							JSONNode SubData = node["Companion_Inventory"]["CompanionAccessoryData"][i][j];
							PetInventorySlot petInventorySlot = PetInventoryDataHandler.Instance.PetInventorySlotList.Find(x => x.PetItemData.itemID == SubData["CompanionID"].AsInt);
							AccessoryItem accItem = null;
							switch (SubData["InventoryAccessoryNum"].AsInt)
							{
								case 1: petInventorySlot.PetItemData.AmuletData = new AccessoryItem(); accItem = petInventorySlot.PetItemData.AmuletData; petInventorySlot.AmuletData = accItem;
									break;
								case 2: petInventorySlot.PetItemData.Ring1Data = new AccessoryItem(); accItem = petInventorySlot.PetItemData.Ring1Data; petInventorySlot.Ring1Data = accItem;
									break;
								case 3: petInventorySlot.PetItemData.Ring2Data = new AccessoryItem(); accItem = petInventorySlot.PetItemData.Ring2Data; petInventorySlot.Ring2Data = accItem;
									break;
							}

							accItem.AccessoryType = SubData["Accessory_Type"].AsInt;
							accItem.InventoryID = SubData["InventoryAccessoryID"].AsInt;
							accItem.ItemId = SubData["Equipment_ID"].AsInt;
							accItem.ItemName = SubData["AccessoryName"].ToString();
							accItem.Sell_Price = SubData["Accessory_SellPrice"].AsInt;
							accItem.ItemUpgradeLevel = SubData["UpgradeLevel"].AsInt;
							accItem.SetGrade((AccessoryItem.AccessoryGrade)(SubData["Rank"].AsInt + 1));
							accItem.ItemUpgradeExp = SubData["Current_EXP"].AsInt;
							accItem.RequiredLevel = SubData["Required_Accessory_Level"].AsInt;
							accItem.UpgradeTryCount = SubData["Option_Count"].AsInt;
							accItem.MainOption = new AccessoryItem.AccessoryOption(SubData["Default_Type"].AsInt, SubData["Default_Amount"].AsFloat, SubData["Accessory_Type"].AsInt, true);
							accItem.SubOptions = new AccessoryItem.AccessoryOption[SubData["SubOption_Count"].AsInt];

							int[] subType = null;
							float[] subValue = null;

							switch (accItem.SubOptions.Length)
							{
								case 1:
									subType = new int[] { SubData["Option1_Type"].AsInt };
									subValue = new float[] { SubData["Option1_Amount"].AsFloat };
									break;
								case 2:
									subType = new int[] { SubData["Option1_Type"].AsInt, SubData["Option2_Type"].AsInt };
									subValue = new float[] { SubData["Option1_Amount"].AsFloat, SubData["Option2_Amount"].AsFloat };
									break;
								case 3:
									subType = new int[] { SubData["Option1_Type"].AsInt, SubData["Option2_Type"].AsInt, SubData["Option3_Type"].AsInt };
									subValue = new float[] { SubData["Option1_Amount"].AsFloat, SubData["Option2_Amount"].AsFloat, SubData["Option3_Amount"].AsFloat };
									break;
							}

							for (int w = 0; w < accItem.SubOptions.Length; w++)
							{
								accItem.SubOptions[w] = new AccessoryItem.AccessoryOption(subType[w], subValue[w], SubData["Accessory_Type"].AsInt, false);
							}

							switch (SubData["InventoryAccessoryNum"].AsInt)
							{
								case 1: petInventorySlot.AmuletData = accItem;
									break;
								case 2: petInventorySlot.Ring1Data = accItem;
									break;
								case 3: petInventorySlot.Ring2Data = accItem;
									break;
							}

							int ret = PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.FindIndex(x => x.PetItemData.itemID == SubData["CompanionID"].AsInt);

							if (ret != -1)
							{
								PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[ret].PetItemData = petInventorySlot.PetItemData;

							}

						}
					}
					

					for (int petEquipCounter = 0; petEquipCounter < PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Count; petEquipCounter++)
                    {
                        if(PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[petEquipCounter]==null
                            || PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[petEquipCounter].PetItemData.petEquipStatusPVE != PetItem.PetEquipStatusPVE.EQUIPPED)
                        {
                            continue;
                        }
                        else
                        {
                            PetInventoryDataHandler.Instance.PetInventorySlotList.Find(x => x.PetItemData.itemID.Equals(PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[petEquipCounter].PetItemData.itemID)).PetItemData.petEquipStatusPVE = PetItem.PetEquipStatusPVE.EQUIPPED;
                        }
                    }
			

					// 로드가 끝났으면 초기화 해줌
					PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = true;
					PetInventoryDataHandler.Instance.SortPetDataHandler();
				}
				catch (Exception e)
				{
					return e;
				}

				return null;
			}, false, false));
		}

		public override IEnumerator LoadInventoryData(int inventoryType)
		{
			Debug.Log(inventoryType);
			if (inventoryType == (int)TableType.None)
			{ 
				yield break;
			}

			string _Url = GameInformation.Host
				+ GameInformation.customer
				+ GameInformation.Version
				+ GameInformation.PlayerDataBase
				+ GameInformation.Player_Inventory
				+ GameInformation.Inventory;
#if BLACK_DUST_DEV || BLACK_DUST_STG
			Debug.Log(_Url);
#endif

			WWWForm form = new WWWForm();
			form.AddField("uuid", GameInformation.UserUniqueID);
			form.AddField("inventoryType", inventoryType);

			WWWUtility _WWWUtility = new WWWUtility();


			yield return M.StartCoroutine(_WWWUtility.CreateWWW(_Url, form, (EchoData) =>
			{
				try
				{
					JSONNode node = JSON.Parse(EchoData);
					int retCode = node["Inventory"]["retCode"].AsInt;
					if (retCode < 1)
					{
						return new Exception(_WWWUtility.ErrorString(retCode));
					}

					if ((inventoryType&(int)TableType.Weapon) != (int)TableType.None)
					{
						retCode = WeaponSetting(node, true);
						if (retCode < 1)
							return new Exception(_WWWUtility.ErrorString(retCode));
					}

					if ((inventoryType & (int)TableType.Armor) != (int)TableType.None)
					{
						retCode = ArmorSetting(node, true);
						if (retCode < 1)
							return new Exception(_WWWUtility.ErrorString(retCode));
					}

					if ((inventoryType & (int)TableType.Accessory) != (int)TableType.None)
					{
						retCode = AccessorySetting(node, true);
						if (retCode < 1)
							return new Exception(_WWWUtility.ErrorString(retCode));
					}

					if ((inventoryType & (int)TableType.Item) != (int)TableType.None)
					{
						retCode = ItemSetting(node, true);
						if (retCode < 1)
							return new Exception(_WWWUtility.ErrorString(retCode));
					}

					if ((inventoryType & (int)TableType.Material) != (int)TableType.None)
					{
						retCode = MaterialSetting(node, true);
						if (retCode < 1)
							return new Exception(_WWWUtility.ErrorString(retCode));
					}

					if ((inventoryType & (int)TableType.Costume) != (int)TableType.None)
					{
						retCode = CostumeSetting(node, true);
						if (retCode < 1)
							return new Exception(_WWWUtility.ErrorString(retCode));
					}
				}
				catch (Exception e)
				{
					return e;
				}

				return null;

			}, false, false));
		}
	}
}
