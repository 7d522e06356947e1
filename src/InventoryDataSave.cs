/*
 * Sends equipment status changes to a remote PHP endpoint from Unity coroutines: one routine for
 * regular inventory slots, which can carry up to two items per call, and one for costume armor.
 * Each routine first turns its enum arguments into a plus-separated text payload. It then picks
 * one of two request styles by ReadOnlyValue.LocalServer: a uuid-keyed form whose JSON reply is
 * checked through WWWUtility.CreateWWW, or an idnum/chargen form signed with an MD5 code whose
 * reply is read as plain text. The passed MonoBehaviour runs the nested and retry coroutines.
 */
using UnityEngine;
using System.Collections;
using System;
using SimpleJSON;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public static class InventoryDataSave
{
   /// <summary>
   /// Must be driven by StartCoroutine. The second item is optional; if it is left out, the payload
   /// carries id 0, UNEQUIPPED and Item for it.
   /// </summary>
   public static IEnumerator InventorySave (MonoBehaviour mono, int inventoryType, int item_id, Status status, ItemType itemType,
      int item_id2 = 0, Status status2 = Status.UNEQUIPPED, ItemType itemType2 = ItemType.Item) 
   {
      string data = string.Empty;
      string EQ = string.Empty;
      string EQ2 = string.Empty;
      string _type = string.Empty;
      string _type2 = string.Empty;
      // Status has only EQUIPPED and UNEQUIPPED, so EQ is always set here; the string matches the
      // enum name.
      if (status == Status.EQUIPPED)
         EQ = "EQUIPPED";
      else if (status == Status.UNEQUIPPED)
         EQ = "UNEQUIPPED";

      if (status2 == Status.EQUIPPED)
         EQ2 = "EQUIPPED";
      else if (status2 == Status.UNEQUIPPED)
         EQ2 = "UNEQUIPPED";

      // Covers all six ItemType values, so _type is never left empty.
      switch (itemType) {
      case ItemType.Amulet:
         _type = "Amulet";
         break;
      case ItemType.Ring1:
         _type = "Ring1";
         break;
      case ItemType.Ring2:
         _type = "Ring2";
         break;
      case ItemType.Item:
         _type = "Item";
         break;
      case ItemType.Armor:
         _type = "Armor";
         break;
      case ItemType.Weapon:
         _type = "Weapon";
         break;
      }

      switch (itemType2) {
      case ItemType.Amulet:
         _type2 = "Amulet";
         break;
      case ItemType.Ring1:
         _type2 = "Ring1";
         break;
      case ItemType.Ring2:
         _type2 = "Ring2";
         break;
      case ItemType.Item:
         _type2 = "Item";
         break;
      case ItemType.Armor:
         _type2 = "Armor";
         break;
      case ItemType.Weapon:
         _type2 = "Weapon";
         break;
      }

      // Example: item 12 equipped as Weapon with the default second item gives
      // "Item:12,0+ItemStatus:EQUIPPED,UNEQUIPPED+Type:Weapon,Item".
      data = "Item:" + item_id + "," + item_id2 +
         "+ItemStatus:" + EQ + "," + EQ2 +
         "+Type:" + _type + "," + _type2;
      Debug.Log (data);

      if (ReadOnlyValue.LocalServer) {
         string url = "https://www.belretor.com/DatabasePhp/UpdatePlayerData_SP/Player_Equipment/" +
            "renew_Saving_Player_Equipment_Inventory_Real_Status.php";
         WWWForm form = new WWWForm ();
         form.AddField ("uuid", GameInformation.UserUniqueID);
         form.AddField ("inventoryType", inventoryType);
         form.AddField ("data", data);

         WWWUtility wwwUtility = new WWWUtility ();

         // Waits for the nested request coroutine to finish before this routine continues.
         yield return mono.StartCoroutine (
            wwwUtility.CreateWWW (
               url,
               form,
               (EchoData) => {
                  // The callback returns null on success and an Exception on failure, so parse
                  // errors are caught and returned rather than thrown.
                  try
                  {
                     JSONNode root = JSON.Parse (EchoData);
                     int errorCode = root ["SavePlayerEquipmentRealStatus"] ["retCode"].AsInt;
                     // Any retCode below 1, such as 0 or a negative code, counts as a failure and
                     // skips the inventory refresh below.
                     if (errorCode < 1)
                        return new Exception (wwwUtility.ErrorString (errorCode));

                     // Only the first item's type chooses which inventory section to reload from
                     // the reply; Amulet, Ring1 and Ring2 all share AccessorySetting.
                     switch (itemType) {
                     case ItemType.Amulet:
                        ServerFunction.Inventory.AccessorySetting (root, true);
                        break;
                     case ItemType.Ring1:
                        ServerFunction.Inventory.AccessorySetting (root, true);
                        break;
                     case ItemType.Ring2:
                        ServerFunction.Inventory.AccessorySetting (root, true);
                        break;
                     case ItemType.Item:
                        ServerFunction.Inventory.ItemSetting (root, true);
                        break;
                     case ItemType.Armor:
                        ServerFunction.Inventory.ArmorSetting (root, true);
                        break;
                     case ItemType.Weapon:
                        ServerFunction.Inventory.WeaponSetting (root, true);
                        break;
                     }

                     return null;
                  }
                  catch (Exception exception)
                  {
                     return exception;
                  }
               },
               false,
               false
            )
         );
      }else{

         string passcode = timerLoadingScreen.key_val;
         // The codec field is the MD5 of the random user id, the character value and the
         // loading-screen key, joined as strings in that order.
         string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
         string Saving_CompanionAccessory_Url = "https://www.belretor.com/DatabasePhp/UpdatePlayerData_SP/Player_Equipment/Saving_Player_Equipment_Inventory_Real_Status.php";
         WWWForm Saving_CompanionAccessory_Form = new WWWForm();

         Saving_CompanionAccessory_Form.AddField("idnum", GameInformation.UserIDRandNumber);
         Saving_CompanionAccessory_Form.AddField("chargen",GameInformation.CharacterPlayer);
         Saving_CompanionAccessory_Form.AddField("codec", code);
         Saving_CompanionAccessory_Form.AddField("inventoryType", inventoryType);
         Saving_CompanionAccessory_Form.AddField("data", data);
		
         WWW Saving_Companionstatus_post = new WWW(Saving_CompanionAccessory_Url, Saving_CompanionAccessory_Form);
         
         // yield until Post is done.
         while (!Saving_Companionstatus_post.isDone)
         {
            yield return Saving_Companionstatus_post.Get;
         }
		
         // On a transport error, the routine logs it, waits three seconds and reruns itself with
         // the same arguments. The yield break then stops this instance, so the response check
         // below never runs for the failed request.
         if (Saving_Companionstatus_post.error != null) 
         {
            Debug.Log(Saving_Companionstatus_post.error);
            yield return new WaitForSeconds(3f);
            yield return mono.StartCoroutine (
               InventorySave (mono, inventoryType, item_id, status, itemType, item_id2, status2, itemType2));
            yield break;
         }
         else
         {
            // The whole reply text is compared. Only "-38", "-39" and "-43" set the inventory-full
            // flag, and any other reply clears it, including a successful one.
            switch (Saving_Companionstatus_post.Get.text) {
            case "-38":
            case "-39":
            case "-43":
               ItemDetailWindowScreen.g_bInventoryFull = true;
               break;
            default:
               ItemDetailWindowScreen.g_bInventoryFull = false;
               break;
            }
         }

      }
      
      yield return null;
   }

   /// <summary>
   /// Saves the equipped state of one costume armor item. It follows the same two request styles as
   /// InventorySave but sends no inventoryType.
   /// </summary>
   public static IEnumerator InventoryCostumSave (MonoBehaviour mono, int item_id ,Status status) 
   {
      string data = string.Empty;
      string EQ = string.Empty;

      if (status == Status.EQUIPPED)
         EQ = "EQUIPPED";
      else if (status == Status.UNEQUIPPED)
         EQ = "UNEQUIPPED";

      // Example: item 7 unequipped gives "Armor:7+ArmorStatus:UNEQUIPPED".
      data = "Armor:" + item_id + "+ArmorStatus:" + EQ;

      if (ReadOnlyValue.LocalServer) {
         string url = "https://www.belretor.com/DatabasePhp/UpdatePlayerData_SP/Player_Equipment/" +
            "renew_Saving_Player_Equipment_Inventory_Status_Costume.php";
         WWWForm form = new WWWForm ();
         form.AddField ("uuid", GameInformation.UserUniqueID);
         form.AddField ("data", data);

         WWWUtility wwwUtility = new WWWUtility ();

         yield return mono.StartCoroutine (
            wwwUtility.CreateWWW (
               url,
               form,
               (EchoData) => {
                  try
                  {
                     JSONNode root = JSON.Parse (EchoData);
                     // The reply is read under its own JSON key, and a retCode below 1 is turned
                     // into an Exception. No inventory data is reloaded on success.
                     int errorCode = root ["SavePlayerCostumeItemEquipmentStatus"] ["retCode"].AsInt;
                     if (errorCode < 1)
                        return new Exception (wwwUtility.ErrorString (errorCode));

                     return null;
                  }
                  catch (Exception exception)
                  {
                     return exception;
                  }
               },
               false,
               true
            )
         );
      }else{

         string passcode = timerLoadingScreen.key_val;
         string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
         string Saving_Coustum_URL = "https://www.belretor.com/DatabasePhp/UpdatePlayerData_SP/Player_Equipment/" +
         "Saving_Player_Equipment_Inventory_Status_Costume.php";
         WWWForm Saving_Coustum_Form = new WWWForm ();
         Saving_Coustum_Form.AddField ("idnum", GameInformation.UserIDRandNumber);
         Saving_Coustum_Form.AddField ("chargen", GameInformation.CharacterPlayer);
         Saving_Coustum_Form.AddField ("codec", code);
         Saving_Coustum_Form.AddField ("data", data);
         
         WWW Saving_Costum_post = new WWW (Saving_Coustum_URL, Saving_Coustum_Form);

         // yield until Post is done.
         while (!Saving_Costum_post.isDone) {
            yield return Saving_Costum_post.Get;
         }

         // Same wait-and-rerun handling as in InventorySave. On success the reply text is not
         // inspected in this branch.
         if (Saving_Costum_post.error != null) {
            Debug.Log (Saving_Costum_post.error);
            yield return new WaitForSeconds (3f);
            yield return mono.StartCoroutine (InventoryCostumSave (mono, item_id, status));
            yield break;
         }

      }

		yield return null;
	}

	/// <summary>
	/// The switch statements above map each value to a string of the same spelling for the payload.
	/// </summary>
	public enum ItemType
	{
		Weapon,
		Armor,
		Item,
      Amulet,
      Ring1,
      Ring2
	}

	public enum Status
	{
		EQUIPPED,
		UNEQUIPPED
	}
}
