/*
 * Runs the gemstone actions (create, insert, remove, unlock a slot and upgrade) against the server
 * through WWWUtility.CreateWWW, identifying the player by GameInformation.UserUniqueID. Create,
 * insert and upgrade also post an encodeClient value that CEncryption.createEncode builds from the
 * key and a sum of the request's numbers. Each callback reads a retCode from the JSON reply, and
 * values below 1 are failures. Known codes open a popup and return null; other codes come back as
 * an Exception from ErrorString. Insert, unlock and upgrade then reload material inventory, apply
 * the returned node through dynamicYesNo.GemStoneDataSetting and refresh the item detail,
 * equipment, HUD and player screens; remove rebuilds the weapon or armor tab instead.
 */
using UnityEngine;

using System;

using System.Collections;

using System.Collections.Generic;


using SimpleJSON;
using encode;

/// <summary>

/// This partial class contain server calls to the php database through the server.

/// </summary>

public static partial class ServerFunction
{
	public class renewGemston : GemStone_Instance
	{
		public renewGemston ()
		{
		}

		public override IEnumerator Create_Gemstone(int fragmentIDToSend , int sandIDToSend)
		{
            string Create_Gemstone_Url = "https://www.gameserver.example/DatabasePhp/Material/renew_Create_Gemstone.php";

			// This path opens no loading window and sends no codec hash; the player is identified
			// only by uuid.
			WWWForm Create_Gemstone_Form = new WWWForm();
			
			Create_Gemstone_Form.AddField("uuid" , GameInformation.UserUniqueID);

			Create_Gemstone_Form.AddField("processtype" , 2);
			Create_Gemstone_Form.AddField("fragID" , fragmentIDToSend);
			Create_Gemstone_Form.AddField("sandID" , sandIDToSend);
			
			CEncryption encode = new CEncryption();
			// The checksum is the plain integer sum of processtype and both ids, e.g. 2 + fragment
			// 10 + sand 5 = 17.
			Create_Gemstone_Form.AddField("encodeClient" , encode.createEncode(CEncryption.EncryptionKey,2 + fragmentIDToSend + sandIDToSend));

			WWWUtility wWWUtility = new WWWUtility();
        
			yield return StartCoroutine(wWWUtility.CreateWWW(
			Create_Gemstone_Url,
			Create_Gemstone_Form,
            (EchoData) =>
            {
                try
                {
                    var N = JSON.Parse(EchoData);
                    // A retCode below 1 is a failure. -67 opens a not-enough-material popup and
                    // counts as handled, any other failure is returned as an Exception, and any
                    // exception thrown while parsing is caught and returned the same way.
                    var retCode = N["CreateGemstone"]["retCode"].AsInt;

                    if (retCode < 1)
                    {
                        if(retCode == -67)
						{
							UIScreenManager.Instance.Show("DynamicErrorPanel", "", -1);											
							DynamicErrorScreen screen = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");

						    screen.InitializeMessage("Not enough material");
						}else
						{
							return new Exception(wWWUtility.ErrorString(retCode));
						}
					
                    }
                    // Null is handed back to CreateWWW both for success and for the handled -67
                    // case; on success nothing more happens in this method.
                    return null;
                }
                catch (Exception e)
                {
                    return e;
                }
            },false,true
            ));
		}

