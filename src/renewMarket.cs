/*
 * Carries out the market operations of the trade screens: putting an inventory item up for sale,
 * listing a market's offers, viewing one offer, buying it and repricing one's own offer. Every
 * request posts the player's unique id and its operation fields through WWWUtility.CreateWWW. Each
 * callback gets a retCode and one named JSON section from JSON.Parse, shows the popup for a known
 * failure code and returns any other failure as an Exception. Add_Item updates the panels itself;
 * the other operations pass a success to the caller's action or to MarketItemView, MarketBought or
 * MarketPriceChanged. Add_Item and Buy_Item also show the loading window while their request runs.
 */
using encode;
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static partial class ServerFunction
{
    public partial class renewMarket : Market_Instance
    {
        /// <summary>
        /// The trade confirmation panel must be active when the answer is OK, since the success
        /// panel takes its item name from it.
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
            // Prices arrive as text. TryParse leaves 0 for anything that is not a whole number, so
            // "abc" or an empty price is sent as 0.
            int.TryParse(gold_price, out gold);

            dia = 0;
            int.TryParse(dia_price, out dia);
            form.AddField("market", market_type);

            form.AddField("inventoryID", item_inventory_ID);
            form.AddField("inventoryType", inventoryType);


            form.AddField("priceG", gold);
            form.AddField("priceD", dia);
            form.AddField("dur_type", duration_type);
            // The values given to createEncode are all ints, so they are added, not joined: market
            // 1, inventory id 100, type 4, gold 500 and diamonds 0 give 605, which is encoded with
            // CEncryption.EncryptionKey.
            form.AddField("encodeClient", cEncryption.createEncode(CEncryption.EncryptionKey, market_type + item_inventory_ID + inventoryType + gold + dia));
            yield return StartCoroutine(wwwUtil.CreateWWW(url, form, (EchoData) =>
            {
                try
                {
                    JSONNode res = null;
                    int ret = JSON.Parse(EchoData, "addItem", out res);
                    // The three known failure codes show their popups and then fall through to the
                    // register sound and the closing of the confirmation panel, the same steps a
                    // success ends with. Other codes return an exception before those steps.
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
                        // Only gold is taken from the answer. Each currency view is refreshed only
                        // if its screen is active.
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

                        // The confirmation panel is read before it is hidden, because the success
                        // panel takes its item name from it.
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

            // Once CreateWWW returns, the loading window is closed if it is still active, whatever
            // the outcome.
            LoadingWindowScreen loading = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loading != null)
            {
                loading.OnBack();
            }
        }

        /// <summary>
        /// Loads the listings of one category (inventory_type, 0 for all) of a market. The answer's
        /// MarketList rows become one string column per field, in the form TradeScreen reads.
        /// </summary>
        public override IEnumerator Item_List(int inventory_type, int market_id, Action<Dictionary<string, string[]>> action)
        {
            string url = "https://www.gameserver.example/DatabasePhp/Market/renew_Item_List.php";
            WWWUtility wwwUtil = new WWWUtility();
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("market", market_id);
            form.AddField("inventoryType", inventory_type);
            // The request names the market and the category. The callback builds columns and calls
            // action only for an OK retCode.
            yield return StartCoroutine(wwwUtil.CreateWWW(url, form, (EchoData) =>
            {
                try
                {
                    JSONNode res = null;
                    int ret = JSON.Parse(EchoData, "itemList", out res);
                    if (ret < (int)retValue.OK)
                    {
                        return new Exception(wwwUtil.ErrorString(ret));
                    }

                    JSONNode rows = res["MarketList"];
                    Dictionary<string, string[]> resData = new Dictionary<string, string[]>();
                    // The rows are turned into columns: with 3 listings, each of the 11 names in
                    // MARKET_LIST_COLUMNS maps to a 3-string array, and an empty MarketList gives
                    // empty arrays.
                    foreach (string column in MARKET_LIST_COLUMNS)
                    {
                        string[] values = new string[rows.Count];
                        for (int i = 0; i < rows.Count; i++)
                        {
                            values[i] = rows[i][column].ToString();
                        }
                        resData.Add(column, values);
                    }
                    action(resData);
                    return null;
                }
                catch (Exception e)
                {
                    return e;
                }
            }, false, true));
        }

        /// <summary>
        /// Loads the item of a listing into the trade slot and opens its detail view; for a
        /// purchase (isBuyView) the purchase confirmation opens over it.
        /// </summary>
        public override IEnumerator Item_View(TradeSlot tradeSlot, bool isBuyView)
        {
            string url = "https://www.gameserver.example/DatabasePhp/Market/renew_Item_View.php";
            WWWUtility wwwUtil = new WWWUtility();
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("marketID", tradeSlot.TradeID);
            yield return StartCoroutine(wwwUtil.CreateWWW(url, form, (EchoData) =>
            {
                try
                {
                    JSONNode res = null;
                    int ret = JSON.Parse(EchoData, "itemView", out res);
                    if (ret < (int)retValue.OK)
                    {
                        // For MARKET_FOUND_ITEM the SoldItem popup is shown and no detail panel
                        // opens.
                        if (ret == (int)retValue.MARKET_FOUND_ITEM)
                        {
                            ServerFunction.Error.SoldItem();
                            return null;
                        }
                        return new Exception(wwwUtil.ErrorString(ret));
                    }

                    MarketItemView(tradeSlot, res, isBuyView);
                    return null;
                }
                catch (Exception e)
                {
                    return e;
                }
            }, false, true));
        }

        /// <summary>
        /// Buys a listing with gold (currency 1) or diamonds (currency 2). The answer carries the
        /// buyer's new Gold and Gem; the bought item lands in the inventory, which is marked for a
        /// reload, and the listings are loaded again.
        /// </summary>
        public override IEnumerator Buy_Item(int marketID, int currency)
        {
            UIScreenManager.Instance.Show("LoadingWindowPanel2");

            string url = "https://www.gameserver.example/DatabasePhp/Market/renew_Buy_Item.php";
            WWWUtility wwwUtil = new WWWUtility();
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("marketID", marketID);
            form.AddField("currency", currency);
            yield return StartCoroutine(wwwUtil.CreateWWW(url, form, (EchoData) =>
            {
                try
                {
                    JSONNode res = null;
                    int ret = JSON.Parse(EchoData, "buyItem", out res);
                    if (ret < (int)retValue.OK)
                    {
                        if (ret == (int)retValue.MARKET_FOUND_ITEM)
                        {
                            ServerFunction.Error.SoldItem();
                        }
                        else if (ret == (int)retValue.NOT_ENOUGH_GOLD)
                        {
                            ServerFunction.Error.GoldErrorPopup();
                        }
                        else if (ret == (int)WWWUtility.eError.GemLack)
                        {
                            ServerFunction.Error.DiamondErrorPopup();
                        }
                        else
                        {
                            return new Exception(wwwUtil.ErrorString(ret));
                        }
                        return null;
                    }

                    // On OK the answer's Gold and Gem replace the player's values in MarketBought.
                    MarketBought(res["Gold"].AsInt, res["Gem"].AsInt);
                    return null;
                }
                catch (Exception e)
                {
                    return e;
                }
            }, false, true));

            // Once the purchase request returns, the loading window is closed if it is still
            // active, whatever the outcome.
            LoadingWindowScreen loading = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loading != null)
            {
                loading.OnBack();
            }
        }

        /// <summary>
        /// Changes the gold (currencyType 1) or diamond (2) price of the player's own listing and
        /// shows it on the listing's slot.
        /// </summary>
        public override IEnumerator Edit_Price(int marketID, int currencyType, int newAmount, int slotIndex)
        {
            string url = "https://www.gameserver.example/DatabasePhp/Market/renew_Edit_Price.php";
            WWWUtility wwwUtil = new WWWUtility();
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("marketID", marketID);
            form.AddField("currency", currencyType);
            form.AddField("price", newAmount);
            yield return StartCoroutine(wwwUtil.CreateWWW(url, form, (EchoData) =>
            {
                try
                {
                    JSONNode res = null;
                    int ret = JSON.Parse(EchoData, "editPrice", out res);
                    if (ret < (int)retValue.OK)
                    {
                        if (ret == (int)retValue.MARKET_FOUND_ITEM)
                        {
                            ServerFunction.Error.SoldItem();
                            return null;
                        }
                        return new Exception(wwwUtil.ErrorString(ret));
                    }

                    // The slot is updated from the values sent, not from the answer, and only
                    // after an OK retCode.
                    MarketPriceChanged(currencyType, newAmount, slotIndex);
                    return null;
                }
                catch (Exception e)
                {
                    return e;
                }
            }, false, true));
        }
    }

    /// <summary>
    /// The columns of a market listing, in the order of the plain-text list (index 9 is the
    /// seller's inventory id, which the list screen does not read).
    /// </summary>
    private static readonly string[] MARKET_LIST_COLUMNS = { "MARKET_ID", "ITEM_NAME", "ITEM_STAR", "GOLD_PRICE", "DIA_PRICE", "ITEM_EXPIRATION", "UPGRADE_LEVEL", "ITEM_COUNT", "isOWNER", "INVENTORY_ID", "type" };

    /// <summary>
    /// Puts the listing's item (InventoryType 1 weapon, 2 armour, 3 companion, 4 item, 5 material;
    /// ItemData one record as the inventory answers send it, GemstoneData its gems) into the trade
    /// slot and opens the detail view.
    /// </summary>
    private static void MarketItemView(TradeSlot tradeSlot, JSONNode res, bool isBuyView)
    {
        JSONNode itemData = res["ItemData"];
        // ResetData runs before any field is filled, so the slot is filled starting from its reset
        // state.
        tradeSlot.ResetData();
        tradeSlot.InventoryType = res["InventoryType"].AsInt;
        // An InventoryType outside 1 to 5 fills no typed data, but the description is still read
        // and the item info panel opens.
        switch (tradeSlot.InventoryType)
        {
            case 1:
                tradeSlot.WeaponItemData = renewInventory.ReadWeaponItem(itemData);
                // Weapons and armour then get each GemstoneData entry applied by its equipment
                // slot; an empty GemstoneData skips the loop.
                for (int i = 0; i < res["GemstoneData"].Count; i++)
                {
                    JSONNode gem = res["GemstoneData"][i];
                    renewInventory.SetWeaponGemstone(tradeSlot.WeaponItemData, gem["OnEquipment_Slot"].AsInt, gem["Gemstone_InventoryID"].AsInt, gem["Gemstone_Name"].ToString(), gem["Bonus_Name"].AsInt, gem["Bonus_Stat_Value"].AsFloat, gem["Upgrade_Value"].AsInt);
                }
                break;
            case 2:
                tradeSlot.ArmorItemData = renewInventory.ReadArmorItem(itemData);
                for (int i = 0; i < res["GemstoneData"].Count; i++)
                {
                    JSONNode gem = res["GemstoneData"][i];
                    renewInventory.SetArmorGemstone(tradeSlot.ArmorItemData, gem["OnEquipment_Slot"].AsInt, gem["Gemstone_InventoryID"].AsInt, gem["Gemstone_Name"].ToString(), gem["Bonus_Name"].AsInt, gem["Bonus_Stat_Value"].AsFloat, gem["Upgrade_Value"].AsInt);
                }
                break;
            case 3:
                tradeSlot.PetItemData = new PetItem();
                renewInventory.ReadPetItem(itemData, tradeSlot.PetItemData);
                break;
            case 4:
                tradeSlot.ItemData = renewInventory.ReadItem(itemData);
                break;
            case 5:
                tradeSlot.MaterialItemData = renewInventory.ReadMaterialItem(itemData);
                break;
        }
        tradeSlot.ItemDescription = itemData["Desc"].ToString();

        // Companions get their own panel, which is not initialized from the slot here. All other
        // types initialize the item info panel from the slot.
        if (tradeSlot.PetItemData != null)
        {
            UIScreenManager.Instance.Show("TradeCompanionInfoPanel");
        }
        else
        {
            UIScreenManager.Instance.Show("TradeItemInfoPanel");
            TradeItemInfoScreen infoScreen = UIScreenManager.Instance.GetActiveScreen("TradeItemInfoPanel") as TradeItemInfoScreen;
            if (infoScreen != null)
            {
                infoScreen.InitializeValues(tradeSlot);
            }
        }

        // For a purchase the confirmation panel is initialized from the same slot as the info
        // panel.
        if (isBuyView)
        {
            UIScreenManager.Instance.Show("TradeConfirmPurchasePanel");
            TradeConfirmPurchaseScreen purchaseScreen = UIScreenManager.Instance.GetActiveScreen("TradeConfirmPurchasePanel") as TradeConfirmPurchaseScreen;
            if (purchaseScreen != null)
            {
                purchaseScreen.InitializeValues(tradeSlot);
            }
        }
    }

    /// <summary>
    /// After a purchase: the new gold and diamonds, every inventory marked for a reload, the
    /// currency views refreshed and the listings loaded again.
    /// </summary>
    private static void MarketBought(int gold, int gem)
    {
        GameInformation.PlayerGold = gold;
        GameInformation.PlayerGem = gem;

        // Clearing these flags makes the next loader fetch weapons, armour, items, materials and
        // companions again. That includes LoadMail's inventory pass, which loads any category
        // whose flag is false.
        InventoryDataHandler.Instance.FirstLoadWeapon = false;
        InventoryDataHandler.Instance.FirstLoadArmor = false;
        InventoryDataHandler.Instance.FirstLoadItem = false;
        InventoryDataHandler.Instance.FirstLoadMaterial = false;
        PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = false;

        LobbyHUDScreen mainHUD = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        TradeScreen tradeScreen = UIScreenManager.Instance.GetActiveScreen("TradePanel") as TradeScreen;
        if (mainHUD != null)
        {
            mainHUD.InitializeHUDLabels();
        }

        // The purchase panels are hidden before the success panel is shown. The trade screen, when
        // active, then refreshes its currencies and resets its item view.
        UIScreenManager.Instance.ForceHide("TradeConfirmPurchasePanel");
        UIScreenManager.Instance.ForceHide("TradeItemInfoPanel");
        UIScreenManager.Instance.Show("TradePurchaseSuccessPanel");

        if (tradeScreen != null)
        {
            tradeScreen.initializeCurrencies();
            tradeScreen.OnResetTradeItem();
        }
    }

    /// <summary>
    /// Shows the new price of the player's own listing on its slot and closes the price panel.
    /// </summary>
    private static void MarketPriceChanged(int currencyType, int newAmount, int slotIndex)
    {
        TradeScreen tradeScreen = UIScreenManager.Instance.GetActiveScreen("TradePanel") as TradeScreen;
        if (tradeScreen != null)
        {
            // currencyType 1 updates the gold price and any other value updates the diamond price.
            // slotIndex must be a valid index into tradeSlots.
            if (currencyType == 1)
            {
                tradeScreen.tradeSlots[slotIndex].UpdatePriceGold(newAmount);
            }
            else
            {
                tradeScreen.tradeSlots[slotIndex].UpdatePriceDiamond(newAmount);
            }
        }
        // The price panel is hidden even when the trade screen is not active.
        UIScreenManager.Instance.ForceHide("TradePriceChangePanel");
    }
}
