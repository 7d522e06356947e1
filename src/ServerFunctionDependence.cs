/*
 * Loads the in-app product catalog from the item mall server, sorts each product into a costume,
 * gem or pack list, and starts the purchase manager. It also checks whether the user may buy, and
 * reports completed purchases so the server can record them. The static g_firstLoad flag links
 * these steps: a successful catalog load sets it so later loads return at once, and
 * ServerPurchasePHP2 clears it so the next load fetches again. Each request posts the user's uuid
 * through WWWUtility.CreateWWW. Its callback returns null on success or an Exception on failure.
 * The inventory wrappers all hand a category code to one shared loader.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using SimpleJSON;

public static partial class ServerFunction
{
    #region renewIAP

    /// <summary>
    /// ServerFunction.renewIAP 클래스
    /// </summary>
    public partial class renewIAP : ServerFunction.IAP_Instance
    {
        /// <summary>
        /// 인앱 상품 데이터를 서버에서 불러오는 코루틴
        /// </summary>
        public override IEnumerator LoadPackage()
        {
            // Once a catalog load has fully succeeded, later calls do nothing until g_firstLoad is
            // cleared, as ServerPurchasePHP2 does after a purchase.
            if (g_firstLoad)
            {
                yield break;
            }

            string url = "https://www.itemmall-server.example/DatabasePhp/ItemMall_SP/Shop/renew_ItemMall_IAP_Pack.php";

            var www = new WWWUtility();
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);

            yield return M.StartCoroutine(www.CreateWWW(url, form, (EchoData) =>
            {
                try
                {
                    JSONNode data;
                    // A retCode below 1 means failure, and the lists are left untouched. Any
                    // exception thrown later in this block is caught and returned, so g_firstLoad
                    // stays false and the next call retries.
                    int retCode = JSON.Parse(EchoData, "ItemMall_IAP_Pack", out data);
                    if (retCode < 1)
                    {
                        return new Exception(www.ErrorString(retCode));
                    }
                    //딕셔너리들을 리셋해준다
                    IAPInformation.Reset(ref IAPInformation.m_CostumList);
                    IAPInformation.Reset(ref IAPInformation.GemItemList);
                    IAPInformation.Reset(ref IAPInformation.m_shopItemList);
                    IAPInformation.m_CostumList.Clear();
                    // Each product name is a key under the child nodes. Its details are read again
                    // by that name from data["IAP_PackList"].
                    foreach (var keyData in data.Children)
                    {
                        foreach (JSONNode key in keyData.Keys)
                        {
                            string productName = (string)key;

                            //어떤 타입의 복식인지 가지고 있다
                            string packType = data["IAP_PackList"][productName]["Items"][0]["ItemType"].ToString();
                            // Strips quote marks and line-break sequences from the key. A key sent
                            // as "pack_a" in quotes becomes pack_a, which is used both as the
                            // store ID and as the list key.
                            string productID = productName.Replace("\"", string.Empty)
                                                       .Replace("\r\n", string.Empty)
                                                       .Replace("\\r", string.Empty)
                                                       .Replace("\\n", string.Empty);
                            // Order matters here. The costume check runs first, so a costume whose
                            // ID contains "gem" goes to the costume list. An ID containing both
                            // "gem" and "pack" goes to the gem list. Products matching none of
                            // these are neither stored nor added to Item_Production_ID.
                            if (packType.Equals("costumeset"))
                            {
                                IAPManager.Item_Production_ID.Add(productID); //for google
                                IAPInformation.m_CostumList.Add(productID, new SHOP.ShopItem(data["IAP_PackList"][productName]));
                            }
                            else if (productID.Contains("gem"))
                            {
                                IAPManager.Item_Production_ID.Add(productID); //for google
                                IAPInformation.GemItemList.Add(productID, new SHOP.ShopItem(data["IAP_PackList"][productName]));
                            }
                            //특정 구분값에 의하여 구분한다
                            else if (productID.Contains("pack"))
                            {
                                IAPManager.Item_Production_ID.Add(productID); //for google
                                IAPInformation.m_shopItemList.Add(productID, new SHOP.ShopItem(data["IAP_PackList"][productName]));
                            }
                        }
                    }
                    Debug.Log("## IAP Init");
                    // This runs only after every product ID has been added above, so Init sees the
                    // whole list. RestorePurchase follows Init.
                    Singleton<IAPManager>.Instance.Init();
                    Singleton<IAPManager>.Instance.RestorePurchase();

                    // The flag is set last, so it is only true when parsing, sorting and
                    // initialization all finished without an exception.
                    g_firstLoad = true;
                }
                catch (Exception e)
                {
                    return e;
                }
                return null;
            }));

            // This runs after the request whether or not it succeeded. If the item mall screen is
            // showing the Costume tab, its costume store data is reloaded as well.
            ItemMallScreen screen = UIScreenManager.Instance.GetActiveScreen("ItemMallPanel") as ItemMallScreen;
            if (screen != null && object.Equals(screen.slotHeaderText, "Costume"))
            {
                yield return ServerFunction.StartCoroutine(screen.transform.GetComponentInChildren<CostumStore>().CostumPHP());
            }
        }

        /// <summary>
        /// 결제 여부를 체크하는 코루틴
        /// </summary>
        public override IEnumerator GoogleChechk(Action<bool> action)
        {
            string url = "https://www.itemmall-server.example/DatabasePhp/ItemMall_SP/Shop/renew_ItemMall_IAP_Pack_Buy_Check.php";

            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);

            WWWUtility www = new WWWUtility();

            Debug.Log("Chechk Google");

            // The action is only ever called with true, and only when retCode is 1 or more. On any
            // failure the caller gets no callback.
            yield return StartCoroutine(www.CreateWWW(url, form, (EchoData) =>
            {
                try
                {
                    Debug.Log(" :: " + EchoData);
                    // This uses the plain parse and reads retCode from the IAP_Pack_Check node. A
                    // missing or malformed reply throws, and the exception is returned from the
                    // catch.
                    JSONNode data = JSON.Parse(EchoData);
                    int retCode = data["IAP_Pack_Check"]["retCode"].AsInt;

                    if (retCode < 1)
                    {
                        // A retCode of -120 or lower sends the user to re-login and returns null,
                        // not an exception. For example, -130 takes this path, while -5 returns an
                        // error built from ErrorString.
                        if (retCode <= -120) // 로그아웃 유도
                        {
                            ServerFunction.Error.GuestAndUnityLogin();
                        }
                        else
                        {
                            return new Exception(www.ErrorString(retCode));
                        }
                    }
                    else
                    {
                        action.Invoke(true);
                    }
                }
                catch (Exception e)
                {
                    return e;
                }
                return null;
            }));
        }

        /// <summary>
        /// 인앱상품의 지급을 처리하는 코루틴
        /// </summary>
        public override IEnumerator ServerPurchasePHP(string id, string pid, string time, string tid, string PaymentSequence, string AccessToken)
        {
            Debug.Log("코루틴 시작.");
            UIScreenManager.Instance.Show("LoadingWindowPanel2");

            DateTime nowData;
            nowData =  DateTime.Now;
    
            string url = "https://www.itemmall-server.example/DatabasePhp/ItemMall_SP/Shop/renew_ItemMall_IAP_Pack_Pay.php";
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            // DateTime.Now.ToString() gives local time in the current culture's format, so this
            // text differs between devices.
            form.AddField("Date", nowData.ToString());
            form.AddField("itemID", id);
            form.AddField("DeviceModel", SystemInfo.deviceModel);
            form.AddField("operatingSystem", SystemInfo.operatingSystem);
            form.AddField("Email", GameInformation.EmailAdress);
            form.AddField("productID", pid);
            form.AddField("purchaseDate", time);
            Debug.Log("PaymentSequence : " + PaymentSequence);
            // Only whether a token is present is logged. The token itself is still sent in the
            // form below.
            Debug.Log("AccessToken : " + (string.IsNullOrEmpty(AccessToken) ? "empty" : "***"));
            form.AddField("paymentSeq", PaymentSequence);
            form.AddField("accessToken", AccessToken);
            //transaction id
            if (string.IsNullOrEmpty(tid))
            {
                form.AddField("transactionID", "null");
            }
            else
            {
                form.AddField("transactionID", tid);
            }

            Debug.Log("데이터 세팅 완료");
            //서버 통신 후 결과값 확인
            WWWUtility www = new WWWUtility();
            yield return StartCoroutine(www.CreateWWW(url, form, (EchoData) =>
            {
                try
                {
                    Debug.Log("서버접속 완료");
                    Debug.Log(EchoData);

                    JSONNode data;
                    int retCode = JSON.Parse(EchoData, "ItemMall_IAP_Pack_PossibleBuy", out data);
                    if (retCode < 1)
                    {
                        // A failure code is turned into an exception by IAPError. In that case the
                        // local purchase count is not updated.
                        return ServerFunction.Error.IAPError(retCode);
                    }
                    // The product's local purchase count is replaced with the server's total, not
                    // incremented.
                    IAPInformation.IDToFind(id).CurCount = data["purchaseCount"].AsInt;
                }
                catch (Exception e)
                {
                    return e;
                }
                return null;
            }));
        }

        /// <summary>
        /// 인앱상품의 지급을 처리하는 코루틴
        /// </summary>
        public override IEnumerator ServerPurchasePHP2(string id, string pid, string time, string tid)
        {
            // This sends the same purchase request as ServerPurchasePHP, without payment sequence
            // or access token. After the request it closes the shop screens and reports the
            // result.
            Debug.Log("코루틴 시작.");
            UIScreenManager.Instance.Show("LoadingWindowPanel2");

            DateTime nowData;
            nowData = DateTime.Now;

            string url = "https://www.itemmall-server.example/DatabasePhp/ItemMall_SP/Shop/renew_ItemMall_IAP_Pack_Pay.php";
            WWWForm form = new WWWForm();
            form.AddField("uuid", GameInformation.UserUniqueID);
            form.AddField("Date", nowData.ToString());
            form.AddField("itemID", id);
            form.AddField("DeviceModel", SystemInfo.deviceModel);
            form.AddField("operatingSystem", SystemInfo.operatingSystem);
            form.AddField("Email", GameInformation.EmailAdress);
            form.AddField("productID", pid);
            form.AddField("purchaseDate", time);
            //transaction id
            if (string.IsNullOrEmpty(tid))
            {
                form.AddField("transactionID", "null");
            }
            else
            {
                form.AddField("transactionID", tid);
            }

            Debug.Log("데이터 세팅 완료");
            Debug.Log(string.Format("데이터 확인 로그 {0} \n{1} \n {2}\n {3} \n {4} \n {5}\n {6}\n {7}", nowData.ToString(), id, SystemInfo.deviceModel, SystemInfo.operatingSystem, GameInformation.EmailAdress, pid, time, !string.IsNullOrEmpty(tid) ? tid : "null"));

            //서버 통신 후 결과값 확인
            WWWUtility www = new WWWUtility();
            // The lambda captures this flag. It becomes true only after a success code and the
            // count update, so a parse error or failure code leaves it false.
            bool paid = false;
            yield return StartCoroutine(www.CreateWWW(url, form, (EchoData) =>
            {
                try
                {
                    Debug.Log("서버접속 완료");
                    Debug.Log(EchoData);

                    JSONNode data;
                    int retCode = JSON.Parse(EchoData, "ItemMall_IAP_Pack_PossibleBuy", out data);
                    if (retCode < 1)
                    {
                        return ServerFunction.Error.IAPError(retCode);
                    }
                    IAPInformation.IDToFind(id).CurCount = data["purchaseCount"].AsInt;
                    paid = true;
                }
                catch (Exception e)
                {
                    return e;
                }
                return null;
            }));

            yield return this[true];

            // Clearing the flag makes the next LoadPackage call fetch the catalog again, instead
            // of returning early.
            g_firstLoad = false;

            // Result Processing
            ShopNoticeScreen shopNotice = UIScreenManager.Instance.GetActiveScreen("ShopNoticePanel") as ShopNoticeScreen;
            if (shopNotice != null)
            {
                shopNotice.OnBack();
            }

            ItemMallScreen itemMallScreen = UIScreenManager.Instance.GetActiveScreen("ItemMallPanel") as ItemMallScreen;
            if (itemMallScreen != null)
            {
                itemMallScreen.ResetView();
                itemMallScreen.OnBack();
            }

            // Only a payment the server accepted is reported as bought.
            if (!paid)
            {
                yield break;
            }
            // The success message is shown only when paid is true.
            DynamicErrorScreen dynamicError = UIScreenManager.Instance.Show("DynamicErrorPanel") as DynamicErrorScreen;
            dynamicError.InitializeMessage("구매에 성공했습니다!\n우편을 확인해주세요.");
        }
    }

    #endregion

    #region renewInventory

    /// <summary>
    /// ServerFunction.renewInventory 클래스
    /// </summary>
    public partial class renewInventory : ServerFunction.Inventory_Instance
    {
        /// <summary>
        /// 무기 데이터를 로드하는 코루틴
        /// </summary>
        /// <returns></returns>
        public override IEnumerator LoadWeaponInventoryData()
        {
            // Each wrapper passes its own power-of-two category code (1, 2, 4, 8, 16 or 32) to the
            // shared LoadInventoryData and yields until that loader finishes.
            yield return LoadInventoryData(1);
        }

        /// <summary>
        /// 방어구 데이터를 로드하는 코루틴
        /// </summary>
        public override IEnumerator LoadArmorInventoryData()
        {
            yield return LoadInventoryData(2);
        }

        /// <summary>
        /// 아이템 데이터를 로드하는 코루틴 (Public)
        /// </summary>
        public override IEnumerator LoadItemInventoryData()
        {
            yield return LoadInventoryData(8);
        }

        /// <summary>
        /// 재료 데이터를 로드하는 코루틴
        /// </summary>
        public override IEnumerator LoadMaterialInventoryData()
        {
            yield return LoadInventoryData(16);
        }

        /// <summary>
        /// 장신구 데이터를 로드하는 코루틴
        /// </summary>
        public override IEnumerator LoadAccessoryData()
        {
            yield return LoadInventoryData(4);
        }

        /// <summary>
        /// 코스튬 데이터를 로드하는 코루틴
        /// </summary>
        public override IEnumerator LoadArmorCostumeInventoryData()
        {
            yield return LoadInventoryData(32);
        }
    }
    #endregion
}
