using encode;
using SimpleJSON;
using System;
using System.Collections;
using UnityEngine;

public static partial class ServerFunction
{
    public partial class renewMarket : Market_Instance
    {
        /// <summary>
        /// Lists an item on the market. Prices that do not parse as integers are sent as 0.
        /// </summary>
        public override IEnumerator Add_Item(int item_inventory_ID, string gold_price, string dia_price, int duration_type, int market_type, int inventoryType)
        {
            UIScreenManager.Instance.Show("LoadingWindowPanel2");

            string url = "https://www.gameserver.example/DatabasePhp/Market/renew_Add_Item.php";
            CEncryption cEncryption = new CEncryption();
            WWWUtility wwwUtil = new WWWUtility();
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);

            int gold, dia;

            gold = 0;
            int.TryParse(gold_price, out gold);

            dia = 0;
            int.TryParse(dia_price, out dia);
            form.AddField("market", market_type);

            form.AddField("inventoryID", item_inventory_ID);
            form.AddField("inventoryType", inventoryType);


            form.AddField("priceG", gold);
            form.AddField("priceD", dia);
            form.AddField("dur_type", duration_type);
            // The integers are summed, not joined, before encoding; e.g. market 1, ID 100, type 5,
            // gold 50 and dia 0 encode 156. The server must build the same sum.
            form.AddField("encodeClient", cEncryption.createEncode(CEncryption.EncryptionKey, market_type + item_inventory_ID + inventoryType + gold + dia));
            yield return StartCoroutine(wwwUtil.CreateWWW(url, form, (EchoData) =>
            {
                try
                {
                    JSONNode res = null;
                    int ret = JSON.Parse(EchoData, "addItem", out res);
                    // Handled negative codes show their popup and then still close the
                    // confirmation panel and play the register sound.
                    if (ret < (int)retValue.OK)
                    {
                        if (ret == (int)retValue.MARKET_FOUND_ITEM)
                        {
                            ServerFunction.Error.MarketAddItemError2();
                        }
                        else if (ret == (int)retValue.MARKET_ADD_ITEM_ALREADY)
                        {
                            ServerFunction.Error.MarketAddItemError();
                        }
                        else if (ret == (int)retValue.NOT_ENOUGH_GOLD)
                        {
                            ServerFunction.Error.GoldErrorPopup();
                        }
                        else
                        {
                            return new Exception(wwwUtil.ErrorString(ret));
                        }
                        SoundManager.Instance.PlaySFX("TradeRegister");
                        UIScreenManager.Instance.ForceHide("TradeConfirmationPanel");
                    }
                    else
                    {
                        // Only gold is updated from the reply; each open currency view is
                        // refreshed if present.
                        GameInformation.PlayerGold = res["Gold"].AsInt;

                        LobbyHUDScreen mainHUD = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                        TradeScreen tradeScreen = UIScreenManager.Instance.GetActiveScreen("TradePanel") as TradeScreen;
                        TradeToScreen tradeToScreen = UIScreenManager.Instance.GetActiveScreen("TradeToPanel") as TradeToScreen;

                        if (mainHUD != null)
                        {
                            mainHUD.InitializeHUDLabels();
                        }
                        if (tradeScreen != null)
                        {
                            tradeScreen.initializeCurrencies();
                        }
                        if (tradeToScreen != null)
                        {
                            tradeToScreen.initializeCurrencies();
                        }

                        // The confirmation panel is read before it is hidden, because its ItemName
                        // fills the success notice.
                        TradeConfirmationScreen confirmPanel = UIScreenManager.Instance.GetActiveScreen("TradeConfirmationPanel") as TradeConfirmationScreen;
                        UIScreenManager.Instance.Show("TradeRegisterSuccessPanel");
                        TradeRegisterSuccessScreen noticePanel = UIScreenManager.Instance.GetActiveScreen("TradeRegisterSuccessPanel") as TradeRegisterSuccessScreen;
                        noticePanel.InitializeItemName(confirmPanel.ItemName);
                        SoundManager.Instance.PlaySFX("TradeRegister");
                        UIScreenManager.Instance.ForceHide("TradeConfirmationPanel");
                    }
                    return null;
                }
                catch (Exception e)
                {
                    return e;
                }
            }));

            // Runs on every outcome, including an exception returned to CreateWWW, so the loading
            // window set up at the start is closed.
            LoadingWindowScreen loading = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loading != null)
            {
                loading.OnBack();
            }
        }
    }
}
