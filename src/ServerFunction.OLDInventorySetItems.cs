/*
 * Sends inventory and item-fuse updates to the server for OLDInventory. SendStatus posts a fuse
 * status and calls the caller's action only when the server reports success. The two Set methods
 * read the incoming ID list as pairs and keep the entry at each even index. An ID that is already
 * in the local inventory is raised by one before it is sent. OLDInventory sends this reduced list,
 * while any subclass sends the original list unchanged.
 */
using SimpleJSON;
using System.Security;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public static partial class ServerFunction{
    public partial class OLDInventory : Inventory_Instance{

		public IEnumerator Client_Set_Inventory_Data_V2 (int item_ID)
		{
			yield return null;
		}

		public IEnumerator Get_Inventory_Data_V2 ()
		{
			yield break;
		}

		public IEnumerator Set_a_Item_inInventory_v2 (int characterID, List<int> itemID_List)
		{
			yield break;
		}

        /// <summary>
        /// Starts SendStatus on this object and returns the Coroutine, so a caller can yield on it
        /// to wait for the request.
        /// </summary>
        public Coroutine FuseStatus(string characterType, int weaponID, int inventoryType, System.Action action)
        {
            return StartCoroutine(SendStatus(characterType, weaponID, inventoryType, action));
        }

        /// <summary>
        /// Posts the user's unique ID, character type, weapon ID and inventory status. Yielding the
        /// enumerator directly runs the request inside this coroutine.
        /// </summary>
        IEnumerator SendStatus(string characterType, int weaponID, int inventoryType, System.Action action){
            string url = "https://www.belretor.com/DatabasePhp/Etc/renew_CalculateItemFuseStatus.php";
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("character_type_id", characterType);
            form.AddField("update_itemID", weaponID);
            form.AddField("inventory_status", inventoryType);
            WWWUtility wWWUtility = new WWWUtility();
            yield return wWWUtility.CreateWWW(url, form, (string EchoData) =>
            {
                try
                {
                    var N = JSON.Parse(EchoData);
                    int retCode = N["calculateFuseStatus"]["retCode"].AsInt;
                    // A retCode of 0 or below becomes an exception carrying ErrorString's message,
                    // and the action is skipped.
                    if (retCode < 1)
                    {
                        string dbErrorMessage = wWWUtility.ErrorString(retCode);
                        return new Exception(dbErrorMessage);
                    }
                    if (action != null)
                        action();
                    return null;
                }
                catch (Exception e)
                {
                    return e;
                }
            }, false, true);
        }

        public IEnumerator Client_Set_Inventory_Data (int item_ID)
		{
			yield return null;
		}

		/// <summary>
		/// Finishes only after LoadWeaponInventoryData has run to the end.
		/// </summary>
		public IEnumerator Get_Inventory_Data ()
		{
			yield return StartCoroutine (LoadWeaponInventoryData ());
			yield break;
		}

		/// <summary>
		/// Takes the entries at indices 0, 2, 4 and so on as weapon IDs. For example, 5 entries
		/// give (int)2.5 + 1 = 3 slots, filled from indices 0, 2 and 4. An empty list counts as
		/// even and sends an empty list.
		/// </summary>
		public IEnumerator Set_a_Item_inInventory (int character_ID, List<int> itemID_List)
		{
			int value = 0;
			// In the odd case, only the final slot is checked against the weapon inventory.
			if (itemID_List.Count % 2 != 0) {
				int WeaponCount = (int)(itemID_List.Count * 0.5f) + 1;
				int[] Weapon_InventoryID = new int[WeaponCount];
				int counter = 0;

				// In the odd branch the last slot takes the unpaired last entry.
				for (int i = 0; i < WeaponCount; ++i) {
					if (i != WeaponCount - 1) {
						Weapon_InventoryID [counter] = itemID_List [i * 2];
						++counter;
					} else {
						Weapon_InventoryID [counter] = itemID_List [i * 2];
						// If that weapon is already in the inventory, its stored ID is incremented
						// by one before it is sent.
						if (InventoryDataHandler.Instance.WeaponInventorySlot.Find (x => x.WeaponItemData.itemID.Equals (Weapon_InventoryID [counter])) != null) {
							++Weapon_InventoryID [counter];
							++value;
						}
					}
				}

				// The exact type check means only OLDInventory itself sends the reduced list, and
				// a subclass sends itemID_List as it came in.
				ServerFunction.Inventory.Set_Data (character_ID, (this.GetType()==typeof(OLDInventory)) ? Weapon_InventoryID.ToList() : itemID_List, null);

			} else if (itemID_List.Count % 2 == 0) {
				// For example, 4 entries give 2 slots, taken from indices 0 and 2, and every slot
				// is checked against the inventory.
				int WeaponCount = (int)(itemID_List.Count * 0.5f);
				int[] Weapon_InventoryID = new int[WeaponCount];
				int counter = 0;

				for (int i = 0; i < WeaponCount; ++i) {
					Weapon_InventoryID [counter] = itemID_List [i * 2];
					++counter;

					{
						// counter has already moved past the slot just filled, so counter - 1
						// refers to that slot.
						if (InventoryDataHandler.Instance.WeaponInventorySlot.Find (x => x.WeaponItemData.itemID.Equals (Weapon_InventoryID [counter - 1])) != null) {
							++Weapon_InventoryID [counter - 1];
							++value;
						}
					}
				}

				ServerFunction.Inventory.Set_Data (character_ID, (this.GetType()==typeof(OLDInventory)) ? Weapon_InventoryID.ToList() : itemID_List, null);
			}
			yield break;
		}

		/// <summary>
		/// Works like the weapon version, but checks ArmorInventorySlot and sends the result
		/// through Set_Armor_InInventory.
		/// </summary>
		public IEnumerator Set_Armor_In_Inventory (int character_ID, List<int> itemID_List)
		{
			int value = 0;
			if (itemID_List.Count % 2 != 0) {
				// For example, 3 entries gives (int)(1.5) + 1 = 2 slots, and the last slot takes
				// the unpaired last entry.
				int ArmorCount = (int)(itemID_List.Count * 0.5f) + 1;
				int[] Armor_InventoryID = new int[ArmorCount];
				int counter = 0;

				for (int i = 0; i < ArmorCount; ++i) {
					if (i != ArmorCount - 1) {
						Armor_InventoryID [counter] = itemID_List [i * 2];
						++counter;
					} else {
						Armor_InventoryID [counter] = itemID_List [i * 2];
						if (InventoryDataHandler.Instance.ArmorInventorySlot.Find (x => x.ArmorItemData.itemID.Equals (Armor_InventoryID [counter])) != null) {
							++Armor_InventoryID [counter];
							++value;
						}
					}
				}
				// As in the weapon case, only OLDInventory itself sends the reduced array, and a
				// subclass sends the original list.
				ServerFunction.Inventory.Set_Armor_InInventory (character_ID, (this.GetType()==typeof(OLDInventory)) ? Armor_InventoryID.ToList() : itemID_List);
			} else if (itemID_List.Count % 2 == 0) {
				// An even count gives exactly half as many slots, and each slot is checked and may
				// be raised by one.
				int ArmorCount = (int)(itemID_List.Count * 0.5f);
				int[] Armor_InventoryID = new int[ArmorCount];
				int counter = 0;

				for (int i = 0; i < ArmorCount; ++i) {
					Armor_InventoryID [counter] = itemID_List [i * 2];
					++counter;

					{
						if (InventoryDataHandler.Instance.ArmorInventorySlot.Find (x => x.ArmorItemData.itemID.Equals (Armor_InventoryID [counter - 1])) != null) {
							++Armor_InventoryID [counter - 1];
							++value;
						}
					}
				}
                ServerFunction.Inventory.Set_Armor_InInventory (character_ID, (this.GetType()==typeof(OLDInventory)) ? Armor_InventoryID.ToList() : itemID_List);
			}
			yield break;
		}
    }
}