		public override IEnumerator Insert_Gemstone(AddGemStoneSlot addGemStoneSlot, Action<int> action)
		{
			UIScreenManager.Instance.Show("LoadingWindowPanel2", "", -1);

			InventorySystemScreen inventorySystemScreen = (InventorySystemScreen)UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel");

			
			// inventoryType is 1 for a weapon and 2 for armor; if the current slot holds neither,
			// both type and item id stay 0.
			int inventoryType = 0;
			int inventoryItemID = 0;

			int Gemslot = 0;
			int gem_inventoryID = 0;
			int material_EquipmentID = 0;
			if (inventorySystemScreen.CurrentSlot.WeaponItemData != null)
			{
				inventoryType = 1;	
				inventoryItemID = inventorySystemScreen.CurrentSlot.WeaponItemData.itemID;
			}
			else if (inventorySystemScreen.CurrentSlot.ArmorItemData != null)
			{
				inventoryType = 2;	
				inventoryItemID = inventorySystemScreen.CurrentSlot.ArmorItemData.itemID;
			}	

			// GemStoneIndex is zero-based and the posted gemslot one-based, so index 0 is sent as
			// 1.
			Gemslot = addGemStoneSlot.GemStoneIndex + 1;
			gem_inventoryID = addGemStoneSlot.ItemID;
			material_EquipmentID = addGemStoneSlot.GemstoneFragmentID;
				
			string m_strPasscode = timerLoadingScreen.key_val;
			string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + m_strPasscode);				

			
			string Insert_Gemstone_Url = "https://www.gameserver.example/DatabasePhp/Material/renew_Insert_Gemstone.php";

			WWWForm Insert_Gemstone_Form = new WWWForm();
			
			Insert_Gemstone_Form.AddField("uuid" , GameInformation.UserUniqueID);

			Insert_Gemstone_Form.AddField("processtype" , 3);
			Insert_Gemstone_Form.AddField("inventorytype" , inventoryType);
			Insert_Gemstone_Form.AddField("itemid" , inventoryItemID);			
			Insert_Gemstone_Form.AddField("gemslot" , Gemslot);
			Insert_Gemstone_Form.AddField("frageqid" , material_EquipmentID);
			Insert_Gemstone_Form.AddField("matid" , gem_inventoryID);

			CEncryption encode = new CEncryption();
			// The sum covers type, item id, slot and fragment id but not matid, e.g. 1 + 1001 + 3
			// + 20 = 1025.
			Insert_Gemstone_Form.AddField("encodeClient" , encode.createEncode(CEncryption.EncryptionKey,inventoryType + inventoryItemID + Gemslot + material_EquipmentID));

			WWWUtility wWWUtility = new WWWUtility();

			// Set inside the callback and read after CreateWWW returns; the same callback fills
			// data for GemStoneDataSetting.
			bool Sucess = false;

			JSONNode data = null;
			yield return StartCoroutine(wWWUtility.CreateWWW(
			Insert_Gemstone_Url,
			Insert_Gemstone_Form,
            (EchoData) =>
            {
                try
                {
                    
                    // This JSON.Parse overload returns the retCode under the InsertGemstone key
                    // and puts that node into data.
                    var retCode = JSON.Parse(EchoData, "InsertGemstone",out data);

                    if (retCode < 1)
                    {
						// -2 and -49 open their popups and return null, leaving Sucess false so
						// the refresh below is skipped.
						if(retCode == -2)
						{
							UIScreenManager.Instance.Show("DynamicErrorPanel", "", -1);											
							DynamicErrorScreen screen = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");

						    screen.InitializeMessage("erro db");
						}else if(retCode == -49)
						{
							UIScreenManager.Instance.Show("DynamicErrorPanel", "", -1);											
							DynamicErrorScreen screen = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");

						    screen.InitializeMessage("insufficient requirements");
						}else{
							
							return new Exception(wWWUtility.ErrorString(retCode));
						}
					}else{
						Sucess = true;
					}
                    return null;
                }
                catch (Exception e)
                {
                    return e;
                }
            },false,true
            ));

