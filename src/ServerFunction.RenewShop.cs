/*
 * Runs the item mall, inventory expansion and merchant requests for two Shop_Instance variants.
 * Each method posts a WWWForm to a backend script, reads the reply, and writes the results into
 * GameInformation, the inventory data handlers and any open screens. In renew_Shop, every request
 * goes through WWWUtility.CreateWWW with a callback that reads a retCode under a JSON key specific
 * to that call. A code below 1 either shows a known popup and returns null, or returns an
 * Exception built from ErrorString; success copies reply fields into shared state. OLDShop.Buy
 * instead posts with WWW directly and splits a '+'-separated text reply.
 */
using encode;
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public static partial class ServerFunction
{
	public partial class renew_Shop : Shop_Instance
	{
		/// <summary>
		/// Buys the companion in slotID. The callback records the outcome in two captured locals,
		/// and the coroutine reads them after it resumes. Only on success are the bought names and
		/// grades appended to the confirm-purchase screen, and the gem total replaced.
		/// </summary>
		public override IEnumerator BuyCompanion(int slotID)
		{
			string passcode = timerLoadingScreen.key_val;
			string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
			UIScreenManager.Instance.Show("LoadingWindowPanel2");
			string url = "https://www.game-backend.example/DatabasePhp/ItemMall_SP/Shop/renew_ItemMall_Buy_Companion.php";
			CEncryption encriptionObj = new CEncryption();
			WWWForm form = new WWWForm();
			form.AddField("idnum", GameInformation.UserIDRandNumber);
			form.AddField("uuid", GameInformation.UserUniqueID);
			// The slot ID is sent twice: as plain prodID and encoded with
			// CEncryption.EncryptionKey as encodeClient.
			form.AddField("encodeClient", encriptionObj.createEncode(CEncryption.EncryptionKey, slotID));
			form.AddField("prodID", slotID);
			WWWUtility wwwUtility = new WWWUtility();
			// These locals are captured by the callback below and read after the yield, which is
			// how the callback's result gets back into the coroutine.
			SimpleJSON.JSONNode response = null;
			bool isSucess = false;
			// Yielding the started coroutine suspends BuyCompanion until CreateWWW finishes, so
			// the checks after it see whatever the callback stored.
			yield return ServerFunction.StartCoroutine(wwwUtility.CreateWWW(url, form, delegate(string EchoData)
			{
				try
				{
					SimpleJSON.JSONNode node = SimpleJSON.JSON.Parse(EchoData);
					int retCode = node["buyCompanion"]["retCode"].AsInt;
					// A retCode of 0 or less is a refusal. For -16, -17 and -40 a popup is shown
					// and null is returned, so isSucess stays false and the rest of the method is
					// skipped without an exception.
					if (retCode < 1)
					{
						if (retCode == -16)
						{
							Error.GoldErrorPopup();
						}
						else if (retCode == -17)
						{
							Error.DiamondErrorPopup();
						}
						else if (retCode == -40)
						{
							UIScreenManager.Instance.Show("DynamicErrorPanel");
							DynamicErrorScreen errScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
							errScreen.InitializeMessage(Localization.Localize("Companion slots are full."));
						}
						else
						{
							// Any other refusal code goes back to CreateWWW as an Exception whose
							// message comes from ErrorString.
							return new Exception(wwwUtility.ErrorString(retCode));
						}
					}
					else
					{
						isSucess = true;
						response = node;
					}
					return null;
				}
				catch (Exception ex)
				{
					// A parse failure or a missing key inside the try is returned instead of
					// thrown, so it reaches CreateWWW the same way as a refusal.
					return ex;
				}
			}));
			// The loading panel closes with the answer, so a refusal's popup can be answered.
			LoadingWindowScreen loadingWindowPanel = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
			if (loadingWindowPanel != null)
			{
				loadingWindowPanel.OnBack();
			}
			// On any failure, including a handled popup, nothing below runs.
			if (!isSucess)
			{
				yield break;
			}
			ItemMallConfirmPurchaseScreen ItemMall = UIScreenManager.Instance.GetActiveScreen("ItemMallConfirmPurchasePanel") as ItemMallConfirmPurchaseScreen;
			PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = false;
			// A comma in dispName marks a multi-companion purchase. Names and grades are split on
			// commas and appended in matching order, so two names and two grades add two pairs.
			// int.Parse throws here, outside the callback's try, if any grade piece is not an
			// integer.
			if (response["buyCompanion"]["dispName"].ToString().Contains(","))
			{
				string[] petName = response["buyCompanion"]["dispName"].ToString().Split(',');
				string[] petGrade = response["buyCompanion"]["dispGrade"].ToString().Split(',');
				// Dia carries the new gem total, which replaces PlayerGem rather than being
				// subtracted locally.
				int playerGem = response["buyCompanion"]["Dia"].AsInt;
				GameInformation.PlayerGem = playerGem;
				ItemMall.Companion_Name.AddRange(petName);
				ItemMall.Companion_Grade.AddRange(Array.ConvertAll(petGrade, int.Parse));
			}
			else
			{
				// A single purchase reads its name and grade from the name and grade keys instead
				// of dispName and dispGrade.
				int playerGem = response["buyCompanion"]["Dia"].AsInt;
				GameInformation.PlayerGem = playerGem;
				ItemMall.Companion_Name.Add(response["buyCompanion"]["name"].ToString());
				ItemMall.Companion_Grade.Add(response["buyCompanion"]["grade"].AsInt);
			}
		}

		/// <summary>
		/// Returns the confirm-purchase screen to the idle angel animation, hides the circle
		/// animation and shows the open-all button. It then refreshes currency labels on the HUD
		/// for the current scene and on the item mall screen if that is open.
		/// </summary>
		private void Endinganimation()
		{
			ItemMallConfirmPurchaseScreen itemMall = UIScreenManager.Instance.GetActiveScreen("ItemMallConfirmPurchasePanel") as ItemMallConfirmPurchaseScreen;
			itemMall.midAngel.state.SetAnimation(0, "Angel Idle", true);
			itemMall.circleAnimation.gameObject.SetActive(false);
			itemMall.openAllButton.SetActive(true);
			ItemMallScreen newShopCharacter = UIScreenManager.Instance.GetActiveScreen("ItemMallPanel") as ItemMallScreen;
			// SceneName decides which HUD is refreshed: MinePanel in the mine scene, LobbyHUDPanel
			// everywhere else. A HUD that is not active is skipped.
			if (GameInformation.SceneName == "Mine")
			{
				MineHUDPanel mineHUDpanel = UIScreenManager.Instance.GetActiveScreen("MinePanel") as MineHUDPanel;
				if (mineHUDpanel != null)
				{
					mineHUDpanel.InitializeHUDLabels();
				}
			}
			else
			{
				LobbyHUDScreen lobbyHUD = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
				if (lobbyHUD != null)
				{
					lobbyHUD.InitializeHUDLabels();
				}
			}
			if (newShopCharacter != null)
			{
				newShopCharacter.InitializePlayerCurrency();
			}
		}

		/// <summary>
		/// Fetches the item mall list for the current user and hands the raw reply text to action.
		/// This happens only when retCode under itemMallDateList is 1 or more.
		/// </summary>
		public override IEnumerator InitializeItemMallData(Action<string> action)
		{
			string url = "https://www.game-backend.example/DatabasePhp/ItemMall_SP/Shop/renew_ItemMall_DataList.php";
			WWWForm form = new WWWForm();
			form.AddField("uuid", GameInformation.UserUniqueID);
			WWWUtility wwwUtility = new WWWUtility();
			yield return ServerFunction.StartCoroutine(wwwUtility.CreateWWW(url, form, delegate(string EchoData)
			{
				try
				{
					SimpleJSON.JSONNode node = SimpleJSON.JSON.Parse(EchoData);
					int retCode = node["itemMallDateList"]["retCode"].AsInt;
					if (retCode < 1)
					{
						return new Exception(wwwUtility.ErrorString(retCode));
					}
					// action receives the unparsed text, so the caller parses it again. On a
					// refusal or a parse failure, action is never called.
					action(EchoData);
					return null;
				}
				catch (Exception result)
				{
					return result;
				}
			}));
		}

		/// <summary>
		/// Buys one more inventory tab for the category given by inventoryType. In the switch
		/// below, 1 is weapons, 2 armor, 3 accessories, 4 items and materials, and 5 companions.
		/// Success reloads every inventory tab from the new unlock counts, refreshes the currency
		/// displays and shows a confirmation on DynamicErrorPanel.
		/// </summary>
		public override IEnumerator Expand(int inventoryType)
		{
			UIScreenManager.Instance.Show("LoadingWindowPanel2");
			string url = "https://www.game-backend.example/DatabasePhp/ItemMall_SP/Shop/renew_ItemMall_ExpandInventory.php";
			WWWForm form = new WWWForm();
			form.AddField("uuid", GameInformation.UserUniqueID);
			form.AddField("inventory", inventoryType);
			WWWUtility wwwUtility = new WWWUtility();
			yield return ServerFunction.StartCoroutine(wwwUtility.CreateWWW(url, form, delegate(string EchoData)
			{
				try
				{
					SimpleJSON.JSONNode node = SimpleJSON.JSON.Parse(EchoData);
					int retCode = node["expandInventory"]["retCode"].AsInt;
					if (retCode < 1)
					{
						// -17 shows the diamond popup and -116 shows the inventory popup; both
						// return null, so no state changes.
						if (retCode == -17)
						{
							Error.DiamondErrorPopup();
						}
						else if (retCode == -116)
						{
							Error.InventoryFull();
						}
						else
						{
							return new Exception(wwwUtility.ErrorString(retCode));
						}
					}
					else
					{
						LobbyHUDScreen lobbyHUD = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
						ItemMallScreen newShopCharacter = UIScreenManager.Instance.GetActiveScreen("ItemMallPanel") as ItemMallScreen;
						// The reply carries the unlocked count for every category, not just the
						// expanded one, and all six are copied. The Ally value goes into the
						// companion count.
						GameInformation.Weapon_UnlockInventory_Count = node["expandInventory"]["Weapon"].AsInt;
						GameInformation.Armor_UnlockInventory_Count = node["expandInventory"]["Armor"].AsInt;
						GameInformation.Consumables_UnlockInventory_Count = node["expandInventory"]["Consumables"].AsInt;
						GameInformation.Material_UnlockInventory_Count = node["expandInventory"]["Material"].AsInt;
						GameInformation.Accessory_UnlockInventory_Count = node["expandInventory"]["Accessory"].AsInt;
						GameInformation.Companion_UnlockInventory_Count = node["expandInventory"]["Ally"].AsInt;
						// Each tab is rebuilt from the counts just stored and its first-load flag
						// cleared afterwards. The counts must therefore be assigned before these
						// calls.
						InventoryDataHandler.Instance.InitializeWeaponTab();
						InventoryDataHandler.Instance.FirstLoadWeapon = false;
						InventoryDataHandler.Instance.InitializeArmorTab();
						InventoryDataHandler.Instance.InitializeArmorCostume();
						InventoryDataHandler.Instance.FirstLoadArmor = false;
						InventoryDataHandler.Instance.FirstLoadArmorCostume = false;
						PetInventoryDataHandler.Instance.InitializePetInventorySlot();
						PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = false;
						InventoryDataHandler.Instance.InitializeItemsTab();
						InventoryDataHandler.Instance.FirstLoadItem = false;
						InventoryDataHandler.Instance.InitializeMaterialTab();
						InventoryDataHandler.Instance.FirstLoadMaterial = false;
						InventoryDataHandler.Instance.InitializeAccessoryTab();
						InventoryDataHandler.Instance.FirstLoadAccessory = false;
						// Gold and Dia are the server's new totals and overwrite the local values.
						GameInformation.PlayerGold = node["expandInventory"]["Gold"].AsInt;
						GameInformation.PlayerGem = node["expandInventory"]["Dia"].AsInt;
						InventoryExpansionScreen inventotyExpansion = UIScreenManager.Instance.GetActiveScreen("InventoryExpansionPanel") as InventoryExpansionScreen;
						inventotyExpansion.OnBack();
						lobbyHUD.InitializeHUDLabels();
						if (newShopCharacter != null)
						{
							newShopCharacter.InitializePlayerCurrency();
						}
						BackScreen backPanel = UIScreenManager.Instance.GetActiveScreen("BackPanel") as BackScreen;
						if (backPanel != null)
						{
							backPanel.InitializePlayerCurrency();
						}
						// DynamicErrorPanel is reused here to show a success message rather than
						// an error.
						UIScreenManager.Instance.Show("DynamicErrorPanel");
						DynamicErrorScreen errScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
						InventorySystemScreen invenSystem = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
						string message = string.Empty;
						// Picks the localization key for the category's name and re-clicks that
						// category's tab if it is open, so the tab redraws with the new size. For
						// 4, the materials tab takes precedence over the items tab. 5 only sets
						// the key. Any other value leaves the key empty.
						switch (inventoryType)
						{
						case 1:
							message = "무기구";
							if (invenSystem != null && invenSystem.IsWeaponTabOpen)
							{
								invenSystem.OnWeaponTabButtonClick();
							}
							break;
						case 2:
							message = "방어구";
							if (invenSystem != null && invenSystem.IsArmorTabOpen)
							{
								invenSystem.OnArmorTabButtonClick();
							}
							break;
						case 5:
							message = "동료";
							break;
						case 4:
							message = "잡화";
							if (invenSystem != null && invenSystem.IsMaterialsTabOpen)
							{
								invenSystem.OnMaterialTabButtonClick();
							}
							else if (invenSystem != null && invenSystem.IsItemsTabOpen)
							{
								invenSystem.OnItemTabButtonClick();
							}
							break;
						case 3:
							message = "장신구";
							if (invenSystem != null && invenSystem.IsAccessoryTabOpen)
							{
								invenSystem.OnAccessoryTabButtonClick();
							}
							break;
						}
						// The message is the category name and the localized word for bag in
						// orange brackets, then a newline and the localized description. For 2 it
						// reads "[<armor key> <Bag>]" followed by the expansion text.
						errScreen.InitializeRichMessage(string.Format("<color=#FF6F00FF>[{0} {1}]</color>\n{2}", Localization.Localize(message), Localization.Localize("Bag"), Localization.Localize("Expands selected inventory space by one tab")));
						EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
						if (equipmentScreen != null)
						{
							// The equipment screen's player model is re-enabled only when Find
							// returns no active screen whose type name contains "Blacksmith".
							if (!UIScreenManager.Instance.GetActiveScreenList().Find((ActiveScreen x) => x.GetType().Name.Contains("Blacksmith")))
							{
								equipmentScreen.SpawnPlayer.gameObject.SetActive(true);
							}
						}
					}
					return null;
				}
				catch (Exception result)
				{
					return result;
				}
			}));
			// Closes the loading panel after the request finishes, whatever the reply was.
			LoadingWindowScreen loadingWindowPanel = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
			if (loadingWindowPanel != null)
			{
				loadingWindowPanel.OnBack();
			}
		}

		/// <summary>
		/// Requests stats for costumeName and, on success, writes the raw reply to EchoData.json
		/// through CustomUtility.FileSave.
		/// </summary>
		public override IEnumerator CostumeStats(string costumeName)
		{
			ItemMallConfirmPurchaseScreen itemMall = UIScreenManager.Instance.GetActiveScreen("ItemMallConfirmPurchasePanel") as ItemMallConfirmPurchaseScreen;
			UIScreenManager.Instance.Show("LoadingWindowPanel2");
			string url = "https://www.game-backend.example/DatabasePhp/ItemMall_SP/Shop/renew_ItemMall_GetCostumeStats.php";
			WWWForm form = new WWWForm();
			form.AddField("uuid", GameInformation.UserUniqueID);
			form.AddField("costumeName", costumeName);
			WWWUtility wwwUtility = new WWWUtility();
			yield return ServerFunction.StartCoroutine(wwwUtility.CreateWWW(url, form, delegate(string EchoData)
			{
				try
				{
					SimpleJSON.JSONNode node = SimpleJSON.JSON.Parse(EchoData);
					int retCode = node["getCostumeStats"]["retCode"].AsInt;
					if (retCode < 1)
					{
						return new Exception(wwwUtility.ErrorString(retCode));
					}
					// The loading panel is closed here only for a successful reply; a refusal or a
					// parse failure returns before reaching this.
					LoadingWindowScreen loadingWindowPanel2 = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
					if (loadingWindowPanel2 != null)
					{
						loadingWindowPanel2.OnBack();
					}
					CustomUtility.FileSave(EchoData, "EchoData.json");
					return null;
				}
				catch (Exception result)
				{
					return result;
				}
			}));
		}

		/// <summary>
		/// Loads the merchant's consumables into InitializeData.merchantList and sets
		/// m_bIsComplete_MerchantData, but only after a successful reply has been processed.
		/// </summary>
		public override IEnumerator InitializeMerchantData()
		{
			string url = "https://www.game-backend.example/DatabasePhp/Merchant/renew_Merchant_ItemList_Consumables.php";
			WWWForm form = new WWWForm();
			form.AddField("uuid", GameInformation.UserUniqueID);
			WWWUtility wwwUtility = new WWWUtility();
			yield return ServerFunction.StartCoroutine(wwwUtility.CreateWWW(url, form, delegate(string EchoData)
			{
				try
				{
					SimpleJSON.JSONNode node = SimpleJSON.JSON.Parse(EchoData);
					int retCode = node["potions"]["retCode"].AsInt;
					if (retCode < 1)
					{
						return new Exception(wwwUtility.ErrorString(retCode));
					}
					InitializeData.Instance.MerchantItemCount = 0;
					// Only entries whose Item_User is Player are copied, and each goes into the
					// slot with the same index as in the reply. For entries [Player, other,
					// Player], slots 0 and 2 are filled, slot 1 keeps its old contents, and
					// MerchantItemCount ends at 2. merchantList needs at least as many slots as
					// the reply has entries.
					for (int j = 0; j < node["potions"]["potions"].Count; j++)
					{
						SimpleJSON.JSONNode ItemUser = node["potions"]["potions"][j];
						if (ItemUser["Item_User"].ToString() == "Player")
						{
							InitializeData.Instance.MerchantItemCount++;
							InitializeData.Instance.merchantList[j].item.itemName = ItemUser["Equipment_Name"].ToString();
							InitializeData.Instance.merchantList[j].item.ItemDescription = ItemUser["Description"].ToString();
							InitializeData.Instance.merchantList[j].item.effectRate = ItemUser["Effect_Rate"].AsFloat;
							InitializeData.Instance.merchantList[j].item.itemMaxCooldown = ItemUser["Cooldown"].AsFloat;
							InitializeData.Instance.merchantList[j].item.itemPrice = ItemUser["Price"].AsInt;
							InitializeData.Instance.merchantList[j].item.itemID = ItemUser["Primary_key"].AsInt;
							// An Item_Type or Effect_Type string that matches no case leaves that
							// field at its previous value.
							switch (ItemUser["Item_Type"].ToString())
							{
							case "CONSUMEABLE":
								InitializeData.Instance.merchantList[j].item.itemType = Item.ItemType.CONSUMEABLE;
								break;
							case "MISC":
								InitializeData.Instance.merchantList[j].item.itemType = Item.ItemType.MISC;
								break;
							case "USEABLE":
								InitializeData.Instance.merchantList[j].item.itemType = Item.ItemType.USEABLE;
								break;
							}
							switch (ItemUser["Effect_Type"].ToString())
							{
							case "HPREGEN":
								InitializeData.Instance.merchantList[j].item.effectType = Item.EffectType.HPREGEN;
								break;
							case "MPREGEN":
								InitializeData.Instance.merchantList[j].item.effectType = Item.EffectType.MPREGEN;
								break;
							case "SPECIAL":
								InitializeData.Instance.merchantList[j].item.effectType = Item.EffectType.SPECIAL;
								break;
							}
						}
					}
					m_bIsComplete_MerchantData = true;
					return null;
				}
				catch (Exception result)
				{
					return result;
				}
			}));
		}

		/// <summary>
		/// Buys materialCount of materialID for gold. On success it replaces the gold total and
		/// refreshes the lobby HUD (or the mine HUD when there is no lobby HUD) and the back panel.
		/// </summary>
		public override IEnumerator BuyMaterials(int materialID, int materialCount)
		{
			string url = "https://www.game-backend.example/DatabasePhp/UpdatePlayerData_SP/Merchant/renew_Buy_Materials.php";
			WWWForm form = new WWWForm();
			CEncryption encriptionObj = new CEncryption();
			form.AddField("uuid", GameInformation.UserUniqueID);
			form.AddField("id", materialID);
			form.AddField("count", materialCount);
			// encodeClient encodes the sum of ID and count, so ID 12 with count 3 encodes 15.
			form.AddField("encodeClient", encriptionObj.createEncode(CEncryption.EncryptionKey, materialID + materialCount));
			WWWUtility wwwUtility = new WWWUtility();
			yield return ServerFunction.StartCoroutine(wwwUtility.CreateWWW(url, form, delegate(string EchoData)
			{
				try
				{
					SimpleJSON.JSONNode node = SimpleJSON.JSON.Parse(EchoData);
					int retCode = node["buyMaterials"]["retCode"].AsInt;
					if (retCode < 1)
					{
						// Only -16 has its own popup, the gold one; every other refusal becomes an
						// Exception.
						if (retCode == -16)
						{
							Error.GoldErrorPopup();
						}
						else
						{
							return new Exception(wwwUtility.ErrorString(retCode));
						}
					}
					else
					{
						int playerGold = node["buyMaterials"]["Gold"].AsInt;
						GameInformation.PlayerGold = playerGold;
						BackScreen backPanel = UIScreenManager.Instance.GetActiveScreen("BackPanel") as BackScreen;
						LobbyHUDScreen lobbyHUD = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
						MineHUDPanel mineHUD = UIScreenManager.Instance.GetActiveScreen("MinePanel") as MineHUDPanel;
						if (lobbyHUD != null)
						{
							lobbyHUD.InitializeHUDLabels();
						}
						else if (mineHUD != null)
						{
							mineHUD.InitializeHUDLabels();
						}
						backPanel.InitializePlayerCurrency();
						// Clearing FirstLoadMaterial follows the same pattern Expand uses after
						// rebuilding the materials tab.
						InventoryDataHandler.Instance.FirstLoadMaterial = false;
					}
					return null;
				}
				catch (Exception result)
				{
					return result;
				}
			}));
		}

		/// <summary>
		/// Buys PotionCount of PotionID for gold. Nothing is sent while DatabaseChecker reports
		/// that internet or server connections are stopped.
		/// </summary>
		public override IEnumerator BuyPotions(int PotionID, int PotionCount)
		{
			if (DatabaseChecker.Instance.IsStopConnectingToInternet || DatabaseChecker.Instance.IsStopConnectingToServer)
			{
				yield break;
			}
			// The loading panel is shown only when none is already active.
			if (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") == null)
			{
				UIScreenManager.Instance.Show("LoadingWindowPanel2");
			}
			WWWUtility wwwUtility = new WWWUtility();
			CEncryption encriptionObj = new CEncryption();
			string url = "https://www.game-backend.example/DatabasePhp/UpdatePlayerData_SP/Merchant/renew_Buy_Potions.php";
			WWWForm form = new WWWForm();
			form.AddField("uuid", GameInformation.UserUniqueID);
			form.AddField("id", PotionID);
			form.AddField("count", PotionCount);
			// Same sum encoding as BuyMaterials: ID 7 with count 2 encodes 9.
			form.AddField("encodeClient", encriptionObj.createEncode(CEncryption.EncryptionKey, PotionID + PotionCount));
			yield return ServerFunction.StartCoroutine(wwwUtility.CreateWWW(url, form, delegate(string EchoData)
			{
				try
				{
					SimpleJSON.JSONNode node = SimpleJSON.JSON.Parse(EchoData);
					int retCode = node["buyPotions"]["retCode"].AsInt;
					if (retCode < 1)
					{
						if (retCode == -16)
						{
							Error.GoldErrorPopup();
						}
						else
						{
							return new Exception(wwwUtility.ErrorString(retCode));
						}
					}
					else
					{
						int playerGold = node["buyPotions"]["Gold"].AsInt;
						GameInformation.PlayerGold = playerGold;
						BackScreen backPanel = UIScreenManager.Instance.GetActiveScreen("BackPanel") as BackScreen;
						LobbyHUDScreen lobbyHUD = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
						lobbyHUD.InitializeHUDLabels();
						backPanel.InitializePlayerCurrency();
						// Clears FirstLoadItem, the flag for the items tab, where BuyMaterials
						// clears the materials flag.
						InventoryDataHandler.Instance.FirstLoadItem = false;
					}
					return null;
				}
				catch (Exception result)
				{
					return result;
				}
			}));
			// The loading window shown above closes with the answer.
			LoadingWindowScreen loadingWindowPanel = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
			if (loadingWindowPanel != null)
			{
				loadingWindowPanel.OnBack();
			}
		}

		/// <summary>
		/// Loads the token merchant's list into InitializeData.merchantList. Unlike the consumables
		/// list, every entry is copied with no filter, and MerchantItemCount becomes the length of
		/// the list.
		/// </summary>
		public override IEnumerator InitializeMerchantTokenData()
		{
			string url = "https://www.game-backend.example/DatabasePhp/Merchant/renew_Merchant_ItemList_Token.php";
			WWWForm form = new WWWForm();
			form.AddField("uuid", GameInformation.UserUniqueID);
			WWWUtility wwwUtility = new WWWUtility();
			yield return ServerFunction.StartCoroutine(wwwUtility.CreateWWW(url, form, delegate(string EchoData)
			{
				try
				{
					SimpleJSON.JSONNode node = SimpleJSON.JSON.Parse(EchoData);
					int retCode = node["token"]["retCode"].AsInt;
					if (retCode < 1)
					{
						return new Exception(wwwUtility.ErrorString(retCode));
					}
					InitializeData.Instance.MerchantItemCount = 0;
					InitializeData.Instance.MerchantItemCount = node["token"]["itemList"].Count;
					for (int i = 0; i < node["token"]["itemList"].Count; i++)
					{
						SimpleJSON.JSONNode currentToken = node["token"]["itemList"][i];
						InitializeData.Instance.merchantList[i].item.itemName = currentToken["Equipment_Name"].ToString();
						InitializeData.Instance.merchantList[i].item.ItemDescription = currentToken["Description"].ToString();
						InitializeData.Instance.merchantList[i].item.itemPrice = currentToken["Price"].AsInt;
						// The item ID comes from Equipment_ID here, whereas the consumables list
						// uses Primary_key.
						InitializeData.Instance.merchantList[i].item.itemID = currentToken["Equipment_ID"].AsInt;
					}
					return null;
				}
				catch (Exception result)
				{
					return result;
				}
			}));
		}
	}

	public partial class OLDShop : Shop_Instance
	{
		public OLDShop()
		{
		}

		/// <summary>
		/// Buys through the older endpoint, which answers in plain text. It either sets gold, gems
		/// and stamina from the reply and refreshes the open screens, or shows a popup for a known
		/// failure code.
		/// </summary>
		public override IEnumerator Buy(int slotID, string prodID, string transactionID, int nItemCount)
		{
			string passcode = timerLoadingScreen.key_val;
			string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
			UIScreenManager.Instance.Show("LoadingWindowPanel2");
			string ItemMall_Buy_Url = "https://www.game-backend.example/DatabasePhp/ItemMall_SP/Shop/ItemMall_Buy.php";
			WWWForm ItemMall_Buy_Form = new WWWForm();
			ItemMall_Buy_Form.AddField("idnum", GameInformation.UserIDRandNumber);
			ItemMall_Buy_Form.AddField("chargen", GameInformation.CharacterPlayer);
			ItemMall_Buy_Form.AddField("codec", code);
			ItemMall_Buy_Form.AddField("prodid", slotID);
			ItemMall_Buy_Form.AddField("count", nItemCount);
			ItemMall_Buy_Form.AddField("emailID", GameInformation.emailID);
			ItemMall_Buy_Form.AddField("itemPurchased", prodID);
			ItemMall_Buy_Form.AddField("orderNumber", transactionID);
			ItemMall_Buy_Form.AddField("charName", GameInformation.FinalUsername);
			WWW ItemMall_Buy_post = new WWW(ItemMall_Buy_Url, ItemMall_Buy_Form);
			yield return ItemMall_Buy_post.Get;
			Debug.Log(ItemMall_Buy_post.text);
			// A transport error starts Buy again with the same arguments and waits for that run.
			// This run then ends without reaching the panel cleanup at the bottom.
			if (ItemMall_Buy_post.error != null)
			{
				Debug.Log("error buy : " + ItemMall_Buy_post.error);
				yield return ServerFunction.StartCoroutine(Buy(slotID, prodID, transactionID, nItemCount));
				yield break;
			}
			// Whole-text matches are checked before the split ones. A reply of exactly 3 shows the
			// database message, while a reply such as 3+x falls through to the gold popup further
			// down.
			if (ItemMall_Buy_post.text == "3")
			{
				UIScreenManager.Instance.Show("DynamicErrorPanel");
				DynamicErrorScreen errScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				errScreen.InitializeMessage("erro db");
			}
			else if (ItemMall_Buy_post.text == "4")
			{
				UIScreenManager.Instance.Show("DynamicErrorPanel");
				DynamicErrorScreen errScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				errScreen.InitializeMessage("error code");
			}
			else if (ItemMall_Buy_post.text.Split('+')[0] == "0")
			{
				if (ErrorCheck.EchoErrorCheck("E_0002", ItemMall_Buy_post.text.Split('+')))
				{
					yield break;
				}
				SoundManager.Instance.PlaySFX("BuySell");
				GameInformation.PlayerGold = int.Parse(ItemMall_Buy_post.text.Split('+')[1]);
				GameInformation.PlayerGem = int.Parse(ItemMall_Buy_post.text.Split('+')[2]);
				GameInformation.PlayerStamina = int.Parse(ItemMall_Buy_post.text.Split('+')[3]);
				LobbyHUDScreen LobbyHUD = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
				ItemMallScreen itemMallScreen = UIScreenManager.Instance.GetActiveScreen("ItemMallPanel") as ItemMallScreen;
				BackScreen backPanel = UIScreenManager.Instance.GetActiveScreen("BackPanel") as BackScreen;
				InventoryDataHandler.Instance.FirstLoadMaterial = false;
				InventorySystemScreen inventorySystem = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
				AccessoryUpgrade accessory = UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryUpgrade") as AccessoryUpgrade;
				// The materials tab is reloaded, and then the accessory tab clicked, when the
				// inventory screen has its materials tab open or when the accessory upgrade screen
				// is also active. The reload is awaited before the click.
				if ((inventorySystem != null && inventorySystem.IsMaterialsTabOpen) || (inventorySystem != null && accessory != null))
				{
					yield return ServerFunction.StartCoroutine(inventorySystem.InitializeMaterialsTab(false, false));
					inventorySystem.OnAccessoryTabButtonClick();
				}
				if (backPanel != null)
				{
					backPanel.InitializePlayerCurrency();
				}
				if (LobbyHUD != null)
				{
					LobbyHUD.InitializeHUDLabels();
				}
				if (itemMallScreen != null)
				{
					itemMallScreen.InitializePlayerCurrency();
					InventoryDataHandler.Instance.FirstLoadMaterial = false;
					InventoryDataHandler.Instance.FirstLoadArmorCostume = false;
				}
				NoGuildScreen noguild = UIScreenManager.Instance.GetActiveScreen("NoGuildPanel") as NoGuildScreen;
				if (noguild != null)
				{
					noguild.InitText();
				}
				GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();
				if (guildScreen != null)
				{
					guildScreen.OnInitialized();
				}
			}
			else if (ItemMall_Buy_post.text.Split('+')[0] == "3")
			{
				Error.GoldErrorPopup();
			}
			else if (ItemMall_Buy_post.text.Split('+')[0] == "4")
			{
				Error.DiamondErrorPopup();
			}
			else if (ItemMall_Buy_post.text.Split('+')[0] == "-41")
			{
				Error.InventoryNotEnough();
			}
			else if (ItemMall_Buy_post.text.Split('+')[0] == "-42")
			{
				Error.InventoryNotEnough();
			}
			// Every path that reaches this point force-hides the confirm-purchase panel and closes
			// the loading panel shown at the start.
			UIScreenManager.Instance.ForceHide("ItemMallConfirmPurchasePanel");
			LoadingWindowScreen loadingWindowPanel = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
			if (loadingWindowPanel != null)
			{
				loadingWindowPanel.OnBack();
			}
		}
	}
}
