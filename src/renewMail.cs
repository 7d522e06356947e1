/*
 * Sends the mail-claim and open-mail requests as form posts, reads their JSON answers through
 * WWWUtility.CreateWWW, and maps negative retCodes to the shared popups in ServerFunction.Error.
 * Each post identifies the player by unique id, device model, operating system and email address,
 * or the text "null". Each callback returns null when the answer is handled and an Exception
 * otherwise. A successful claim updates gold, gem and stamina, refreshes the scene's HUD, and then
 * shows the claim panel or reloads the mail list.
 */
using SimpleJSON;
using System;
using System.Collections;
using UnityEngine;

public static partial class ServerFunction
{
    /// <summary>
    /// retCode values of the mail and market answers (the inventory-full codes are the ones
    /// Error.InventoryFull(int) maps).
    /// </summary>
    public enum retValue
    {
        /// <summary>
        /// Every check compares against OK with less-than, so any code below 1 counts as a failure
        /// and any code of 1 or more as success.
        /// </summary>
        OK = 1,
        NOT_ENOUGH_GOLD = -16,
        INVENTORY_FULL_WEAPON = -38,
        INVENTORY_FULL_ARMOR = -39,
        INVENTORY_FULL_COMPANION = -40,
        INVENTORY_FULL_MATERIAL = -42,
        INVENTORY_FULL_ACCESSORY = -43,
        INVENTORY_FULL_COSTUME = -44,
        MAIL_OVERLAP = -63,
        MARKET_ADD_ITEM_ALREADY = -64,
        MARKET_FOUND_ITEM = -65,
    }

    public partial class renewMail : Mail_Instance
    {
        /// <summary>
        /// Claims one mail's reward via the JSON endpoint. A negative retCode for a full inventory
        /// or an already-claimed mail shows its own popup and then returns without the
        /// currency update; any other negative code is returned as an exception to CreateWWW.
        /// </summary>
        public override IEnumerator MailReceive(int mail_id, int mailType, MailReward reward)
        {
            string Claim_Mail_URL = "https://www.gameserver.example/DatabasePhp/Mail/renew_Claim_Mail_Reward.php";
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("mail_id", mail_id);
            form.AddField("mail_type", mailType);
            form.AddField("DeviceModel", SystemInfo.deviceModel);
            form.AddField("operatingSystem", SystemInfo.operatingSystem);

            // Without a stored email address the literal text "null" is sent, so the field is
            // always present.
            if (GameInformation.EmailAdress != null)
            {
                form.AddField("Email", GameInformation.EmailAdress);
            }
            else
            {
                form.AddField("Email", "null");
            }

            WWWUtility wwwUtil = new WWWUtility();
            // success is captured by the callback and read only after CreateWWW has finished; it
            // gates the panel work below.
            bool success = false;
            yield return StartCoroutine(wwwUtil.CreateWWW(Claim_Mail_URL, form, (EchoData) =>
            {
                try
                {
                    var root = JSON.Parse(EchoData);
                    // Anything the callback throws while reading the answer is caught and returned
                    // to CreateWWW as its result.
                    int ret = (int)root["mailReward"]["retCode"];

                    var res = root["mailReward"];
                    if (ret < (int)retValue.OK)
                    {
                        if (ret == (int)retValue.INVENTORY_FULL_WEAPON)
                        {
                            ServerFunction.Error.InventoryFull(ServerFunction.Error.InventoryType.Weapons);
                        }
                        else if (ret == (int)retValue.INVENTORY_FULL_ARMOR)
                        {
                            ServerFunction.Error.InventoryFull(ServerFunction.Error.InventoryType.Armor);
                        }
                        else if (ret == (int)retValue.INVENTORY_FULL_COMPANION)
                        {
                            ServerFunction.Error.InventoryFull(ServerFunction.Error.InventoryType.Companion);
                        }
                        else if (ret == (int)retValue.INVENTORY_FULL_MATERIAL)
                        {
                            ServerFunction.Error.InventoryFull(ServerFunction.Error.InventoryType.Material);
                        }
                        else if (ret == (int)retValue.INVENTORY_FULL_ACCESSORY)
                        {
                            ServerFunction.Error.InventoryFull(ServerFunction.Error.InventoryType.Accessory);
                        }
                        else if (ret == (int)retValue.INVENTORY_FULL_COSTUME)
                        {
                            ServerFunction.Error.InventoryFull(ServerFunction.Error.InventoryType.Costume);
                        }
                        else if (ret == (int)retValue.MAIL_OVERLAP)
                        {
                            ServerFunction.Error.MailOverlap();
                        }
                        else
                        {
                            return new Exception(wwwUtil.ErrorString(ret));
                        }
                        // The popup cases return null, so CreateWWW receives no error for them and
                        // success stays false.
                        return null;
                    }
                    // Reached only on OK, so Gold, Gem and Sta are read from res after a
                    // successful claim.
                    success = true;
                    GameInformation.PlayerGold = res["Gold"].AsInt;
                    GameInformation.PlayerGem = res["Gem"].AsInt;
                    GameInformation.PlayerStamina = res["Sta"].AsInt;

                    ActiveScreen activePanel = null;
                    if (GameInformation.SceneName == "Lobby")
                    {
                        activePanel = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel");
                        (activePanel as LobbyHUDScreen).InitializePlayerInfoHUD();
                    }
                    else if (GameInformation.SceneName == "Mine")
                    {
                        activePanel = UIScreenManager.Instance.GetActiveScreen("MinePanel");
                        (activePanel as MineHUDPanel).InitializePlayerInfoHUD();
                    }
                    return null;
                }
                catch (Exception e)
                {
                    return e;
                }
            }));

            // The claim panel is shown with the reward passed in. With the message tab open, the
            // list is reloaded instead.
            if (success)
            {
                MailScreen mailScreen = (MailScreen)UIScreenManager.Instance.GetActiveScreen("MailPanel");
                if (!mailScreen.bisMessageTabOpen)
                {
                    UIScreenManager.Instance.Show("MailClaimPanel", string.Empty);

                    MailClaimScreen mailClaimScreen = UIScreenManager.Instance.GetActiveScreen("MailClaimPanel") as MailClaimScreen;
                    mailClaimScreen.InitializeData(reward);
                }
                else
                {
                    // The reload goes through ServerFunction.Mail rather than this instance, and
                    // its enumerator is yielded so the claim waits for it.
                    yield return ServerFunction.Mail.LoadMail(mailScreen);
                }
            }
        }