			if(Sucess)
			{
				// The material inventory reload is awaited before GemStoneDataSetting applies the
				// returned node with processtype 3 and the item type.
				dynamicYesNo.ResetBooleans();
				AddGemstoneSelectScreen addGemstoneSelectScreen = (AddGemstoneSelectScreen)UIScreenManager.Instance.GetActiveScreen("AddGemStonePanel");

				yield return StartCoroutine(inventorySystemScreen.LoadMaterialInventoryData());

				dynamicYesNo.GemStoneDataSetting(data, inventorySystemScreen.CurrentSlot, 3, inventoryType);

				LobbyHUDScreen lobbyHUD = (LobbyHUDScreen)UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel");

				ItemDetailWindowScreen itemDetailWindow = (ItemDetailWindowScreen)UIScreenManager.Instance.GetActiveScreen("ItemDetailWindowPanel");

				EquipmentScreen equipmentScreen = (EquipmentScreen)UIScreenManager.Instance.GetActiveScreen("EquipmentPanel");

				// itemDetailWindow, addGemstoneSelectScreen and equipmentScreen are used without
				// null checks, so those panels need to be active; only the HUD, player details and
				// dynamicYesNo are checked.
				itemDetailWindow.Show();	

				if (lobbyHUD != null)
				{
					lobbyHUD.InitializeHUDLabels();
				}
				
				addGemstoneSelectScreen.OnBack();

				itemDetailWindow.ResetGemStoneSlots();

				//playanimation
				itemDetailWindow.PlayGemStoneAddingAnimation(addGemStoneSlot.GemStoneIndex);
				itemDetailWindow.SetUpWindow();

				equipmentScreen.SetEquipmentScreen(false);

				PlayerDetailsScreen playerDetail = (PlayerDetailsScreen) UIScreenManager.Instance.GetActiveScreen("PlayerDetailsPanel");

				if(playerDetail != null)
				{
					playerDetail.InitializeValues();
				}

				if(dynamicYesNo != null)
				{
					dynamicYesNo.OnBack();
				}
			}
		}


		public override IEnumerator Remove_Gemstone(GemStoneSlot gemStoneSlot)
		{
			// Taken from the active confirmation screen and reset after a successful removal.
			DynamicYesNoConfirmationScreen dynamicYesNo = (DynamicYesNoConfirmationScreen)UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel");


			int inventoryType = 0;


			InventorySystemScreen inventorySystemScreen = (InventorySystemScreen)UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel");
			
			if (inventorySystemScreen.CurrentSlot.WeaponItemData != null)
			{
				inventoryType = 1;
			}
			else if (inventorySystemScreen.CurrentSlot.ArmorItemData != null)
			{
				inventoryType = 2;
			}	

			
			string Remove_Gem_Url = "https://www.gameserver.example/DatabasePhp/Material/renew_Remove_Gemstone.php";			

			WWWForm Remove_Gem_Form = new WWWForm();
			
			Remove_Gem_Form.AddField("uuid" , GameInformation.UserUniqueID);			
			Remove_Gem_Form.AddField("gem_inventoryID" , gemStoneSlot.GemStoneID);
			// The removal form carries only the player, the gem id and the item type, with no
			// encodeClient field.
			Remove_Gem_Form.AddField("inventType" , inventoryType);			

			bool Success = false;

			WWWUtility wWWUtility = new WWWUtility();
			yield return StartCoroutine(wWWUtility.CreateWWW(
			Remove_Gem_Url,
			Remove_Gem_Form,
            (EchoData) =>
            {
                var N = JSON.Parse(EchoData);
                var retCode = N["RemoveGemstone"]["retCode"].AsInt;

                if (retCode < 1)
                {
					string error = wWWUtility.ErrorString(retCode);
					
					// -17 shows ErrorString's text for that code and returns null; every other
					// failure goes back as an Exception, and in both cases Success stays false.
					if (retCode == -17)
					{
						UIScreenManager.Instance.Show("DynamicErrorPanel", "", -1);											
						DynamicErrorScreen screen = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");

						screen.InitializeMessage(error);
						return null;
					}
					return new Exception(wWWUtility.ErrorString(retCode));
                }

				Success = true;
                return null;
            },false,true
            ));
			if (Success)
			{
				LoadingWindowScreen loadingWindowScreen = (LoadingWindowScreen)UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2");

				if(loadingWindowScreen != null)
					loadingWindowScreen.OnBack();	
				
				
				
				UIScreenManager.Instance.Show("DynamicErrorPanel", "", -1);											
				DynamicErrorScreen dynamicErrorScreen = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");

				dynamicErrorScreen.InitializeMessage("Gemstone removed successfully");

				dynamicYesNo.ResetBooleans();	
				
				ItemDetailWindowScreen itemDetailWindowScreen = (ItemDetailWindowScreen)UIScreenManager.Instance.GetActiveScreen("ItemDetailWindowPanel");

				yield return StartCoroutine(inventorySystemScreen.LoadMaterialInventoryData());

				LobbyHUDScreen lobbyHUDScreen = (LobbyHUDScreen)UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel");

				// The position comes from the current slot's name: "Slot5" gives 5 and then index
				// 4, "Slot1" gives 0. int.Parse throws if anything besides digits is left after
				// removing "Slot".
				int slotSelected = int.Parse(inventorySystemScreen.CurrentSlot.name.Replace("Slot", string.Empty));

				slotSelected = (slotSelected == 1) ? 0 : slotSelected - 1;		
				
				if (inventorySystemScreen.CurrentSlot.WeaponItemData != null)
				{
					// CurrentSlot is still read here to choose between the weapon and the armor
					// tab, and the first-load flag is cleared before that tab is reinitialized.
					InventoryDataHandler.Instance.FirstLoadWeapon = false;
					yield return StartCoroutine(inventorySystemScreen.InitializeWeaponTab(false, false));
				}
				else if (inventorySystemScreen.CurrentSlot.ArmorItemData != null)
				{
					InventoryDataHandler.Instance.FirstLoadArmor = false;
					yield return StartCoroutine(inventorySystemScreen.InitializeArmorTab(false, false));
				}	
				// Points CurrentSlot at the same list position after the tab reload, so the detail
				// window set up below reads that entry.
				inventorySystemScreen.CurrentSlot = inventorySystemScreen.InventorySlotList[slotSelected];

				itemDetailWindowScreen.ResetGemStoneSlots();

				itemDetailWindowScreen.SetUpWindow();
				
				if (lobbyHUDScreen != null)
				{
					lobbyHUDScreen.InitializeHUDLabels();
				}

			}
		


		}

