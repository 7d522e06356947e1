/*
 * Buys an item mall product for the current character. It posts the purchase with a check value,
 * reads the "buyItem" reply, stores the server's gold, diamond and stamina totals, and refreshes
 * whichever currency and inventory screens are open. It always closes the confirm and loading
 * panels, even after a refusal.
 */
using System;
using System.Collections;

using SimpleJSON;
using UnityEngine;

public static partial class ServerFunction
{
    public partial class renew_Shop : Shop_Instance
    {
        public static bool m_bIsComplete_MerchantData = false;

        public override IEnumerator Buy(int slotID, string prodID, string transactionID, int nItemCount)
        {
            encode.CEncryption encryption = new encode.CEncryption();
            UIScreenManager.Instance.Show("LoadingWindowPanel2");

            string url = "https://api.game-server.example/DatabasePhp/ItemMall_SP/Shop/renew_ItemMall_Buy.php";

            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("charName", GameInformation.FinalUsername);
            form.AddField("itemPurchased", prodID);
            form.AddField("prodid", slotID);
            form.AddField("orderNumber", transactionID);
            form.AddField("count", nItemCount);
            // The check value is encoded from the sum slotID + nItemCount, so slot 3 with count 2
            // encodes 5 with CEncryption.EncryptionKey.
            form.AddField("encodeClient", encryption.createEncode(encode.CEncryption.EncryptionKey, (slotID + nItemCount)));
            WWWUtility utility = new WWWUtility();
            bool Sucess = false;

            yield return StartCoroutine
            (
                utility.CreateWWW(url, form,
                delegate(string EchoData)
                {
                    try
                    {
                        JSONNode N = JSON.Parse(EchoData);
                        int retCode = N["buyItem"]["retCode"].AsInt;
                        // A code of 1 or more is success. -16 and -17 show the gold or diamond
                        // popup and end without Success, other codes below 1 become an exception
                        // carrying the error text, and -41 and -42 fall through and are treated as
                        // success.
                        if (retCode < 1)
                        {
                            if (retCode == -16)
                            {
                                Error.GoldErrorPopup();
                                return null;
                            }
                            else if (retCode == -17)
                            {
                                Error.DiamondErrorPopup();
                                return null;
                            }
                            else if (retCode != -41 && retCode != -42)
                            {
                                return new Exception(utility.ErrorString(retCode));
                            }
                        }

                        // The totals replace the local values instead of being added, so the local
                        // currency always matches the server's reply.
                        GameInformation.PlayerGold = N["buyItem"]["gold"].AsInt;

                        GameInformation.PlayerGem = N["buyItem"]["diamond"].AsInt;

                        GameInformation.PlayerStamina = N["buyItem"]["stamina"].AsInt;

                        Sucess = true;
                        return null;
                    }
                    catch (Exception error)
                    {
                        return error;
                    }
                },
                false, true)
            );

            if (Sucess == true)
            {
                SoundManager.Instance.PlaySFX("BuySell");

                LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                ItemMallScreen itemMallScreen = UIScreenManager.Instance.GetActiveScreen("ItemMallPanel") as ItemMallScreen;
                BackScreen backScreen = UIScreenManager.Instance.GetActiveScreen("BackPanel") as BackScreen;

                // Clearing these first-load flags makes the material and item tabs reload on their
                // next open, so they pick up the bought items.
                InventoryDataHandler.Instance.FirstLoadMaterial = false;
                InventoryDataHandler.Instance.FirstLoadItem = false;
                InventorySystemScreen inventorySystem = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
                AccessoryUpgrade accessoryUpgrade = UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryUpgrade") as AccessoryUpgrade;

                // The materials tab is rebuilt when it is open or when the accessory upgrade
                // screen is active, and in both cases the inventory then switches to the accessory
                // tab.
                if ((inventorySystem != null && inventorySystem.IsMaterialsTabOpen == true) ||
                    (inventorySystem != null && accessoryUpgrade != null))
                {
                    yield return StartCoroutine(inventorySystem.InitializeMaterialsTab(false, false));
                    inventorySystem.OnAccessoryTabButtonClick();
                }

                if (backScreen != null)
                {
                    backScreen.InitializePlayerCurrency();
                }

                if (lobbyHUDScreen != null)
                {
                    lobbyHUDScreen.InitializeHUDLabels();
                }

                if (itemMallScreen != null)
                {
                    itemMallScreen.InitializePlayerCurrency();

                    InventoryDataHandler.Instance.FirstLoadMaterial = false;
                    InventoryDataHandler.Instance.FirstLoadArmorCostume = false;
                }

                NoGuildScreen noGuild = UIScreenManager.Instance.GetActiveScreen("NoGuildPanel") as NoGuildScreen;
                if (noGuild != null)
                {
                    noGuild.InitText();
                }

                var guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();
                if (guildScreen != null)
                {
                    guildScreen.OnInitialized();
                }
            }

            // Runs whether or not the purchase succeeded, so a refused purchase also closes the
            // confirmation panel.
            UIScreenManager.Instance.ForceHide("ItemMallConfirmPurchasePanel");

            LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loadingWindowScreen != null)
            {
                loadingWindowScreen.OnBack();
            }
        }
    }
}