        /// <summary>
        /// Reports one mail as opened. Only MAIL_OVERLAP gets a popup; other negative retCodes
        /// become an exception, and an OK answer changes nothing locally.
        /// </summary>
        public override IEnumerator OpenMail(int char_mailID, int mail_type)
        {
            string Load_Mail_URL = "https://www.gameserver.example/DatabasePhp/Mail/renew_Character_OpenMail.php";
            WWWForm Load_Mail_Form = new WWWForm();
            Load_Mail_Form.AddField("uuid", GameInformation.UserUniqueID);
            Load_Mail_Form.AddField("mail_id", char_mailID);
            Load_Mail_Form.AddField("mail_type", mail_type);
            Load_Mail_Form.AddField("DeviceModel", SystemInfo.deviceModel);
            Load_Mail_Form.AddField("operatingSystem", SystemInfo.operatingSystem);

            if (GameInformation.EmailAdress != null)
            {
                Load_Mail_Form.AddField("Email", GameInformation.EmailAdress);
            }
            else
            {
                Load_Mail_Form.AddField("Email", "null");
            }

            WWWUtility wwwUtil = new WWWUtility();
            yield return ServerFunction.StartCoroutine(wwwUtil.CreateWWW(Load_Mail_URL, Load_Mail_Form, (x) =>
            {
                var root = JSON.Parse(x);
                int ret = root["openMail"]["retCode"].AsInt;

                if (ret < (int)retValue.OK)
                {
                    if (ret == (int)retValue.MAIL_OVERLAP)
                    {
                        ServerFunction.Error.MailOverlap();
                    }
                    else
                    {
                        return new Exception(wwwUtil.ErrorString(ret));
                    }
                }
                return null;
            }, false, true));
        }
    }
}
