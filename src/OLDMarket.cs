/*
 * Sends the market requests as signed forms and turns the text answers into screens and state.
 * Every request starts with SignedForm, adds its own fields and waits for the answer. On a
 * transport error it starts itself again with the same arguments and waits for that run, with no
 * limit on retries. Codes 2 and 3 go to ShowError, item-specific codes to the ServerFunction.Error
 * popups, and successes to the inherited MarketBought, MarketPriceChanged and MarketItemView or to
 * the caller's action.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public static partial class ServerFunction
{
    /// <summary>
    /// The market on the md5-signed back end: the same requests as renewMarket with idnum,
    /// chargen and codec, answered in plain text. "2" is a rejected code and "3" a database
    /// error on every page.
    /// </summary>
    public class OLDMarket : Market_Instance
    {
        private static WWWForm SignedForm()
        {
            // For id "123" and class 1 the MD5 input is "1231" followed by
            // timerLoadingScreen.key_val.
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + timerLoadingScreen.key_val);
            // The three signing fields go in first; each caller appends its own fields after them.
            WWWForm form = new WWWForm();
            form.AddField("idnum", GameInformation.UserIDRandNumber);
            form.AddField("chargen", GameInformation.CharacterPlayer);
            form.AddField("codec", code);
            return form;
        }

        private static void ShowError(string message)
        {
            // The panel is shown first so that GetActiveScreen finds it; if it is not a
            // DynamicErrorScreen the next call throws.
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            errorScreen.InitializeMessage(message);
        }

        /// <summary>
        /// Answer: the player's new gold on success, "4" item missing, "5" item that cannot be
        /// listed, "6" not enough gold.
        /// </summary>
        public override IEnumerator Add_Item(int item_inventory_ID, string gold_price, string dia_price, int duration_type, int market_type, int inventoryType)
        {
            UIScreenManager.Instance.Show("LoadingWindowPanel2");

            // TryParse leaves 0 for a price that is not a whole number, so "abc" or "1,000" is
            // sent as 0.
            int gold = 0;
            int.TryParse(gold_price, out gold);
            int dia = 0;
            int.TryParse(dia_price, out dia);

            WWWForm form = SignedForm();
            form.AddField("market", market_type);
            form.AddField("inventoryID", item_inventory_ID);
            form.AddField("inventoryType", inventoryType);
            form.AddField("priceG", gold);
            form.AddField("priceD", dia);
            form.AddField("dur_type", duration_type);
            WWW post = new WWW("https://www.gameserver.example/DatabasePhp/Market/Add_Item.php", form);
            yield return post.Get;

            // The loading panel closes before the error check, and a retry shows it again for its
            // own request.
            LoadingWindowScreen loading = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loading != null)
            {
                loading.OnBack();
            }

            if (post.error != null)
            {
                // The retry runs the whole request again and waits for it; yield break then skips
                // the sound and the hiding below, which the retry does itself.
                yield return StartCoroutine(Add_Item(item_inventory_ID, gold_price, dia_price, duration_type, market_type, inventoryType));
                yield break;
            }

            switch (post.text)
            {
                case "2":
                    ShowError("Invalid Code");
                    break;
                case "3":
                    ShowError("Database Error");
                    break;
                case "4":
                    ServerFunction.Error.MarketAddItemError2();
                    break;
                case "5":
                    ServerFunction.Error.MarketAddItemError();
                    break;
                case "6":
                    ServerFunction.Error.GoldErrorPopup();
                    break;
                default:
                    // Any other answer is taken as the new gold total, and the parse throws if it
                    // is not a number.
                    GameInformation.PlayerGold = int.Parse(post.text);

                    // Each screen refreshes its currency labels only when the lookup returns it;
                    // the null checks skip the others.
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

                    // The item name comes from the confirmation panel, which is read here before
                    // it is hidden at the end.
                    TradeConfirmationScreen confirmPanel = UIScreenManager.Instance.GetActiveScreen("TradeConfirmationPanel") as TradeConfirmationScreen;
                    UIScreenManager.Instance.Show("TradeRegisterSuccessPanel");
                    TradeRegisterSuccessScreen noticePanel = UIScreenManager.Instance.GetActiveScreen("TradeRegisterSuccessPanel") as TradeRegisterSuccessScreen;
                    noticePanel.InitializeItemName(confirmPanel.ItemName);
                    break;
            }
            // Runs after every server answer, errors included, together with hiding the
            // confirmation panel.
            SoundManager.Instance.PlaySFX("TradeRegister");
            UIScreenManager.Instance.ForceHide("TradeConfirmationPanel");
        }

        /// <summary>
        /// Answer: "gold@gem" on success, "4" already sold, "5" not enough gold, "6" not enough
        /// diamonds.
        /// </summary>
        public override IEnumerator Buy_Item(int marketID, int currency)
        {
            UIScreenManager.Instance.Show("LoadingWindowPanel2");

            WWWForm form = SignedForm();
            form.AddField("marketID", marketID);
            form.AddField("currency", currency);
            WWW post = new WWW("https://www.gameserver.example/DatabasePhp/Market/Buy_Item.php", form);
            yield return post.Get;

            LoadingWindowScreen loading = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loading != null)
            {
                loading.OnBack();
            }

            if (post.error != null)
            {
                yield return StartCoroutine(Buy_Item(marketID, currency));
                yield break;
            }

            switch (post.text)
            {
                case "2":
                    ShowError("Invalid Code");
                    break;
                case "3":
                    ShowError("Database Error");
                    break;
                case "4":
                    ServerFunction.Error.SoldItem();
                    break;
                case "5":
                    ServerFunction.Error.GoldErrorPopup();
                    break;
                case "6":
                    ServerFunction.Error.DiamondErrorPopup();
                    break;
                default:
                    // Example: "1500@20" calls MarketBought(1500, 20); an answer without '@'
                    // throws on the second index.
                    string[] currencies = post.text.Split('@');
                    MarketBought(int.Parse(currencies[0]), int.Parse(currencies[1]));
                    break;
            }
        }

        /// <summary>
        /// Answer: "0" on success, "4" already sold.
        /// </summary>
        public override IEnumerator Edit_Price(int marketID, int currencyType, int newAmount, int slotIndex)
        {
            // This request shows no loading panel, and answers other than the four handled leave
            // everything as it was.
            WWWForm form = SignedForm();
            form.AddField("marketID", marketID);
            form.AddField("currency", currencyType);
            form.AddField("price", newAmount);
            WWW post = new WWW("https://www.gameserver.example/DatabasePhp/Market/Edit_Price.php", form);
            yield return post.Get;

            if (post.error != null)
            {
                yield return StartCoroutine(Edit_Price(marketID, currencyType, newAmount, slotIndex));
                yield break;
            }

            switch (post.text)
            {
                case "0":
                    // slotIndex is used only here, passed through to MarketPriceChanged.
                    MarketPriceChanged(currencyType, newAmount, slotIndex);
                    break;
                case "4":
                    ServerFunction.Error.SoldItem();
                    break;
                case "2":
                    ShowError("Invalid Code");
                    break;
                case "3":
                    ShowError("Database Error");
                    break;
            }
        }

        /// <summary>
        /// Answer: eleven '+'-separated columns (the order of MARKET_LIST_COLUMNS, which
        /// TradeScreen.TradeItemData(string[]) also reads), each a comma list with one entry per
        /// listing; an empty answer means no listings.
        /// </summary>
        public override IEnumerator Item_List(int inventory_type, int market_id, Action<Dictionary<string, string[]>> action)
        {
            WWWForm form = SignedForm();
            form.AddField("market", market_id);
            form.AddField("inventoryType", inventory_type);
            WWW post = new WWW("https://www.gameserver.example/DatabasePhp/Market/Item_List.php", form);
            yield return post.Get;

            if (post.error != null)
            {
                yield return StartCoroutine(Item_List(inventory_type, market_id, action));
                yield break;
            }

            // These two codes stop before parsing, so action is not called.
            if (post.text == "2" || post.text == "3")
            {
                ShowError(post.text == "2" ? "Invalid Code" : "Database Error");
                yield break;
            }

            string[] columns = post.text.Split('+');
            Dictionary<string, string[]> resData = new Dictionary<string, string[]>();
            // Every name in MARKET_LIST_COLUMNS gets an entry, and a missing or empty column
            // becomes an empty array. Example: "1,2+5,6" fills the first two columns with two
            // entries each and leaves the rest empty. An empty answer splits into one empty
            // string, so every column ends up empty.
            for (int i = 0; i < MARKET_LIST_COLUMNS.Length; i++)
            {
                resData.Add(MARKET_LIST_COLUMNS[i], (i < columns.Length && columns[i].Length > 0) ? columns[i].Split(',') : new string[0]);
            }
            // Called only after a parsed answer, always with every column key present.
            action(resData);
        }

        /// <summary>
        /// Answer: the listing's item as JSON without an envelope ({"InventoryType":..,
        /// "ItemData":{..}, "GemstoneData":[..]}), or "4" when it is gone.
        /// </summary>
        public override IEnumerator Item_View(TradeSlot tradeSlot, bool isBuyView)
        {
            WWWForm form = SignedForm();
            form.AddField("marketID", tradeSlot.TradeID);
            WWW post = new WWW("https://www.gameserver.example/DatabasePhp/Market/Item_View.php", form);
            yield return post.Get;

            if (post.error != null)
            {
                yield return StartCoroutine(Item_View(tradeSlot, isBuyView));
                yield break;
            }

            // Any answer other than the three codes is parsed as the item JSON and handed to
            // MarketItemView with the slot and the buy or view mode.
            switch (post.text)
            {
                case "2":
                    ShowError("Invalid Code");
                    break;
                case "3":
                    ShowError("Database Error");
                    break;
                case "4":
                    ServerFunction.Error.SoldItem();
                    break;
                default:
                    MarketItemView(tradeSlot, JSON.Parse(post.text), isBuyView);
                    break;
            }
        }
    }
}
