/*
 * Saves the equipped potions, a companion's accessories and the companion team, each in two ways.
 * renewSave posts a uuid to the renew_ pages through WWWUtility.CreateWWW, reads a retCode from
 * the JSON reply and returns an Exception when it is below Success. OLDSave posts idnum, chargen
 * and an md5 code to the older pages through SendLog's WWW, and it runs itself again on any
 * request error. Both back ends call AddPotionFields, so they send the same four potion fields.
 */
using System;
using System.Collections;
using SimpleJSON;
using UnityEngine;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public static partial class ServerFunction
{
    /// <summary>
    /// The JSON back end's saves: the equipped potions, a companion's accessories and the
    /// companion team (the same data OLDSave sends to the md5-signed pages).
    /// </summary>
    public class renewSave : Save_Instance
    {
        /// <summary>
        /// Saves the item id and count of both equipped potion slots.
        /// </summary>
        public override IEnumerator SavePotion()
        {
            string url = "https://api.game-server.example/DatabasePhp/UpdatePlayerData_SP/Player_Items/renew_Save_Character_Potion.php";

            WWWForm form = new WWWForm();
            // The player is identified by UserUniqueID alone; no md5 code is sent, unlike OLDSave
            // below.
            form.AddField("uuid", GameInformation.UserUniqueID);
            AddPotionFields(form);

            WWWUtility web = new WWWUtility();
            yield return M.StartCoroutine(web.CreateWWW(url, form, EchoData =>
            {
                try
                {
                    // The retCode sits under characterSavePotion. A value below eError.Success
                    // becomes an Exception with ErrorString's message, and a parse failure is
                    // caught and returned the same way. Nothing is kept from a successful reply.
                    int retCode = JSON.Parse(EchoData)["characterSavePotion"]["retCode"].AsInt;
                    if (retCode < (int)WWWUtility.eError.Success)
                    {
                        return new Exception(web.ErrorString(retCode));
                    }
                    return null;
                }
                catch (Exception e)
                {
                    return e;
                }
            }, false, false));
        }

        /// <summary>
        /// Saves which accessories a companion wears; CompanionData is
        /// "Companion:id+Amulet:id+AmuletStatus:...+Ring1:...+Ring2:..." as the detail screens build it.
        /// </summary>
        public override IEnumerator SaveCompanionAccessory(string CompanionData)
        {
            string url = "https://api.game-server.example/DatabasePhp/UpdatePlayerData_SP/Player_Equipment/renew_Saving_Player_Companion_Accessory_Status.php";

            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("data", CompanionData);

            WWWUtility web = new WWWUtility();
            yield return M.StartCoroutine(web.CreateWWW(url, form, EchoData =>
            {
                try
                {
                    // Same check as SavePotion, but read under SavePlayerCompanionAccessoryStatus.
                    int retCode = JSON.Parse(EchoData)["SavePlayerCompanionAccessoryStatus"]["retCode"].AsInt;
                    if (retCode < (int)WWWUtility.eError.Success)
                    {
                        return new Exception(web.ErrorString(retCode));
                    }
                    return null;
                }
                catch (Exception e)
                {
                    return e;
                }
            }, false, true));
        }

        /// <summary>
        /// Saves the companion team. On success the world map inventory closes, or else
        /// SucessAction runs, as in OLDSave.
        /// </summary>
        public override IEnumerator SavingCompanionStatus(Action SucessAction, string CompanionData, bool isStart = false)
        {
            // With isStart false a loading panel covers the save and is closed afterwards, whether
            // or not the save succeeded. With isStart true no panel is shown and SucessAction
            // never runs.
            if (isStart == false)
            {
                UIScreenManager.Instance.Show("LoadingWindowPanel2");
            }

            string url = "https://api.game-server.example/DatabasePhp/UpdatePlayerData_SP/Player_Equipment/renew_Saving_Player_Companion_Inventory_Status.php";

            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("data", CompanionData);

            // saved is set only inside the callback on a good retCode, and it is read only after
            // CreateWWW's coroutine has been waited on. A failed or rejected save therefore skips
            // both closing the inventory and SucessAction.
            bool saved = false;
            WWWUtility web = new WWWUtility();
            yield return M.StartCoroutine(web.CreateWWW(url, form, EchoData =>
            {
                try
                {
                    int retCode = JSON.Parse(EchoData)["SavePlayerCompanionStatus"]["retCode"].AsInt;
                    if (retCode < (int)WWWUtility.eError.Success)
                    {
                        return new Exception(web.ErrorString(retCode));
                    }
                    saved = true;
                    return null;
                }
                catch (Exception e)
                {
                    return e;
                }
            }, false, false));

            if (isStart == false)
            {
                LoadingWindowScreen loading = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                if (loading != null)
                {
                    loading.OnBack();
                }
            }

            // An open world map inventory takes precedence: it is closed even when isStart is
            // true, and SucessAction is then skipped. With no inventory panel open, isStart false
            // and a non-null SucessAction, the action runs once.
            if (saved)
            {
                WorldMapInventoryScreen worldMapInventoryScreen = UIScreenManager.Instance.GetActiveScreen("WorldMapInventoryPanel") as WorldMapInventoryScreen;
                if (worldMapInventoryScreen != null)
                {
                    worldMapInventoryScreen.OnBack();
                }
                else if (isStart == false && SucessAction != null)
                {
                    SucessAction();
                }
            }
        }
    }

    /// <summary>
    /// The fields both back ends take for the potion save: item id and count of each potion slot.
    /// </summary>
    private static void AddPotionFields(WWWForm form)
    {
        // A slot whose ItemData is null is sent as item 0 with count 0, so an empty slot still
        // fills both of its fields.
        Item potionOne = EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData;
        Item potionTwo = EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData;
        form.AddField("slot1", potionOne != null ? potionOne.itemID : 0);
        form.AddField("countslot1", potionOne != null ? potionOne.itemCount : 0);
        form.AddField("slot2", potionTwo != null ? potionTwo.itemID : 0);
        form.AddField("countslot2", potionTwo != null ? potionTwo.itemCount : 0);
    }

    public partial class OLDSave : Save_Instance
    {
        public override IEnumerator SavePotion()
        {
            // codec is the Md5Sum of the user id, the character and timerLoadingScreen.key_val
            // joined as text, as in the old skill calls.
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + timerLoadingScreen.key_val);
            string Save_Potion_Url = "https://api.game-server.example/DatabasePhp/UpdatePlayerData_SP/Player_Items/Save_Character_Potion.php";

            WWWForm Save_Potion_Form = new WWWForm();
            Save_Potion_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Save_Potion_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Save_Potion_Form.AddField("codec", code);
            AddPotionFields(Save_Potion_Form);
            WWW Save_Potion_post = new WWW(Save_Potion_Url, Save_Potion_Form);
            yield return Save_Potion_post.Get;

            // On a request error the whole save runs again and this call waits for it; the text of
            // a successful reply is never read.
            if (Save_Potion_post.error != null)
            {
                yield return M.StartCoroutine(SavePotion());
            }
        }

        public override IEnumerator SaveCompanionAccessory(string CompanionData)
        {
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + timerLoadingScreen.key_val);
            string Saving_CompanionAccessory_Url = "https://api.game-server.example/DatabasePhp/UpdatePlayerData_SP/Player_Equipment/Saving_Player_Companion_Accessory_Status.php";

            WWWForm Saving_CompanionAccessory_Form = new WWWForm();
            Saving_CompanionAccessory_Form.AddField("idnum", GameInformation.UserIDRandNumber);
            Saving_CompanionAccessory_Form.AddField("chargen", GameInformation.CharacterPlayer);
            Saving_CompanionAccessory_Form.AddField("codec", code);
            Saving_CompanionAccessory_Form.AddField("data", CompanionData);
            WWW Saving_CompanionAccessory_post = new WWW(Saving_CompanionAccessory_Url, Saving_CompanionAccessory_Form);
            yield return Saving_CompanionAccessory_post.Get;

            // After a request error the retry is waited on, and yield break keeps the failed reply
            // from reaching the checks below.
            if (Saving_CompanionAccessory_post.error != null)
            {
                yield return M.StartCoroutine(SaveCompanionAccessory(CompanionData));
                yield break;
            }

            // Reply 2 shows Invalid and reply 3 shows Database Error. The panel is shown first so
            // that GetActiveScreen can find it, and any other reply counts as done.
            if (Saving_CompanionAccessory_post.text == "2" || Saving_CompanionAccessory_post.text == "3")
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel");
                DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                errorScreen.InitializeMessage(Saving_CompanionAccessory_post.text == "2" ? "Invalid" : "Database Error");
            }
        }
    }
}