		public override IEnumerator Unlock_GemstoneSlot()
		{
			string url = "https://www.gameserver.example/DatabasePhp/Material/renew_Unlock_Equipment_GemstoneSlot.php";

			// GemSlotIndex is zero-based; both the posted slot and GetGoldRequirement get the
			// one-based value.
			int slot = dynamicYesNo.gemStoneSlot.GemSlotIndex + 1;

			InventorySystemScreen inventorySystemScreen = (InventorySystemScreen)UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel");
			EquipmentScreen equipmentScreen = (EquipmentScreen)UIScreenManager.Instance.GetActiveScreen("EquipmentPanel");
			BackScreen backScreen = (BackScreen)UIScreenManager.Instance.GetActiveScreen("BackPanel");
			ItemDetailWindowScreen itemDetailWindowScreen = (ItemDetailWindowScreen) UIScreenManager.Instance.GetActiveScreen("ItemDetailWindowPanel");

			int inventoryType = 0;
			int inventoryItemID = 0;

			// The cost comes from the item grade and slot and stays 0 when the slot holds neither
			// weapon nor armor. It is taken before the post so it can be charged on the client
			// after success.
			int goldRequirement = 0;
			if (inventorySystemScreen.CurrentSlot.WeaponItemData != null)
			{
				inventoryType = 1;
				inventoryItemID = inventorySystemScreen.CurrentSlot.WeaponItemData.itemID;

				goldRequirement = itemDetailWindowScreen.GetGoldRequirement((int)inventorySystemScreen.CurrentSlot.WeaponItemData.itemGrade, slot);
			}
			else if (inventorySystemScreen.CurrentSlot.ArmorItemData != null)
			{
				inventoryType = 2;	
				inventoryItemID = inventorySystemScreen.CurrentSlot.ArmorItemData.itemID;


				goldRequirement = itemDetailWindowScreen.GetGoldRequirement((int)inventorySystemScreen.CurrentSlot.ArmorItemData.itemGrade, slot);
			}		

			WWWForm form = new WWWForm();
			
			form.AddField("uuid" , GameInformation.UserUniqueID);
			form.AddField("processtype" , 1);
			form.AddField("slot" , slot);
			form.AddField("inventorytype" , inventoryType);
			// This form has no encodeClient field.
			form.AddField("itemid" , inventoryItemID);
			
			JSONNode data = null;
			WWWUtility wWWUtility = new WWWUtility();

			bool Sucess = false;
			yield return StartCoroutine(wWWUtility.CreateWWW(
			url,
			form,
            (EchoData) =>
            {
                try
                {
                   
                    var retCode = JSON.Parse(EchoData, "UnlockGemstoneSlot",out data);

                    if (retCode < 1)
                    {
						// -16 opens the gold popup and -47 the requirements popup, and both leave
						// Sucess false.
						if(retCode == -16)
						{
							ServerFunction.Error.GoldErrorPopup();
						}else if(retCode == -47)
						{
							UIScreenManager.Instance.Show("DynamicErrorPanel", "", -1);											
							DynamicErrorScreen screen = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");

						    screen.InitializeMessage("insufficient requirements");
						}else{
							
							return new Exception(wWWUtility.ErrorString(retCode));
						}
                    }else{
						Sucess = true;
					}
					return null;

                }
                catch (Exception e)
                {
                    return e;
                }
            },false,true
            ));
			
			if(Sucess)
			{
				dynamicYesNo.ResetBooleans();

				yield return StartCoroutine(inventorySystemScreen.LoadMaterialInventoryData());

				// The returned node is applied with processtype 1, after the awaited inventory
				// reload.
				dynamicYesNo.GemStoneDataSetting(data, inventorySystemScreen.CurrentSlot, 1, inventoryType);
				
			

			    LobbyHUDScreen lobbyHUD = (LobbyHUDScreen)UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel");

			    ItemDetailWindowScreen itemDetailWindow = (ItemDetailWindowScreen)UIScreenManager.Instance.GetActiveScreen("ItemDetailWindowPanel");

			    itemDetailWindow.Show();	

			    if (lobbyHUD != null)
			    {
				    lobbyHUD.InitializeHUDLabels();
			    }
				
				itemDetailWindow.ResetGemStoneSlots();

				// Gold is reduced on the client by the amount computed before the post, e.g. 1200
				// gold minus a 500 cost leaves 700; the currency labels are redrawn next.
				GameInformation.PlayerGold -= goldRequirement;

				backScreen.InitializePlayerCurrency();
				

				itemDetailWindow.SetUpWindow();

				equipmentScreen.SetEquipmentScreen(false);

				PlayerDetailsScreen playerDetail = (PlayerDetailsScreen) UIScreenManager.Instance.GetActiveScreen("PlayerDetailsPanel");

				if(playerDetail != null)
				{
					playerDetail.InitializeValues();
				}
				dynamicYesNo.OnBack();
			}
		}


