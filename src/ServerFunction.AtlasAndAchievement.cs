/*
 * Loads character sprite atlases from asset bundles into GameInformation and provides two
 * achievement back ends that talk to the game server. GameInfor_AtlasSet picks the male, female or
 * sword bundle per equipment slot and writes either the local player's atlas fields or the Other*
 * fields for another player. RenewAchievement posts uuid-based forms through WWWUtility.CreateWWW,
 * whose callback parses a JSON reply, updates GameInformation and returns either null or an
 * Exception. OLDAchievement posts an id, gender and MD5 code directly and parses a plus-separated
 * text reply, restarting itself on a transport error. After a successful claim, both claim methods
 * refresh the lobby HUD, show the obtain panel and clear the inventory handlers' first-load flags
 * for every reward category the reward contains.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using System;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public static partial class ServerFunction
{
	/// <summary>
	/// Slot-state marker strings; fullSlot is public, so code outside ServerFunction can compare
	/// against it, while openSlot is only reachable from ServerFunction's own partial files.
	/// </summary>
	private static readonly string openSlot = "OPENED";
	public static readonly string fullSlot = "FULL";


	/// <summary>
	/// Assigns one atlas per equipment slot from the matching asset bundle, using the bundle
	/// version stored in GameInformation.bundleVersion. For the local player the body bundle is
	/// chosen from GameInformation.CharacterPlayer, and the gender argument is ignored. For another
	/// player it is chosen from gender. Only 0 and 1 are handled, so any other gender value loads
	/// the weapon atlas alone.
	/// </summary>
	private static void GameInfor_AtlasSet(bool isMyCharacter, int gender, string weapon, string shirt, string pants, string gloves, string boots, int hair, int face)
	{
		// The flag only decides which set of GameInformation fields is written; the bundle choice
		// and slot rules are the same in both branches.
		if(isMyCharacter) //for myself
		{			
			// A null or empty name skips the load, so the previously stored atlas for that slot
			// stays in place rather than being cleared.
			if(weapon != null && weapon != string.Empty)
			{
				GameInformation.SwordAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gamebackend.example/DatabasePhp/AssetBundles/NewVer3/swordatlasassetbundle", GameInformation.bundleVersion.Swordatlasassetbundle, weapon);
			}
			
			// Body atlases come from the male bundle when the code is 0 and from the female bundle
			// when it is 1. Shirt, pants, gloves and boots follow the same skip-if-empty rule as
			// the weapon.
			if(GameInformation.CharacterPlayer == 0) //MALE
			{
				if(shirt != null && shirt != string.Empty)
				{
					GameInformation.ShirtAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gamebackend.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle", GameInformation.bundleVersion.Maleatlasassetbundle, shirt);
				}
				
				if(pants != null && pants != string.Empty)
				{
					GameInformation.ShortAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gamebackend.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle", GameInformation.bundleVersion.Maleatlasassetbundle, pants);
				}
				
				if(gloves != null && gloves != string.Empty)
				{
					GameInformation.GlovestAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gamebackend.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle", GameInformation.bundleVersion.Maleatlasassetbundle, gloves);
				}
				
				if(boots != null && boots != string.Empty)
				{
					GameInformation.BootsAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gamebackend.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle", GameInformation.bundleVersion.Maleatlasassetbundle, boots);
				}
				
				// Hair and face have no emptiness check and are always reloaded. The asset name is
				// built from the index; for example, hair 3 becomes "MaleNormalHair 3" and face 0
				// becomes "MaleNormalFace 0".
				GameInformation.HairAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gamebackend.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle", GameInformation.bundleVersion.Maleatlasassetbundle, string.Format("MaleNormalHair {0}", hair));
				GameInformation.FaceAtlas  = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gamebackend.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle", GameInformation.bundleVersion.Maleatlasassetbundle, string.Format("MaleNormalFace {0}", face));
			}
			else if(GameInformation.CharacterPlayer == 1) //FEMALE
			{
				if(shirt != null && shirt != string.Empty)
				{
					GameInformation.ShirtAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gamebackend.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle", GameInformation.bundleVersion.Femaleatlasassetbundle, shirt);
				}
				
				if(pants != null && pants != string.Empty)
				{
					GameInformation.ShortAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gamebackend.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle", GameInformation.bundleVersion.Femaleatlasassetbundle, pants);
				}
				
				if(gloves != null && gloves != string.Empty)
				{
					GameInformation.GlovestAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gamebackend.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle", GameInformation.bundleVersion.Femaleatlasassetbundle, gloves);
				}
				
				if(boots != null && boots != string.Empty)
				{
					GameInformation.BootsAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gamebackend.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle", GameInformation.bundleVersion.Femaleatlasassetbundle, boots);
				}
				
				// The female names follow the same pattern with a different prefix; for example,
				// hair 2 becomes "FemaleNormalHair 2".
				GameInformation.HairAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gamebackend.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle", GameInformation.bundleVersion.Femaleatlasassetbundle, string.Format("FemaleNormalHair {0}", hair));
				GameInformation.FaceAtlas  = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gamebackend.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle", GameInformation.bundleVersion.Femaleatlasassetbundle, string.Format("FemaleNormalFace {0}", face));
			}
		}
		else //for other player
		{
			// The same slot rules as the local branch apply here, but results go into the Other*
			// fields, so loading another player's look leaves the local player's atlases
			// untouched.
			if(weapon != null && weapon != string.Empty)
			{
				GameInformation.OtherSwordAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gamebackend.example/DatabasePhp/AssetBundles/NewVer3/swordatlasassetbundle", GameInformation.bundleVersion.Swordatlasassetbundle, weapon);
			}
			
			// Gender here is the caller's value, not CharacterPlayer, so a female local player can
			// view a male character.
			if(gender == 0) //MALE
			{
				if(shirt != null && shirt != string.Empty)
				{
					GameInformation.OtherShirtAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gamebackend.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle", GameInformation.bundleVersion.Maleatlasassetbundle, shirt);
				}
				
				if(pants != null && pants != string.Empty)
				{
					GameInformation.OtherShortAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gamebackend.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle", GameInformation.bundleVersion.Maleatlasassetbundle, pants);
				}
				
				if(gloves != null && gloves != string.Empty)
				{
					GameInformation.OtherGlovestAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gamebackend.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle", GameInformation.bundleVersion.Maleatlasassetbundle, gloves);
				}
				
				if(boots != null && boots != string.Empty)
				{
					GameInformation.OtherBootsAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gamebackend.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle", GameInformation.bundleVersion.Maleatlasassetbundle, boots);
				}
				
				GameInformation.OtherHairAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gamebackend.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle", GameInformation.bundleVersion.Maleatlasassetbundle, string.Format("MaleNormalHair {0}", hair));
				GameInformation.OtherFaceAtlas  = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gamebackend.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle", GameInformation.bundleVersion.Maleatlasassetbundle, string.Format("MaleNormalFace {0}", face));
			}
			else if(gender == 1) //FEMALE
			{
				if(shirt != null && shirt != string.Empty)
				{
					GameInformation.OtherShirtAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gamebackend.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle", GameInformation.bundleVersion.Femaleatlasassetbundle, shirt);
				}
				
				if(pants != null && pants != string.Empty)
				{
					GameInformation.OtherShortAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gamebackend.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle", GameInformation.bundleVersion.Femaleatlasassetbundle, pants);
				}
				
				if(gloves != null && gloves != string.Empty)
				{
					GameInformation.OtherGlovestAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gamebackend.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle", GameInformation.bundleVersion.Femaleatlasassetbundle, gloves);
				}
				
				if(boots != null && boots != string.Empty)
				{
					GameInformation.OtherBootsAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gamebackend.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle", GameInformation.bundleVersion.Femaleatlasassetbundle, boots);
				}
				
				GameInformation.OtherHairAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gamebackend.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle", GameInformation.bundleVersion.Femaleatlasassetbundle, string.Format("FemaleNormalHair {0}", hair));
				GameInformation.OtherFaceAtlas  = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gamebackend.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle", GameInformation.bundleVersion.Femaleatlasassetbundle, string.Format("FemaleNormalFace {0}", face));
			}
		}
	}

	/// <summary>
	/// Achievement back end that identifies the player by GameInformation.UserUniqueID and reads
	/// JSON replies whose fields sit under one top-level key per endpoint.
	/// </summary>
	public class RenewAchievement : Achievement_Instance
    {
		public RenewAchievement()
		{

		}
		/// <summary>
		/// Posts the uuid and achievement id, waits for CreateWWW to finish, then applies the
		/// returned totals and updates the UI inside the callback.
		/// </summary>
		public override IEnumerator ClaimAchievement(int achievementID, int totalProgress, AchievementReward reward)
        {
			string url = "";
			url = "https://www.gamebackend.example/DatabasePhp/Achievement/Version3/renew_Character_ClaimAchievement.php";
			WWWForm form = new WWWForm();
			form.AddField("uuid", GameInformation.UserUniqueID);
			form.AddField("achievementid", achievementID);

			// Each call creates its own WWWUtility, and the callback uses that same instance to
			// turn a return code into an error string.
			WWWUtility web = new();

			// Yielding on the nested coroutine keeps this claim running until the request and its
			// callback have completed. Callers that yield on ClaimAchievement therefore see the
			// updated GameInformation afterwards.
			yield return StartCoroutine(
				web.CreateWWW(url, form, EchoData => {
					try
					{
						// Everything in the callback, including parsing and UI calls, is inside
						// the try. Any exception, such as a null screen reference, is returned to
						// CreateWWW instead of being thrown.
						var Ret = JSONNode.Parse(EchoData);
						int retCode = Ret["ClaimCharacterAchievement"]["retCode"].AsInt;
						// A return code below 1 means the claim failed. Codes -42 through -38 and
						// -144 get their own error handlers and then reach the final return null,
						// so no Exception is produced for them. Any other failing code, such as 0
						// or -1, becomes an Exception carrying web.ErrorString's text.
						if (retCode < 1)
						{
							switch (retCode)
							{
								case -42:
								case -41:
								case -40:
								case -39:
								case -38:
									Error.InventoryFull(retCode); //-42, -41, -40, -39, -38
									break;
								case -144:
									Error.NotAchievedClear(); //-144
									break;
								default:
									return new Exception(web.ErrorString(retCode));
							}
						}else
						{
							// The server sends totals rather than deltas, so these assignments
							// overwrite the stored values. For example, Gold 5200 sets PlayerGold
							// to 5200 whatever it held before.
							GameInformation.PlayerGold = Ret["ClaimCharacterAchievement"]["Gold"].AsInt;
							GameInformation.PlayerGem = Ret["ClaimCharacterAchievement"]["Gem"].AsInt;
							GameInformation.Expirience = Ret["ClaimCharacterAchievement"]["Exp"].AsInt;
							GameInformation.PlayerStamina = Ret["ClaimCharacterAchievement"]["Sta"].AsInt;

							// The as-cast yields null if the lobby HUD is not the active screen
							// under that name. The following call would then throw, and the catch
							// would return that exception after the currencies had already been
							// stored.
							LobbyHUDScreen LobbyHUD = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
							LobbyHUD.InitializeHUDLabels();
							LobbyHUD.InitializeEXPSlider();
							ObtainScreen obtain = UIScreenManager.Instance.Show("ObtainPanel") as ObtainScreen;
							// The obtain panel shows the reward object the caller passed in, not
							// anything read from the reply.
							obtain.InitializeReward(reward);

							// Each of the three reward slots is checked against the category, so
							// one claim can clear several flags. For example, a reward with type
							// WEAPON in slot one and ARMOR in slot three clears the weapon, armor
							// and armor-costume flags.
							if (reward.RewardTypeEnum == AchievementReward.RewardType.CONSUMABLES || reward.RewardTypeEnum2 == AchievementReward.RewardType2.CONSUMABLES
								|| reward.RewardTypeEnum3 == AchievementReward.RewardType3.CONSUMABLES)
							{
								InventoryDataHandler.Instance.FirstLoadItem = false;
							}

							if (reward.RewardTypeEnum == AchievementReward.RewardType.COMPANION || reward.RewardTypeEnum2 == AchievementReward.RewardType2.COMPANION
								|| reward.RewardTypeEnum3 == AchievementReward.RewardType3.COMPANION)
							{
								PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = false;
							}

							if (reward.RewardTypeEnum == AchievementReward.RewardType.MATERIAL || reward.RewardTypeEnum2 == AchievementReward.RewardType2.MATERIAL
								|| reward.RewardTypeEnum3 == AchievementReward.RewardType3.MATERIAL)
							{
								InventoryDataHandler.Instance.FirstLoadMaterial = false;
							}

							if (reward.RewardTypeEnum == AchievementReward.RewardType.WEAPON || reward.RewardTypeEnum2 == AchievementReward.RewardType2.WEAPON
								|| reward.RewardTypeEnum3 == AchievementReward.RewardType3.WEAPON)
							{
								InventoryDataHandler.Instance.FirstLoadWeapon = false;
							}

							if (reward.RewardTypeEnum == AchievementReward.RewardType.ARMOR || reward.RewardTypeEnum2 == AchievementReward.RewardType2.ARMOR
								|| reward.RewardTypeEnum3 == AchievementReward.RewardType3.ARMOR)
							{
								// Armor rewards clear two flags, so both the armor list and the
								// armor costume list are marked as not yet loaded.
								InventoryDataHandler.Instance.FirstLoadArmor = false;
								InventoryDataHandler.Instance.FirstLoadArmorCostume = false;
							}
							// The loading screen is dismissed only on the success path. The error
							// branches leave it to the error handlers.
							UIScreenManager.Instance.BackLoadingScreen(2);
						}
                        return null;

					}
					catch (Exception ex)
					{
						return ex;
					}
				}
			));
		}

        /// <summary>
        /// Sends the achievement update and stores PlayerGold from the JSON reply. The plain-text
        /// second post below the yield break is not sent.
        /// </summary>
        public override IEnumerator UpdateAchievementState(AchievementReward reward)
        {
			string Update_Achievement_State_URL = "https://www.gamebackend.example/DatabasePhp/Achievement/Update_Character_Achievement/renew_Update_Character_Achievement.php";
			WWWForm Update_Achievement_State_URL_Form = new WWWForm();
			Update_Achievement_State_URL_Form.AddField("uuid", GameInformation.UserUniqueID);
			Update_Achievement_State_URL_Form.AddField("achievementid", reward.AchievementID);

			WWWUtility web = new();
			yield return StartCoroutine(
				web.CreateWWW(Update_Achievement_State_URL, Update_Achievement_State_URL_Form,
					EchoData =>
					{
						try
						{
							var Ret = JSONNode.Parse(EchoData);
							// Only retCode is checked before PlayerGold is read. There are no
							// special codes here, so any value below 1 becomes an Exception built
							// from ErrorString.
							int retCode = Ret["UpdateCharacterAchievement"]["retCode"].AsInt;

							if (retCode < 1)
							{
								return new Exception(web.ErrorString(retCode));
							}

							// PlayerGold is overwritten with the server's total. The HUD is not
							// refreshed in this callback.
							GameInformation.PlayerGold = Ret["UpdateCharacterAchievement"]["PlayerGold"].AsInt;
							return null;
						}
						catch (Exception ex)
						{
							return ex;
						}
					}
				)
			);

			yield break;

			WWW Update_Achievement_State_post = new WWW(Update_Achievement_State_URL, Update_Achievement_State_URL_Form);

            if (Update_Achievement_State_post.error != null)
            {
				yield return StartCoroutine (UpdateAchievementState (reward));
				yield break;
			}else
            {
				LoadingWindowScreen LWScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
				if (LWScreen != null)
				{
					LWScreen.OnBack ();
				}

				if (Update_Achievement_State_post.text == "err")
				{
					yield break;
				}

				//Get Player Gold from Server
				GameInformation.PlayerGold = int.Parse (Update_Achievement_State_post.text);
				LobbyHUDScreen LobbyHUD = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
				if (LobbyHUD != null)
				{
					LobbyHUD.InitializeHUDLabels ();
				}
			}
		}

        /// <summary>
        /// Fetches the achievement list for one category, builds Achievement objects from it, and
        /// replaces Achievements.Achievements with the result. When isUnachievedTab is true,
        /// entries that are already complete are left out.
        /// </summary>
        public override IEnumerator GetAchievements(int category, bool isUnachievedTab)
        {
			string url = "https://www.gamebackend.example/DatabasePhp/Achievement/Version3/renew_Character_AchievementList.php";
			WWWForm form = new WWWForm();
			form.AddField("uuid", GameInformation.UserUniqueID);
			form.AddField("cat", category);
			WWWUtility web = new();

			yield return StartCoroutine(
				web.CreateWWW(url, form, EchoData => {
					try
					{
						// A failing retCode returns before the list is touched, so the previous
						// Achievements.Achievements list and the isAlreadyAchievement flag stay as
						// they were.
						var Ret = JSONNode.Parse(EchoData);
						if (Ret["CharacterAchievementList"]["retCode"].AsInt < 1)
						{
							return new Exception(web.ErrorString(Ret["CharacterAchievementList"]["retCode"].AsInt));
						}

						List<Achievement> pAchievementList = new List<Achievement>();
						// The list is rebuilt from scratch on each call, so entries from an
						// earlier category are not carried over.
						for (int i = 0; i < Ret["CharacterAchievementList"]["AchievementList"].Count; i++)
						{
							JSONNode data = Ret["CharacterAchievementList"]["AchievementList"][i];
							// Filtering uses the server's Perc field, not the counts. For example,
							// an entry with Perc 100 is skipped on the unachieved tab, while Perc
							// 99 is kept even if its count already reaches the required count.
							if (isUnachievedTab && data["Perc"].AsInt == 100)
							{
								continue;
							}

							// Total and current progress both read Achievement_COUNTING_CURRENT,
							// so they start equal, and only current progress is clamped below. For
							// each of the three reward slots, a missing key compares equal to null
							// in SimpleJSON and becomes an empty string.
							Achievement achievement = new Achievement()
							{
								achievementID = data["AchievementID"].AsInt,
								achievementName = Localization.Localize(data["AchievementName"].ToString()),
								achievementDescription = Localization.Localize(data["AchievementDescription"].ToString()),
								achievementType = data["AchievementType"].AsInt,
								achievementTotalProgress = data["Achievement_COUNTING_CURRENT"].AsInt, //Requires Counting Data
								achievementCurProgress = data["Achievement_COUNTING_CURRENT"].AsInt, //Requires Counting Data
								achievementMaxProgress = data["AchievementRequiredCount"].AsInt,
								achievementState = data["AchievementState"].AsInt,
								achievementRewardType = data["AchievementRewardType"] == null ? string.Empty : data["AchievementRewardType"].ToString(),
								achievementRewardName = data["AchievementEquipmentReward"] == null ? string.Empty : data["AchievementEquipmentReward"].ToString(),
								achievementRewardValue = data["AchievementRewardValue"] == null ? string.Empty : data["AchievementRewardValue"].ToString(),
								achievementRewardStar = data["AchievementEquipmentStar"] == null ? string.Empty : data["AchievementEquipmentStar"].ToString(),
								achievementRewardReqLevel = data["AchievementEquipmentReqLevel"] == null ? string.Empty : data["AchievementEquipmentReqLevel"].ToString(),
								achievementRewardType2 = data["AchievementRewardType2"] == null ? string.Empty : data["AchievementRewardType2"].ToString(),
								achievementRewardName2 = data["AchievementEquipmentReward2"] == null ? string.Empty : data["AchievementEquipmentReward2"].ToString(),
								achievementRewardValue2 = data["AchievementRewardValue2"] == null ? string.Empty : data["AchievementRewardValue2"].ToString(),
								achievementRewardStar2 = data["AchievementEquipmentStar2"] == null ? string.Empty : data["AchievementEquipmentStar2"].ToString(),
								achievementRewardReqLevel2 = data["AchievementEquipmentReqLevel2"] == null ? string.Empty : data["AchievementEquipmentReqLevel2"].ToString(),
								achievementRewardType3 = data["AchievementRewardType3"] == null ? string.Empty : data["AchievementRewardType3"].ToString(),
								achievementRewardName3 = data["AchievementEquipmentReward3"] == null ? string.Empty : data["AchievementEquipmentReward3"].ToString(),
								achievementRewardValue3 = data["AchievementRewardValue3"] == null ? string.Empty : data["AchievementRewardValue3"].ToString(),
								achievementRewardStar3 = data["AchievementEquipmentStar3"] == null ? string.Empty : data["AchievementEquipmentStar3"].ToString(),
								achievementRewardReqLevel3 = data["AchievementEquipmentReqLevel3"] == null ? string.Empty : data["AchievementEquipmentReqLevel3"].ToString(),
							};
							// Clamping and state promotion apply only outside the unachieved tab.
							// There, current progress and state keep the server's values, and
							// current progress may exceed the maximum.
							if (!isUnachievedTab)
							{
								// For example, current 12 with maximum 10 becomes 10, so progress
								// displays never run past full.
								if (achievement.achievementCurProgress > achievement.achievementMaxProgress)
								{
									achievement.achievementCurProgress = achievement.achievementMaxProgress;
								}
							
								// State 0 with current progress at or above the maximum is
								// promoted to 1 locally. For example, 10 of 10 with state 0
								// becomes state 1 without any server call, while other states are
								// kept as sent.
								if (achievement.achievementState == 0 && achievement.achievementCurProgress >= achievement.achievementMaxProgress)
								{
									achievement.achievementState = 1;
								}
							}
							pAchievementList.Add(achievement);
						}
						// The new list is published before any screens are closed. A failure while
						// closing screens is still returned as an exception, but the list is
						// already replaced.
						Achievements.Achievements = pAchievementList;

						// The loading window and obtain panel are closed only if they are
						// currently active. Either may already be gone, which is why each is
						// null-checked.
						LoadingWindowScreen LWScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
						if (LWScreen != null)
						{
							LWScreen.OnBack();
						}

						ObtainScreen Obtain = UIScreenManager.Instance.GetActiveScreen("ObtainPanel") as ObtainScreen;

						if (Obtain != null)
						{
							Obtain.OnBack();
						}

						// This flag is set only after a successful parse and list assignment, so
						// it stays unchanged when the server reports an error.
						GameInformation.isAlreadyAchievement = true;
						return null;
					}
					catch (Exception ex)
					{
						return ex;
					}
				})
			);
		}
    }

	public partial class OLDAchievement : Achievement_Instance
    {
		/// <summary>
		/// Achievement back end that identifies the player by UserIDRandNumber plus character
		/// gender and expects plain-text replies.
		/// </summary>
		public OLDAchievement()
		{

		}

		/// <summary>
		/// Sends a claim and interprets a text reply. The reply is "err", "error", or a
		/// plus-separated list whose first field is a status code and whose next four fields are
		/// gold, gem, experience and stamina.
		/// </summary>
		public override IEnumerator ClaimAchievement(int achievementID, int totalProgress, AchievementReward reward)
        {
			string Claim_Achievement_URL = "https://www.gamebackend.example/DatabasePhp/Achievement/Version3/Character_ClaimAchievement.php";
			
			WWWForm Claim_Achievement_Form = new WWWForm();
			Claim_Achievement_Form.AddField("idnum", GameInformation.UserIDRandNumber);
			Claim_Achievement_Form.AddField("chargen", GameInformation.CharacterPlayer);
			string passcode = timerLoadingScreen.key_val;
			// The check code is the MD5 of the id, gender and passcode joined as strings with no
			// separator. For example, id 123 and gender 1 hash "1231" followed by the passcode.
			// The server must compute the same value for the claim to be accepted.
			Claim_Achievement_Form.AddField("codec", GameInformation.Md5Sum(GameInformation.UserIDRandNumber.ToString() + GameInformation.CharacterPlayer.ToString() + passcode));
			Claim_Achievement_Form.AddField("achievementid", achievementID);
			
			WWW Claim_Achievement_post = new WWW(Claim_Achievement_URL, Claim_Achievement_Form);
			// Yielding on Get suspends the coroutine until the request finishes, so error and text
			// can be read afterwards.
			yield return Claim_Achievement_post.Get;
			
			// On a transport error, the claim is resent by starting a new ClaimAchievement with
			// the same arguments and waiting for it. This repeats for as long as error stays
			// non-null, and this instance does nothing further after the nested call returns.
			if (Claim_Achievement_post.error != null)
			{
				yield return StartCoroutine(ClaimAchievement(achievementID, totalProgress, reward));
			}
			else
			{
				// The loading window is closed before the reply is examined, so it is gone on
				// every non-transport outcome, including the text error replies.
				LoadingWindowScreen LWScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
				if (LWScreen != null)
				{
					LWScreen.OnBack ();
				}
				
				// The two literal error replies show a message and skip the rest of the else, so
				// no currencies, HUD or flags change.
				if (Claim_Achievement_post.text == "err")
				{
					UIScreenManager.Instance.Show("DynamicErrorPanel");
					DynamicErrorScreen DEPScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
					DEPScreen.InitializeMessage("Invalid Code");
				}
				else if (Claim_Achievement_post.text == "error")
				{
					UIScreenManager.Instance.Show("DynamicErrorPanel");
					DynamicErrorScreen DEPScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
					DEPScreen.InitializeMessage("Data Error");
				}
				else
				{
					// A status of 0 means success, and fields 1 through 4 are stored only when
					// non-zero. For example, "0+5000+20+0+30" sets gold to 5000, gem to 20 and
					// stamina to 30, and leaves experience unchanged. A reply with fewer than five
					// fields makes the later Split indexing throw.
					if (int.Parse(Claim_Achievement_post.text.Split('+')[0]) == 0)
					{
						if (int.Parse(Claim_Achievement_post.text.Split('+')[1]) != 0)
						{
							GameInformation.PlayerGold = int.Parse(Claim_Achievement_post.text.Split('+')[1]);
						}
						
						if (int.Parse(Claim_Achievement_post.text.Split('+')[2]) != 0)
						{
							GameInformation.PlayerGem = int.Parse(Claim_Achievement_post.text.Split('+')[2]);
						}
						
						if (int.Parse(Claim_Achievement_post.text.Split('+')[3]) != 0)
						{
							GameInformation.Expirience = int.Parse(Claim_Achievement_post.text.Split('+')[3]);
						}
						
						if (int.Parse(Claim_Achievement_post.text.Split('+')[4]) != 0)
						{
							GameInformation.PlayerStamina = int.Parse(Claim_Achievement_post.text.Split('+')[4]);
						}
					}
					else
					{
						// Status 1 reports a full companion inventory, and statuses 2 through 5
						// report a full general inventory. Each ends the coroutine before the HUD
						// or reward display is touched. A status outside 0 to 5, such as 6,
						// matches no branch, falls through to the HUD refresh and reward display,
						// and leaves the currencies unchanged.
						if (int.Parse(Claim_Achievement_post.text.Split('+')[0]) == 1)
						{
							UIScreenManager.Instance.Show("DynamicErrorPanel");
							DynamicErrorScreen DEPScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
							DEPScreen.InitializeMessage("Companion Inventory is full. Achievement reward cannot be claimed.");
							yield break;
						}
						else if (int.Parse(Claim_Achievement_post.text.Split('+')[0]) == 2)
						{
							UIScreenManager.Instance.Show("DynamicErrorPanel");
							DynamicErrorScreen DEPScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
							DEPScreen.InitializeMessage("Inventory is full. Achievement reward cannot be claimed.");
							yield break;
						}
						else if (int.Parse(Claim_Achievement_post.text.Split('+')[0]) == 3)
						{
							UIScreenManager.Instance.Show("DynamicErrorPanel");
							DynamicErrorScreen DEPScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
							DEPScreen.InitializeMessage("Inventory is full. Achievement reward cannot be claimed.");
							yield break;
						}
						else if (int.Parse(Claim_Achievement_post.text.Split('+')[0]) == 4)
						{
							UIScreenManager.Instance.Show("DynamicErrorPanel");
							DynamicErrorScreen DEPScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
							DEPScreen.InitializeMessage("Inventory is full. Achievement reward cannot be claimed.");
							yield break;
						}
						else if (int.Parse(Claim_Achievement_post.text.Split('+')[0]) == 5)
						{
							UIScreenManager.Instance.Show("DynamicErrorPanel");
							DynamicErrorScreen DEPScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
							DEPScreen.InitializeMessage("Inventory is full. Achievement reward cannot be claimed.");
							yield break;
						}
					}
					
					// This point is reached after status 0, or after a status with no matching
					// branch. LobbyHUD is not null-checked here, so an inactive lobby panel
					// throws.
					LobbyHUDScreen LobbyHUD = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
					LobbyHUD.InitializeHUDLabels();
					LobbyHUD.InitializeEXPSlider();
					ObtainScreen obtain = UIScreenManager.Instance.Show("ObtainPanel") as ObtainScreen;
					obtain.InitializeReward(reward);

					// These flags are cleared exactly as in RenewAchievement: each matching reward
					// slot clears its category's first-load flag, and armor clears both the armor
					// and costume flags.
					if (reward.RewardTypeEnum == AchievementReward.RewardType.CONSUMABLES || reward.RewardTypeEnum2 == AchievementReward.RewardType2.CONSUMABLES
						|| reward.RewardTypeEnum3 == AchievementReward.RewardType3.CONSUMABLES)
					{
						InventoryDataHandler.Instance.FirstLoadItem = false;
					}

					if (reward.RewardTypeEnum == AchievementReward.RewardType.COMPANION || reward.RewardTypeEnum2 == AchievementReward.RewardType2.COMPANION
						|| reward.RewardTypeEnum3 == AchievementReward.RewardType3.COMPANION)
					{
						PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = false;
					}

					if (reward.RewardTypeEnum == AchievementReward.RewardType.MATERIAL || reward.RewardTypeEnum2 == AchievementReward.RewardType2.MATERIAL
						|| reward.RewardTypeEnum3 == AchievementReward.RewardType3.MATERIAL)
					{
						InventoryDataHandler.Instance.FirstLoadMaterial = false;
					}

					if (reward.RewardTypeEnum == AchievementReward.RewardType.WEAPON || reward.RewardTypeEnum2 == AchievementReward.RewardType2.WEAPON
						|| reward.RewardTypeEnum3 == AchievementReward.RewardType3.WEAPON)
					{
						InventoryDataHandler.Instance.FirstLoadWeapon = false;
					}

					if (reward.RewardTypeEnum == AchievementReward.RewardType.ARMOR || reward.RewardTypeEnum2 == AchievementReward.RewardType2.ARMOR
						|| reward.RewardTypeEnum3 == AchievementReward.RewardType3.ARMOR)
					{
						InventoryDataHandler.Instance.FirstLoadArmor = false;
						InventoryDataHandler.Instance.FirstLoadArmorCostume = false;
					}
				}
			}
		}
	}
}
