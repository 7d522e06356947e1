/*
 * Fetches per-item data from a server for an inventory slot and stores it in shared inventory
 * state. DisplayItemItemStats posts the player id, the character and the item name, plus a hash
 * built from these and a loading-screen key. It writes the two comma-separated values it gets back
 * into the item slot selected on the active inventory panel, then opens the detail window.
 * DisplayNextStat posts the current equipment stats and writes the returned next-level values into
 * this slot's weapon or armor data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public partial class InventorySlot : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

    /// <summary>
    /// RequirementItemLoader counts a material slot toward what the player owns only when its state
    /// is FULL.
    /// </summary>
    public enum SlotState
    {
        EMPTY,
        OCCUPIED,
        FULL,
        LOCKED,
        SIZE
    }

    public IEnumerator DisplayItemItemStats(InventorySystemScreen inventorySystemScreen, string PotionName)
    {
        // The loading panel is shown only when it is not already open, so the retry below
        // re-enters without opening a second one.
        if (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") == null)
        {
            UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty);
        }

        BlacksmithAdvanceScreen blacksmithAdvanceScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;
        BlacksmithUpgradeEquipmentScreen blacksmithUpgradeEquipmentScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel") as BlacksmithUpgradeEquipmentScreen;

        // The codec field hashes the user id, the character and this key, joined in that order;
        // the request also carries the id and character as separate fields.
        string passcode = timerLoadingScreen.key_val;
        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
        string load_item_data_Url = "https://www.belretor.example/DatabasePhp/LoadPlayer_V2/PlayerItem/LoadPlayer_Item_AdditionalData_PerTouch.php";
        WWWForm Item_Details_Form = new WWWForm();

        Item_Details_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        Item_Details_Form.AddField("chargen", GameInformation.CharacterPlayer);
        Item_Details_Form.AddField("item", PotionName);
        Item_Details_Form.AddField("codec", code);

        WWW load_item_data_post = new WWW(load_item_data_Url, Item_Details_Form);
        yield return load_item_data_post.Get;

        LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;

        // On a network error the coroutine restarts itself and waits for that run, so the lines
        // below run only for a request that got a response.
        if (load_item_data_post.error != null)
        {
            yield return StartCoroutine(DisplayItemItemStats(inventorySystemScreen, PotionName));
            yield break;
        }

        // Both the "2" and "0" replies close the loading panel first, then open the error panel
        // with a fixed message and skip the detail window.
        if (load_item_data_post.text == "2")
        {
            if (loadingWindowScreen != null)
            {
                loadingWindowScreen.OnBack();
            }

            UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
            DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            dynamicErrorScreen.InitializeMessage("Invalid Code");
            yield break;
        }

        if (load_item_data_post.text == "0")
        {
            if (loadingWindowScreen != null)
            {
                loadingWindowScreen.OnBack();
            }

            UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
            DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            dynamicErrorScreen.InitializeMessage("No Data");
            yield break;
        }

        else 
        {
            // Any other reply is read as comma-separated numbers; for example "0.5,30" gives
            // effectRate 0.5 and itemMaxCooldown 30. The values go to the slot selected on the
            // active inventory panel, found by its slotIndex, not through the screen passed in.
            string[] itemData = load_item_data_post.text.Split(',');

            // Detail
            InventorySystemScreen inventorySystemScreen2 = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
            InventoryDataHandler.Instance.ItemInventorySlot[inventorySystemScreen2.CurrentSlot.slotIndex].ItemData.effectRate = float.Parse(itemData[0]);
            InventoryDataHandler.Instance.ItemInventorySlot[inventorySystemScreen2.CurrentSlot.slotIndex].ItemData.itemMaxCooldown = float.Parse(itemData[1]);
        }

        if (loadingWindowScreen != null)
        {
            loadingWindowScreen.OnBack();
        }

        // The blacksmith screens were looked up before the request, so the detail window opens
        // only when neither of them was active at that point.
        if (blacksmithAdvanceScreen == null && blacksmithUpgradeEquipmentScreen == null)
        {
            inventorySystemScreen.ShowItemDetailWindow();
        }
    }

    public IEnumerator DisplayNextStat(int curdef, int atkmin, int atkmax, int itemlevel, string EquipType)
    {
        string display_next_stat_Url = "https://www.belretor.example/DatabasePhp/SavePlayerData_V2/SavePlayer_V2.1/Player_Upgrades/Calculate_Upgraded_Equipment_Next_Stats.php";
        WWWForm Next_Stat_Form = new WWWForm();

        Next_Stat_Form.AddField("curdef", curdef);
        Next_Stat_Form.AddField("curatkmin", atkmin);
        Next_Stat_Form.AddField("curatkmax", atkmax);
        Next_Stat_Form.AddField("EquipType", EquipType);
        Next_Stat_Form.AddField("itemlevel", itemlevel);

        WWW display_next_stat_post = new WWW(display_next_stat_Url, Next_Stat_Form);
        yield return display_next_stat_post.Get;

        if (display_next_stat_post.error != null)
        {
            // A network error retries after a pause until a request succeeds.
            yield return new WaitForSeconds(3f);
            yield return StartCoroutine(DisplayNextStat(curdef, atkmin, atkmax, itemlevel, EquipType));
            yield break;
        }

        // The weapon check comes first, so when both data objects are set only the weapon values
        // change. A reply of "15,22" sets next attack min 15 and max 22; for armor only the first
        // value is read, so "40" sets next defense 40.
        string[] nextStatData = display_next_stat_post.text.Split(',');

        if (weaponItemData != null)
        {
            weaponItemData.nextAttackMinValue = int.Parse(nextStatData[0]);
            weaponItemData.nextAttackMaxValue = int.Parse(nextStatData[1]);
        }
        else if (armorItemData != null)
        {
            armorItemData.nextDefValue = int.Parse(nextStatData[0]);
        }
    }
}