		public override IEnumerator Upgrade_Gemstone()
		{
			
			InventorySystemScreen inventorySystemScreen = (InventorySystemScreen)UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel");

			EquipmentScreen equipmentScreen = (EquipmentScreen)UIScreenManager.Instance.GetActiveScreen("EquipmentPanel");

			int inventoryType = 0;
			int inventoryItemID = 0;			

			if (inventorySystemScreen.CurrentSlot.WeaponItemData != null)
			{
				inventoryType = 1;
				inventoryItemID = inventorySystemScreen.CurrentSlot.WeaponItemData.itemID;			
			}
			else if (inventorySystemScreen.CurrentSlot.ArmorItemData != null)
			{
				inventoryType = 2;	
				inventoryItemID = inventorySystemScreen.CurrentSlot.ArmorItemData.itemID;			
			}	

			UIScreenManager.Instance.Show("LoadingWindowPanel2", "", -1);
		
			string Insert_Gemstone_Url = "https://www.gameserver.example/DatabasePhp/Material/renew_Upgrade_Gemstone.php";

			WWWForm Upgrade_Gem_Form = new WWWForm();			
			
			

			Upgrade_Gem_Form.AddField("uuid" , GameInformation.UserUniqueID);
			Upgrade_Gem_Form.AddField("processtype" , 4);
			Upgrade_Gem_Form.AddField("inventorytype" , inventoryType);			
			Upgrade_Gem_Form.AddField("itemid" , inventoryItemID);	

			int gemid = 0;
			// IsFromAddSelect decides which slot supplies the gem id: the add-select slot or the
			// existing gem slot.
			if(dynamicYesNo.IsFromAddSelect)
			{
				gemid = dynamicYesNo.addGemStoneSlot.GemStoneID;
			}else{
				gemid = dynamicYesNo.gemStoneSlot.GemStoneID;
			}
			Upgrade_Gem_Form.AddField("matid" , gemid );	

			
			CEncryption encode = new CEncryption();
			// The sum is gem id plus type plus item id, e.g. 77 + 2 + 3005 = 3084; processtype 4
			// is not part of it.
			Upgrade_Gem_Form.AddField("encodeClient" , encode.createEncode(CEncryption.EncryptionKey,(gemid) + inventoryType + inventoryItemID));

			

			bool Sucess = false;
			JSONNode node = null;
			WWWUtility wWWUtility = new WWWUtility();
			yield return StartCoroutine(wWWUtility.CreateWWW(
			Insert_Gemstone_Url,
			Upgrade_Gem_Form,
            (EchoData) =>
            {
                try
                {
                   
                    
                    var retCode = JSON.Parse(EchoData, "UpgradeGemstone",out node);

                    if (retCode < 1)
                    {
						// Only -50 opens a popup; other failures come back as Exceptions, and in
						// both cases Sucess stays false.
						if(retCode == -50)
						{
							UIScreenManager.Instance.Show("DynamicErrorPanel", "", -1);											
							DynamicErrorScreen screen = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");

						    screen.InitializeMessage("insufficient requirements");
						}else{
							
							return new Exception(wWWUtility.ErrorString(retCode));
						}
                    }else{
						Sucess = true;
					}
					return null;

                }
                catch (Exception e)
                {
                    return e;
                }
            },false,true
            ));
			if(Sucess)
			{
				dynamicYesNo.ResetBooleans();

				yield return StartCoroutine(inventorySystemScreen.LoadMaterialInventoryData());

				// The returned node is applied with the same value 4 that was posted as
				// processtype.
				dynamicYesNo.GemStoneDataSetting(node, inventorySystemScreen.CurrentSlot, 4 , inventoryType);
				
			
				LobbyHUDScreen lobbyHUD = (LobbyHUDScreen)UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel");

				ItemDetailWindowScreen itemDetailWindow = (ItemDetailWindowScreen)UIScreenManager.Instance.GetActiveScreen("ItemDetailWindowPanel");

				itemDetailWindow.Show();	

				if (lobbyHUD != null)
				{
					lobbyHUD.InitializeHUDLabels();
				}		
				
				itemDetailWindow.ResetGemStoneSlots();

				
				itemDetailWindow.SetUpWindow();

				equipmentScreen.SetEquipmentScreen(false);

				PlayerDetailsScreen playerDetail = (PlayerDetailsScreen) UIScreenManager.Instance.GetActiveScreen("PlayerDetailsPanel");

				if(playerDetail != null)
				{
					playerDetail.InitializeValues();
				}
				
				// The confirmation screen is closed last, after every other screen has been
				// refreshed.
				dynamicYesNo.OnBack();				
			}
			
		}
	}
}
