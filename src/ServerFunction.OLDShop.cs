/*
 * Sends shop and merchant requests to the game server and applies the plain-text replies to the
 * player's state and the active UI screens. Each request is a form carrying the user id number,
 * the character and a "codec" hash of those two joined with timerLoadingScreen.key_val, and it is
 * awaited inside a coroutine. In all but CostumeStats, a transport error makes the method start
 * itself again with the same arguments and wait for that run. Short fixed replies signal failure
 * cases. Other replies are split on separator characters into fields that update GameInformation,
 * InventoryDataHandler, InitializeData or screens found through UIScreenManager.
 */
using System;
using System.Xml; // XML Parser
using System.Xml.Serialization; // XML Serializer
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;

using Photon;
using ExitGames.Client.Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Firebase;
using Firebase.Messaging;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public static partial class ServerFunction
{		
	public partial class OLDShop : Shop_Instance
	{			
		/// <summary>
		/// Buys a companion for shop slot slotID and, on success, appends the returned companion
		/// names and grades to the confirm-purchase screen's lists and sets the gem balance from
		/// the reply. The screen is looked up before the request, so it is the one that was active
		/// when the coroutine started.
		/// </summary>
		public override IEnumerator BuyCompanion(int slotID)
		{	
			ItemMallConfirmPurchaseScreen shop = UIScreenManager.Instance.GetActiveScreen ("ItemMallConfirmPurchasePanel") as ItemMallConfirmPurchaseScreen;
			
			string passcode = timerLoadingScreen.key_val;
			// The codec value is Md5Sum of the user id number, the character value and key_val
			// concatenated as strings; for id "123", character 2 and key "k" the input is "1232k".
			// It is rebuilt on every retry, so a changed key_val is picked up.
			string code = GameInformation.Md5Sum (GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString () + passcode);
			
			UIScreenManager.Instance.Show ("LoadingWindowPanel2");

			string ItemMall_Buy_Url = "https://www.gameserver.example/DatabasePhp/ItemMall_SP/Shop/ItemMall_Buy_Companion.php";
				
			WWWForm ItemMall_Buy_Form = new WWWForm ();
			ItemMall_Buy_Form.AddField ("idnum", GameInformation.UserIDRandNumber);
			ItemMall_Buy_Form.AddField ("chargen", GameInformation.CharacterPlayer);
			ItemMall_Buy_Form.AddField ("codec", code);
			ItemMall_Buy_Form.AddField ("prodID", slotID);
			
			WWW ItemMall_Buy_post = new WWW (ItemMall_Buy_Url, ItemMall_Buy_Form);
			// Yielding the request's Get suspends the coroutine until a reply or error arrives;
			// nothing below runs before then.
			yield return ItemMall_Buy_post.Get;
			if (ItemMall_Buy_post.error != null) 
			{
				Debug.Log ("error buy : " + ItemMall_Buy_post.error);
				// A transport error starts a fresh BuyCompanion with the same slot and waits for
				// it, repeating until one attempt gets a reply; that run calls Show on
				// LoadingWindowPanel2 again.
				yield return StartCoroutine (BuyCompanion (slotID));
			} 
			else 
			{
				// The loading window is closed only after a reply arrives, before the reply is
				// interpreted.
				LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen ("LoadingWindowPanel2") as LoadingWindowScreen;
				if (loadingWindowScreen != null)
				{
					loadingWindowScreen.OnBack ();
				}
				
				// Replies "err", "notnuff", "notpet" and "lesslot" are failure codes that each
				// open a message or popup and change no state.
				if (ItemMall_Buy_post.text == "err")
				{
					UIScreenManager.Instance.Show ("DynamicErrorPanel");
					DynamicErrorScreen DynamicError = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen ("DynamicErrorPanel");
					DynamicError.InitializeMessage ("erro db");
				} 
				else if(ItemMall_Buy_post.text == "notnuff") 
				{
					ServerFunction.Error.DiamondErrorPopup ();
				}
				else if(ItemMall_Buy_post.text == "notpet") 
				{
					UIScreenManager.Instance.Show ("DynamicErrorPanel");
					DynamicErrorScreen DynamicError = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen ("DynamicErrorPanel");
					DynamicError.InitializeMessage ("Wrong Shop");
				} 
				else if(ItemMall_Buy_post.text == "lesslot")
				{
					UIScreenManager.Instance.Show ("DynamicErrorPanel");
					DynamicErrorScreen DynamicError = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen ("DynamicErrorPanel");
					DynamicError.InitializeMessage (Localization.Localize("Companion slots are full."));
				} 
				else 
				{
					// Set before parsing, so it is cleared even if the parse below throws.
					PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = false;
					
					
					// A success reply has three '+'-separated parts: comma-separated names,
					// comma-separated integer grades and the new gem total. For "Fox,Owl+3,1+450",
					// Companion_Name gains Fox and Owl, Companion_Grade gains 3 and 1, and
					// PlayerGem becomes 450. Names and grades are matched by position.
					string[] PURCHASED_COMPANION_DATA = ItemMall_Buy_post.text.Split ('+');
					string[] PURCHASED_COMPANION_NAME = PURCHASED_COMPANION_DATA [0].Split (',');
					string[] PURCHASED_COMPANION_GRADE = PURCHASED_COMPANION_DATA [1].Split (',');
					int NEW_DIAMOND = int.Parse (PURCHASED_COMPANION_DATA [2]);
					
					// The server's total replaces the local gem count; no price is subtracted on
					// the client.
					GameInformation.PlayerGem = NEW_DIAMOND;
					
					
					shop.Companion_Name.AddRange (PURCHASED_COMPANION_NAME);
					shop.Companion_Grade.AddRange (Array.ConvertAll (PURCHASED_COMPANION_GRADE, int.Parse));
				}
			}
		}
		
		/// <summary>
		/// Fetches the item mall data list and hands the raw reply string to action, so the
		/// callback does all the parsing. A reply of "2" is only logged, and action is not called.
		/// </summary>
		public override IEnumerator InitializeItemMallData(System.Action<string> action)
		{
			string passcode = timerLoadingScreen.key_val;
			string code = GameInformation.Md5Sum (GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString () + passcode);
			Debug.Log ("InitializeItemMallData()");
			
			string ItemMall_Url = "https://www.gameserver.example/DatabasePhp/ItemMall_SP/Shop/ItemMall_DataList.php";
			
			WWWForm ItemMall_Form = new WWWForm ();
			ItemMall_Form.AddField ("idnum", GameInformation.UserIDRandNumber);
			ItemMall_Form.AddField ("chargen", GameInformation.CharacterPlayer);
			ItemMall_Form.AddField ("codec", code);
			
			WWW ItemMall_post = new WWW (ItemMall_Url, ItemMall_Form);
			yield return ItemMall_post.Get;

			if (ItemMall_post.error != null) 
			{
				Debug.Log ("error getting itemmall data: " + ItemMall_post.error);
				// On a transport error the method reruns itself with the same callback and waits;
				// only the run that gets a reply calls action, so the chain calls it at most once.
				yield return StartCoroutine (InitializeItemMallData (action));
			} 
			else 
			{
				if (ItemMall_post.text == "2") 
				{
					Debug.Log ("code error");
				} 
				else 
				{
					action (ItemMall_post.text);
				}
			}
		}
		
		/// <summary>
		/// Buys one more inventory tab for inventoryType. On success it reloads all unlock counts,
		/// gold and gems from the reply, re-runs the Initialize call of each inventory tab and
		/// shows a message naming the expanded bag.
		/// </summary>
		public override IEnumerator Expand(int inventoryType)
		{
			UIScreenManager.Instance.Show ("LoadingWindowPanel2");
			
			string code = GameInformation.Md5Sum (GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString () 
				+ timerLoadingScreen.key_val);
			
			string Expand_Inventory_Url = "https://www.gameserver.example/DatabasePhp/ItemMall_SP/Shop/ItemMall_ExpandInventory.php";
			
			WWWForm Expand_Inventory_Form = new WWWForm ();
			Expand_Inventory_Form.AddField ("idnum", GameInformation.UserIDRandNumber);
			Expand_Inventory_Form.AddField ("chargen", GameInformation.CharacterPlayer);
			Expand_Inventory_Form.AddField ("codec", code);
			Expand_Inventory_Form.AddField ("ventory", inventoryType);
			
			WWW Expand_Inventory_post = new WWW (Expand_Inventory_Url, Expand_Inventory_Form);
			yield return Expand_Inventory_post.Get;
			Debug.Log ("this is the 0 #" + Expand_Inventory_post.text);
			if (Expand_Inventory_post.error != null) 
			{
				yield return StartCoroutine (Expand (inventoryType));
			} 
			else 
			{
				// ForceHide closes the loading window on any reply, including the failure codes
				// below.
				UIScreenManager.Instance.ForceHide ("LoadingWindowPanel2");
				
				// "2", "3" and "4" are failure codes that are only logged; no balance or count
				// changes.
				if (Expand_Inventory_post.text == "2") 
				{
					Debug.Log ("Error Query");
				} 
				else if (Expand_Inventory_post.text == "3") 
				{
					Debug.Log ("Rollback");
				} 
				else if (Expand_Inventory_post.text == "4") 
				{
					Debug.Log ("Code Error");
				} 
				else 
				{
					// Other replies are '#'-separated. Field 0 is "0" when the player lacks
					// diamonds, which shows the diamond popup and closes the expansion panel. "1"
					// means success: fields 1 to 6 are the unlock counts for weapon, armor,
					// consumables, material, accessory and companion, 7 is gold and 8 is gems. For
					// "1#3#2#2#2#2#2#900#40", the weapon count becomes 3 and gems 40. Any other
					// field-0 value does nothing.
					string[] DATA_TOTAL = Expand_Inventory_post.text.Split ('#');
					
					if (DATA_TOTAL [0] == "0") 
					{
						ServerFunction.Error.DiamondErrorPopup ();
						UIScreenManager.Instance.ForceHide ("InventoryExpansionPanel");
					} 
					else if (DATA_TOTAL [0] == "1") 
					{
						LobbyHUDScreen lobbyHUD = UIScreenManager.Instance.GetActiveScreen ("LobbyHUDPanel") as LobbyHUDScreen;
						ItemMallScreen itemMall = UIScreenManager.Instance.GetActiveScreen ("ItemMallPanel") as ItemMallScreen;
						
						//Load Updated Inventory slot row product count
						GameInformation.Weapon_UnlockInventory_Count = int.Parse (DATA_TOTAL [1]);
						GameInformation.Armor_UnlockInventory_Count = int.Parse (DATA_TOTAL [2]);
						GameInformation.Consumables_UnlockInventory_Count = int.Parse (DATA_TOTAL [3]);
						GameInformation.Material_UnlockInventory_Count = int.Parse (DATA_TOTAL [4]);
						GameInformation.Accessory_UnlockInventory_Count = int.Parse (DATA_TOTAL [5]);
						GameInformation.Companion_UnlockInventory_Count = int.Parse (DATA_TOTAL [6]);
						
						// Each tab is initialized and its first-load flag cleared, whichever
						// inventoryType was expanded.
						InventoryDataHandler.Instance.InitializeWeaponTab ();
						InventoryDataHandler.Instance.FirstLoadWeapon = false;
						
						InventoryDataHandler.Instance.InitializeArmorTab ();
						InventoryDataHandler.Instance.InitializeArmorCostume ();
						InventoryDataHandler.Instance.FirstLoadArmor = false;
						InventoryDataHandler.Instance.FirstLoadArmorCostume = false;
						
						PetInventoryDataHandler.Instance.InitializePetInventorySlot ();
						PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = false;
						
						InventoryDataHandler.Instance.InitializeItemsTab ();
						InventoryDataHandler.Instance.FirstLoadItem = false;
						
						InventoryDataHandler.Instance.InitializeMaterialTab ();
						InventoryDataHandler.Instance.FirstLoadMaterial = false;
						
						InventoryDataHandler.Instance.InitializeAccessoryTab ();
						InventoryDataHandler.Instance.FirstLoadAccessory = false;
						
						
						//Load User info
						GameInformation.PlayerGold = int.Parse (DATA_TOTAL [7]);
						GameInformation.PlayerGem = int.Parse (DATA_TOTAL [8]);
						
						InventoryExpansionScreen inventoryExpand = UIScreenManager.Instance.GetActiveScreen ("InventoryExpansionPanel") as InventoryExpansionScreen;
						// On success the expansion panel closes here; on the diamond failure it
						// was closed by ForceHide above.
						inventoryExpand.OnBack ();
						
						// Currency labels are refreshed after PlayerGold and PlayerGem are set;
						// the item mall and back screens are refreshed only when active.
						lobbyHUD.InitializeHUDLabels ();
						if (itemMall != null) {
							itemMall.InitializePlayerCurrency ();
						}
						
						BackScreen back = UIScreenManager.Instance.GetActiveScreen ("BackPanel") as BackScreen;
						if (back != null) {
							back.InitializePlayerCurrency ();
						}
						
						UIScreenManager.Instance.Show ("DynamicErrorPanel");
						DynamicErrorScreen DynamicError = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen ("DynamicErrorPanel");
						InventorySystemScreen Inventory = (InventorySystemScreen)UIScreenManager.Instance.GetActiveScreen ("InventorySystemPanel");
							
						string inventoryName = string.Empty;
						// Types 1 to 4 re-click the matching tab when that tab is open. Type 4
						// covers both the materials and items tabs, checking materials first. Type
						// 5 only sets the name, and any other value leaves inventoryName empty.
						switch(inventoryType)
						{
						case 1:
							inventoryName = "무기구";

							if(Inventory != null && Inventory.IsWeaponTabOpen)
							{
								Inventory.OnWeaponTabButtonClick ();
							}

							break;
						case 2:
							inventoryName = "방어구";

							if(Inventory != null && Inventory.IsArmorTabOpen)
							{
								Inventory.OnArmorTabButtonClick ();
							}

							break;
						case 5:
							inventoryName = "동료";
							break;
						case 4:
							inventoryName = "잡화";

							if(Inventory != null && Inventory.IsMaterialsTabOpen)
							{
								Inventory.OnMaterialTabButtonClick ();
							}
							else if(Inventory != null && Inventory.IsItemsTabOpen)
							{
								Inventory.OnItemTabButtonClick ();
							}
							
							break;
						case 3:
							inventoryName = "장신구";

							if(Inventory != null && Inventory.IsAccessoryTabOpen)
							{
								Inventory.OnAccessoryTabButtonClick ();
							}

						break;
						}
						
						// The message shows the localized bag name in orange as a rich-text header
						// in brackets, with the localized description on the next line.
						DynamicError.InitializeRichMessage (string.Format("<color=#FF6F00FF>[{0} {1}]</color>\n{2}",
																		Localization.Localize(inventoryName),
																		Localization.Localize("Bag"),
																		Localization.Localize("Expands selected inventory space by one tab")));

						EquipmentScreen equip = UIScreenManager.Instance.GetActiveScreen ("EquipmentPanel") as EquipmentScreen;
						if (equip != null)
						{
							// Find returns the first active screen whose type name contains
							// "Blacksmith", or null. The negation below tests for that null, so
							// the player model is re-enabled only when the equipment panel is
							// active and no such screen is.
							var IsBlacksmithPopUpOpen = UIScreenManager.Instance.GetActiveScreenList()
								.Find(x => x.GetType().Name.Contains("Blacksmith"));

							// Prevent the character model to go back here
							if(!IsBlacksmithPopUpOpen)
							{
								equip.SpawnPlayer.gameObject.SetActive (true);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Fetches bonus stats for costumeName and fills the confirm-purchase screen's costume
		/// rows: one row per returned name, showing its sprite, its name and each positive bonus.
		/// </summary>
		public override IEnumerator CostumeStats(string costumeName)
		{
			ItemMallConfirmPurchaseScreen itemMall = UIScreenManager.Instance.GetActiveScreen ("ItemMallConfirmPurchasePanel") as ItemMallConfirmPurchaseScreen;
			
			string passcode = timerLoadingScreen.key_val;
			string code = GameInformation.Md5Sum (GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString () + passcode);
			UIScreenManager.Instance.Show ("LoadingWindowPanel2");
			
			string CostumeStats_Url = "https://www.gameserver.example/DatabasePhp/ItemMall_SP/Shop/ItemMall_GetCostumeStats.php";
			
			
			WWWForm CostumeStats_Form = new WWWForm ();
			CostumeStats_Form.AddField ("idnum", GameInformation.UserIDRandNumber);
			CostumeStats_Form.AddField ("chargen", GameInformation.CharacterPlayer);
			CostumeStats_Form.AddField ("codec", code);
			CostumeStats_Form.AddField ("costumeName", costumeName);
			
			
			WWW CostumeStats_post = new WWW (CostumeStats_Url, CostumeStats_Form);
			yield return CostumeStats_post.Get;

			// The loading window closes as soon as the request finishes, and the text is parsed
			// directly with no retry path.
			LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen ("LoadingWindowPanel2") as LoadingWindowScreen;
			if (loadingWindowScreen != null)
			{
				loadingWindowScreen.OnBack ();
			}						

			string[] data_total = CostumeStats_post.text.Split ('|');
			string[] str_name = data_total [0].Split ('@');
			float[] bonus_hp = Array.ConvertAll (data_total [1].Split ('@'), float.Parse);
			float[] bonus_mp = Array.ConvertAll (data_total [2].Split ('@'), float.Parse);
			float[] bonus_crit = Array.ConvertAll (data_total [3].Split ('@'), float.Parse);
			float[] bonus_movementSpeed = Array.ConvertAll (data_total [4].Split ('@'), float.Parse);
			float[] bonus_def = Array.ConvertAll (data_total [5].Split ('@'), float.Parse);
			
			// Row i of costumeInnerBackground is filled from entry i. Child 1 gets the sprite
			// named str_name[i] from the bundle versioned by
			// GameInformation.malearmoritemBundleVersion, tinted white, and child 2 gets the name
			// text. Rows past the reply's count are left as they were.
			for (int i = 0; i < str_name.Length; i++) {
				itemMall.costumeInnerBackground.transform.GetChild (i).GetChild (1).GetComponent<Image> ().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite ("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/malearmoritembundle", GameInformation.malearmoritemBundleVersion, str_name [i]);
				itemMall.costumeInnerBackground.transform.GetChild (i).GetChild (1).GetComponent<Image> ().color = Color.white;

				itemMall.costumeInnerBackground.transform.GetChild (i).GetChild (2).GetComponent<Text> ().text = str_name [i];
				// Only bonuses above zero are passed to CheckBonusSlot, scaled by 100, so 0.05 is
				// passed as 5.
				if (bonus_hp [i] > 0) {
					itemMall.CheckBonusSlot (i, "HP", bonus_hp [i] * 100);
				}
				if (bonus_mp [i] > 0) {
					itemMall.CheckBonusSlot (i, "MP", bonus_mp [i] * 100);
				}
				if (bonus_crit [i] > 0) {
					itemMall.CheckBonusSlot (i, "CRIT", bonus_crit [i] * 100);
				}
				if (bonus_movementSpeed [i] > 0) {
					itemMall.CheckBonusSlot (i, "MS", bonus_movementSpeed [i] * 100);
				}
			}
		}
		
		/// <summary>
		/// Loads the merchant's consumable list into InitializeData.Instance.merchantList and
		/// counts the entries meant for the player. Replies "2" and "0" leave the list and count
		/// unchanged.
		/// </summary>
		public override IEnumerator InitializeMerchantData()
		{
			string passcode = timerLoadingScreen.key_val;
			string code = GameInformation.Md5Sum (GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString () + passcode);
			
			string Load_Merchant_Consumables_Url = "https://www.gameserver.example/DatabasePhp/Merchant/Merchant_ItemList_Consumables.php";

			WWWForm merchant_Form = new WWWForm ();
			merchant_Form.AddField ("idnum", GameInformation.UserIDRandNumber);
			merchant_Form.AddField ("chargen", GameInformation.CharacterPlayer);
			merchant_Form.AddField ("codec", code);				

			WWW Load_Merchant_Consumables_post = new WWW (Load_Merchant_Consumables_Url, merchant_Form);
			yield return Load_Merchant_Consumables_post.Get;
			if (Load_Merchant_Consumables_post.error != null) 
			{
				yield return StartCoroutine (InitializeMerchantData ());
			} else if (Load_Merchant_Consumables_post.text == "2") {
				
			} else if (Load_Merchant_Consumables_post.text == "0") {
				
			} else {
				// The reply has nine '-'-separated sections, each comma-separated and aligned by
				// index: name, description, effect rate, max cooldown, price, item type, effect
				// type, id and inventory.
				string[] DATA_TOTAL = Load_Merchant_Consumables_post.text.Split ('-');
				string[] itemName = DATA_TOTAL [0].Split (',');
				string[] itemDesc = DATA_TOTAL [1].Split (',');
				string[] effectRate = DATA_TOTAL [2].Split (',');
				string[] itemMaxCooldown = DATA_TOTAL [3].Split (',');
				string[] itemPrice = DATA_TOTAL [4].Split (',');
				string[] itemType = DATA_TOTAL [5].Split (',');
				string[] effectType = DATA_TOTAL [6].Split (',');
				string[] itemID = DATA_TOTAL [7].Split (',');
				string[] itemInventory = DATA_TOTAL [8].Split (',');
				
				// The count is reset, then raised once per entry whose inventory is "Player". Only
				// those entries are written, at slot i, the same index they have in the reply, so
				// a skipped entry leaves its slot's earlier contents. For inventories Player,
				// Other, Player the count is 2 and slots 0 and 2 are written.
				InitializeData.Instance.MerchantItemCount = 0;
				for (int i = 0; i < itemName.Length; i++) {
					if (itemInventory [i] == "Player") {
						InitializeData.Instance.MerchantItemCount += 1;
						
						InitializeData.Instance.merchantList [i].item.itemName = itemName [i];
						InitializeData.Instance.merchantList [i].item.ItemDescription = itemDesc [i];
						InitializeData.Instance.merchantList [i].item.effectRate = float.Parse (effectRate [i]);
						InitializeData.Instance.merchantList [i].item.itemMaxCooldown = float.Parse (itemMaxCooldown [i]);
						InitializeData.Instance.merchantList [i].item.itemPrice = int.Parse (itemPrice [i]);
						InitializeData.Instance.merchantList [i].item.itemID = int.Parse (itemID [i]);
						
						// Type strings other than the three listed leave the slot's existing
						// itemType, and the same holds for effectType below.
						if (itemType [i] == "CONSUMEABLE") {
							InitializeData.Instance.merchantList [i].item.itemType = Item.ItemType.CONSUMEABLE;
						} else if (itemType [i] == "MISC") {
							InitializeData.Instance.merchantList [i].item.itemType = Item.ItemType.MISC;
						} else if (itemType [i] == "USEABLE") {
							InitializeData.Instance.merchantList [i].item.itemType = Item.ItemType.USEABLE;
						}
						
						if (effectType [i] == "HPREGEN") {
							InitializeData.Instance.merchantList [i].item.effectType = Item.EffectType.HPREGEN;
						} else if (effectType [i] == "MPREGEN") {
							InitializeData.Instance.merchantList [i].item.effectType = Item.EffectType.MPREGEN;
						} else if (effectType [i] == "SPECIAL") {
							InitializeData.Instance.merchantList [i].item.effectType = Item.EffectType.SPECIAL;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Buys materialCount of material materialID. A success reply is the new gold total, which
		/// replaces PlayerGold and refreshes the currency labels. The coroutine ends at once while
		/// DatabaseChecker reports the internet or server connection stopped.
		/// </summary>
		public override IEnumerator BuyMaterials (int materialID, int materialCount)
		{
			if (DatabaseChecker.Instance.IsStopConnectingToInternet || DatabaseChecker.Instance.IsStopConnectingToServer) 
			{
				yield break;
			}
			
			// A retry after a transport error re-enters here, and it skips Show while the first
			// loading window is still active.
			if (UIScreenManager.Instance.GetActiveScreen ("LoadingWindowPanel2") == null) {
				UIScreenManager.Instance.Show ("LoadingWindowPanel2");
			}
			string passcode = timerLoadingScreen.key_val;
			string code = GameInformation.Md5Sum (GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString () + passcode);
			
			string Buy_Materials_Url = "https://www.gameserver.example/DatabasePhp/UpdatePlayerData_SP/Merchant/Buy_Materials.php";
			WWWForm Buy_Materials_Form = new WWWForm ();
			Buy_Materials_Form.AddField ("idnum", GameInformation.UserIDRandNumber);
			Buy_Materials_Form.AddField ("chargen", GameInformation.CharacterPlayer);
			Buy_Materials_Form.AddField ("codec", code);
			Buy_Materials_Form.AddField ("id", materialID);
			Buy_Materials_Form.AddField ("count", materialCount);
			
			WWW Buy_Materials_post = new WWW (Buy_Materials_Url, Buy_Materials_Form);
			yield return Buy_Materials_post.Get;
			if (Buy_Materials_post.error != null) {
				yield return StartCoroutine (BuyMaterials (materialID, materialCount));
				
			} else {
				LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen ("LoadingWindowPanel2") as LoadingWindowScreen;
				if (loadingWindowScreen != null)
				{
					loadingWindowScreen.OnBack ();
				}
				
				
				
				// "-1", "2", "no data on InsertPotion" and "3" are failure replies that only close
				// the loading window. Any other text must be an integer, or int.Parse throws.
				if (Buy_Materials_post.text == "-1") {
					
				} else if (Buy_Materials_post.text == "2") {
					
				} else if (Buy_Materials_post.text == "no data on InsertPotion") {
					
				} else if (Buy_Materials_post.text == "3") {
					
				} else {
					GameInformation.PlayerGold = int.Parse (Buy_Materials_post.text);
					
					BackScreen back = UIScreenManager.Instance.GetActiveScreen ("BackPanel") as BackScreen;
					LobbyHUDScreen lobbyHUD = UIScreenManager.Instance.GetActiveScreen ("LobbyHUDPanel") as LobbyHUDScreen;
					
					MineHUDPanel mineHUD = UIScreenManager.Instance.GetActiveScreen ("MinePanel") as MineHUDPanel;
					// The lobby HUD is refreshed when active; otherwise the mine HUD is refreshed
					// if that one is active.
					if (lobbyHUD != null) {
						lobbyHUD.InitializeHUDLabels ();
					}
					else if(mineHUD != null)
					{
						mineHUD.InitializeHUDLabels ();
					}
					
					
					back.InitializePlayerCurrency ();
					
					// Only the material tab's first-load flag is cleared here.
					InventoryDataHandler.Instance.FirstLoadMaterial = false;
				}
			}
		}

		/// <summary>
		/// Follows the same flow as BuyMaterials for potions, with "neg" in place of "-1" among the
		/// failure replies. Success sets PlayerGold from the reply and clears FirstLoadItem. Only
		/// the lobby HUD and back screen are refreshed, with no mine HUD fallback.
		/// </summary>
		public override IEnumerator BuyPotions (int PotionID, int PotionCount)
		{
			if (DatabaseChecker.Instance.IsStopConnectingToInternet || DatabaseChecker.Instance.IsStopConnectingToServer) 
			{
				yield break;			
			}
			if (UIScreenManager.Instance.GetActiveScreen ("LoadingWindowPanel2") == null) {
				UIScreenManager.Instance.Show ("LoadingWindowPanel2");
			}
			string passcode = timerLoadingScreen.key_val;
			string code = GameInformation.Md5Sum (GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString () + passcode);
			
			string Buy_Potions_Url = "https://www.gameserver.example/DatabasePhp/UpdatePlayerData_SP/Merchant/Buy_Potions.php";
			WWWForm Buy_Potions_Form = new WWWForm ();
			Buy_Potions_Form.AddField ("idnum", GameInformation.UserIDRandNumber);
			Buy_Potions_Form.AddField ("chargen", GameInformation.CharacterPlayer);
			Buy_Potions_Form.AddField ("codec", code);
			Buy_Potions_Form.AddField ("id", PotionID);
			Buy_Potions_Form.AddField ("count", PotionCount);
			
			WWW Buy_Potions_post = new WWW (Buy_Potions_Url, Buy_Potions_Form);
			yield return Buy_Potions_post.Get;
			if (Buy_Potions_post.error != null) {
				yield return StartCoroutine (BuyPotions (PotionID, PotionCount));
				
			} else {
				LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen ("LoadingWindowPanel2") as LoadingWindowScreen;
				if (loadingWindowScreen != null)
				{
					loadingWindowScreen.OnBack ();
				}
				
				
				
				if (Buy_Potions_post.text == "neg") {
					
				} else if (Buy_Potions_post.text == "2") {
					
				} else if (Buy_Potions_post.text == "no data on InsertPotion") {
					
				} else if (Buy_Potions_post.text == "3") {
					
				} else {
					GameInformation.PlayerGold = int.Parse (Buy_Potions_post.text);
					
					BackScreen back = UIScreenManager.Instance.GetActiveScreen ("BackPanel") as BackScreen;
					LobbyHUDScreen lobbyHUD = UIScreenManager.Instance.GetActiveScreen ("LobbyHUDPanel") as LobbyHUDScreen;
					
					lobbyHUD.InitializeHUDLabels ();
					back.InitializePlayerCurrency ();
					
					InventoryDataHandler.Instance.FirstLoadItem = false;
				}
			}
		}
		
		/// <summary>
		/// Loads the merchant's token list into merchantList. The reply has four '-'-separated,
		/// comma-separated sections aligned by index: id, name, description and price. Each entry
		/// is written to slot i, and MerchantItemCount is set to the number of names. Replies "2"
		/// and "0" change nothing.
		/// </summary>
		public override IEnumerator InitializeMerchantTokenData()
		{
			string passcode = timerLoadingScreen.key_val;
			string code = GameInformation.Md5Sum (GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString () + passcode);
			
			string Load_Merchant_Materials_Url = "https://www.gameserver.example/DatabasePhp/Merchant/Merchant_ItemList_Token.php";

			WWWForm Load_Merchant_Materials_Form = new WWWForm ();
			Load_Merchant_Materials_Form.AddField ("idnum", GameInformation.UserIDRandNumber);
			Load_Merchant_Materials_Form.AddField ("chargen", GameInformation.CharacterPlayer);
			Load_Merchant_Materials_Form.AddField ("codec", code);				

			WWW Load_Merchant_Materials_post = new WWW (Load_Merchant_Materials_Url, Load_Merchant_Materials_Form);
			yield return Load_Merchant_Materials_post.Get;
			if (Load_Merchant_Materials_post.error != null) 
			{
				yield return StartCoroutine (InitializeMerchantTokenData ());
			} else if (Load_Merchant_Materials_post.text == "2") {
				
			} else if (Load_Merchant_Materials_post.text == "0") {
				
			} else {
				string[] DATA_TOTAL = Load_Merchant_Materials_post.text.Split ('-');
				
				string[] itemID = DATA_TOTAL [0].Split (',');
				string[] itemName = DATA_TOTAL [1].Split (',');
				string[] itemDesc = DATA_TOTAL [2].Split (',');
				string[] itemPrice = DATA_TOTAL [3].Split (',');
				
				InitializeData.Instance.MerchantItemCount = 0;
				
				InitializeData.Instance.MerchantItemCount = itemName.Length;
				
				for (int i = 0; i < itemName.Length; i++) {
					InitializeData.Instance.merchantList [i].item.itemName = itemName [i];
					
					InitializeData.Instance.merchantList [i].item.ItemDescription = itemDesc [i];
					
					InitializeData.Instance.merchantList [i].item.itemPrice = int.Parse (itemPrice [i]);
					InitializeData.Instance.merchantList [i].item.itemID = int.Parse (itemID [i]);
				}
			}
		}
	}

	public partial class renewSkill : Skill_Instance
	{
		/// <summary>
		/// Initialized to 50; because it is readonly, it can change only inside a constructor.
		/// </summary>
		private readonly int skillResetGem = 50;
	}
}
