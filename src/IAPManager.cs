/*
 * Wraps Unity IAP for the game's consumable products. Init registers every ID in
 * Item_Production_ID and starts initialization, which runs asynchronously; the store then calls
 * OnInitialized or OnInitializeFailed on this listener. OnInitialized keeps the controller and
 * extension provider in static fields, and isInit, which every public entry point checks, stays
 * false until both are set. BuyProductID starts a purchase whose outcome arrives later through
 * ProcessPurchase or OnPurchaseFailed. A matched purchase is sent to the server by a coroutine on
 * CoroutineHandler, which first waits for a connection when the device is offline. RestorePurchase
 * and RestoreButtonClick pick a restore call for each store, and restored purchases also come back
 * through ProcessPurchase.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class IAPManager : Singleton<IAPManager>, IStoreListener
{
    private static IStoreController storeController;    // 구매 시스템 제어 함수(입출력 로그 체크 불가)
    private static IExtensionProvider extensionProvider; // 플랫폼 별 확장 처리 함수

    /// <summary>
    /// Per-store extension handles, fetched once in OnInitialized; RestoreButtonClick chooses among
    /// them using the store flags below.
    /// </summary>
    private static IAppleExtensions m_AppleExtensions;
    private static IMoolahExtension m_MoolahExtensions;
    private static ISamsungAppsExtensions m_SamsungExtensions;
    private static IMicrosoftExtensions m_MicrosoftExtensions;
    private static IUnityChannelExtensions m_UnityChannelExtensions;
    private static ITransactionHistoryExtensions m_TransactionHistoryExtensions;
    private static IGooglePlayStoreExtensions m_GooglePlayStoreExtensions;


    /// <summary>
    /// Must be filled before Init: only these IDs are registered with the store, and
    /// ProcessPurchase sends nothing to the server for an ID outside this list. An empty list
    /// registers no products.
    /// </summary>
    public static List<string> Item_Production_ID = new List<string>();    // 여기에 IAP 구매 아이디를 추가해주어야 합니다.

    /// <summary>
    /// Set in Init and true only on Android when the purchasing module targets that store; on every
    /// other platform all three stay false, so RestoreButtonClick falls through to its later
    /// branches.
    /// </summary>
    private bool m_IsCloudMoolahStoreSelected;
    private bool m_IsSamsungAppsStoreSelected;
    private bool m_IsGooglePlayStoreSelected;

    /// <summary>
    /// Holds the ID of the last purchase sent straight to the server while online.
    /// </summary>
    private string testString=string.Empty;

    /// <summary>
    /// True only after OnInitialized has stored both objects; after OnInitializeFailed it stays
    /// false, so the public methods just log and return.
    /// </summary>
    public bool isInit { get { return storeController != null && extensionProvider != null; } }
  
    /// <summary>
    /// Only NetworkError makes IDError do any work.
    /// </summary>
    private enum IAPError
    {
        NetworkError,
        IDError,
    }

    public void Init()
    {
        // Once initialization has completed, a second call returns here instead of building a new
        // configuration.
        if (isInit)
        {
            Debug.Log("No Init");
            return;
        }

        StandardPurchasingModule module = StandardPurchasingModule.Instance();

        // Each ID below is added as a consumable, and the same string is used as the
        // store-specific ID for both Apple and Google Play, so each store's product must carry
        // exactly that ID.
        var builder = ConfigurationBuilder.Instance(module);    // 안드로이드용 빌더 설정

        // 상품별 타입 및 구매역 아이디 설정
        foreach (string item in Item_Production_ID)
            builder.AddProduct(item, ProductType.Consumable,
                new IDs { { item, AppleAppStore.Name },
                    { item, GooglePlay.Name }, });

        m_IsCloudMoolahStoreSelected = Application.platform == RuntimePlatform.Android && module.appStore == AppStore.CloudMoolah;
        m_IsSamsungAppsStoreSelected = Application.platform == RuntimePlatform.Android && module.appStore == AppStore.SamsungApps;
        m_IsGooglePlayStoreSelected = Application.platform == RuntimePlatform.Android && module.appStore == AppStore.GooglePlay;

        // Returns before the store answers; the result comes back on this object through
        // OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    // 구매 버튼을 클릭하면 여기로 들어옵니다. / 상품 구매 처리 부분(아직 미적용할 것이으면 그대로)
    public void BuyProductID(string productId)
    {
        try
        {
            if (isInit)
            {
                Debug.Log(string.Format("## productId : {0}", productId));
                // WithID gives null for an ID that was not registered in Init, and the check below
                // turns that into a log message instead of a purchase.
                Product product = storeController.products.WithID(productId);
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // This only starts the flow; success is reported later in ProcessPurchase, and
                    // failure or cancellation in OnPurchaseFailed.
                    storeController.InitiatePurchase(product);

                }
                else
                {
                    Debug.Log("IAPLog.BuyProductID: FAIL. 상품을 찾을 수 없거나, 구매할 수 없습니다.");
                }
            }
            else
            {
                Debug.Log("IAPLog.IAMShop::Init 함수 이후에 사용하세요.");
            }
        }
        catch (Exception e)
        {
            // Any exception is swallowed after its stack trace is logged, so callers get no
            // failure signal.
            Debug.Log("IAPLog." + e.StackTrace);
        }
    }

    // 구매 버튼을 클릭하면 여기로 들어옵니다. / 앱 시작이나 로그인 할 때 한번 실행하여 구매 내역이 있는지 확인하면 됩니다.
    public void RestorePurchase()
    {
        if (!isInit)
        {
            Debug.Log("IAPLog.IAMShop::Init 함수 이후에 사용하세요.");
            return;
        }

        // Restore is only attempted on iOS and macOS players; on other platforms this method only
        // logs.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");
            var apple = extensionProvider.GetExtension<IAppleExtensions>();
            // The bool passed to the callback is only logged; any restored purchase arrives
            // separately through ProcessPurchase.
            apple.RestoreTransactions((result) =>
            {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("IAPLog.RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    // IStoreListener Interface를 상속 받아서 해야하는 함수론

    // 상품 초기화 함수
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        try
        {
            Debug.Log("Init OK");

            // isInit becomes true only after extensionProvider is also assigned below.
            storeController = controller;

            string Item_Type = controller.products.WithID("legendsofastra.pack.03").definition.type.ToString();
        
            extensionProvider = extensions;

            m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
            m_SamsungExtensions = extensions.GetExtension<ISamsungAppsExtensions>();
            m_MoolahExtensions = extensions.GetExtension<IMoolahExtension>();
            m_MicrosoftExtensions = extensions.GetExtension<IMicrosoftExtensions>();
            m_UnityChannelExtensions = extensions.GetExtension<IUnityChannelExtensions>();
            m_TransactionHistoryExtensions = extensions.GetExtension<ITransactionHistoryExtensions>();
            m_GooglePlayStoreExtensions = extensions.GetExtension<IGooglePlayStoreExtensions>();

            // Purchases that Apple holds for approval are reported to OnDeferred, which only logs
            // the product ID.
            m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);


        }
        catch
        {
            Debug.Log("Error 22");
        }
        finally
        {
            Debug.Log("FFFFFFFFFFFFFFFFFFF");
        }

    }

    private void OnDeferred(Product item)
    {
        Debug.Log("Purchase deferred: " + item.definition.id);
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("IAPLog.초기화 실패의 에러: " + error);
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        Debug.Log("^^^^^^^^");
        Debug.Log(p.ToString());
        // A duplicate transaction is confirmed so the store no longer keeps it pending; every
        // other reason is only logged.
        if (p == PurchaseFailureReason.DuplicateTransaction)
        {
            storeController.ConfirmPendingPurchase(i);

        }
        Debug.Log(string.Format("IAPLog.구매 실패!! : 상품 : {0}, 에러 : {1}", i.definition.storeSpecificId, p));
    }

    // 상품 결제가 성공하면 여기로 들어옵니다. 
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Debug.Log("호출되었음");

        // Stays true unless the purchased ID matches an entry in Item_Production_ID; it decides
        // whether the warning below is logged.
        bool blocked = true;

        // Logging is wrapped so that a failure while reading the product for the log does not stop
        // the server request below.
        try
        {
            Debug.Log("Purchase OK: " + args.purchasedProduct.definition.id);
            Debug.Log("Receipt received: " + !string.IsNullOrEmpty(args.purchasedProduct.receipt));
        }
        catch (Exception e)
        {
            Debug.Log("Error!!");
            Debug.Log(e.StackTrace);
        }

        string purchaseItem = args.purchasedProduct.definition.id;
        Debug.Log("#################");
        Debug.Log(args.purchasedProduct.definition.type.ToString());

        // Example: with the list {A, B} and a purchase of B, A logs a mismatch, then B matches,
        // the server request starts and the loop breaks.
        foreach (string pro_id in Item_Production_ID)
        {
            // 현재사용되는 상품 아이디를 대조
            if (string.Equals(purchaseItem, pro_id))
            {
                Debug.Log(string.Format("id 가 같음.{0} / {1}", purchaseItem, pro_id));
                // 상품 지급 처리
                  if (Application.internetReachability == NetworkReachability.NotReachable)
                  {
                      // Offline: IDError waits for a connection and then sends the same arguments
                      // as the online branch, with "0" in the time slot and the receipt in the
                      // last one.
                      CoroutineHandler.Instance.StartCoroutine(IDError(purchaseItem, args.purchasedProduct.definition.id, "0", args.purchasedProduct.receipt, IAPError.NetworkError));
                
                  }
                else
                {
                    Debug.Log("코루틴 접속.");
                    CoroutineHandler.Instance.StartCoroutine(ServerFunction.IAP.ServerPurchasePHP2(purchaseItem, args.purchasedProduct.definition.id, "0", args.purchasedProduct.receipt));
                    testString = purchaseItem;
                }
                blocked = false;
                break;  // 반복문 중지
            }
            else
            {
                Debug.Log(string.Format("id 가 다름.{0} / {1}", purchaseItem, pro_id));
            }
        }

        if (blocked)
        {
            Debug.Log("IAPLog. 구매 아이디 에러 / 결제는 되었으니 아이템 지급 확인 해주세요. / 넘어온 ID : " + purchaseItem);
        }

        // Complete is returned at once for every purchase, matched or not, and before the server
        // request finishes; this tells Unity IAP the transaction is finished and will not be
        // delivered again.
        return PurchaseProcessingResult.Complete;
    }

  


    /// <summary> 영수증 체크 함수 </summary>
    /// <param name="args">결제 결과</param>
    /// <returns>성공 여부</returns>
    private bool CheckReceipt(PurchaseEventArgs args, out string productID, out string time, out string transactionID)
    {
        // The outputs start empty so the first receipt can be told apart from later ones; if the
        // receipt holds no entries they stay empty and true is returned.
        productID = string.Empty;
        time = string.Empty;
        transactionID = string.Empty;

        // 영수증 체크를 통해서 정상적인 상황에서의 결제인지 체크
        var validate = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);

        // Validate throws IAPSecurityException for a receipt that fails the check against the
        // GooglePlayTangle data, the AppleTangle data and Application.identifier; the catch turns
        // that into false.
        try
        {
            // 영수증 체크 해서, Exception 처리되면 영수증 위변조 가능 상태. 아이템 지급 처리 금지하거나 주의할것
            IPurchaseReceipt[] result = validate.Validate(args.purchasedProduct.receipt);
            Debug.Log("Receipt is valid. Contents:");
            foreach (IPurchaseReceipt item in result)
            {
                if (string.IsNullOrEmpty(productID))
                {
                    productID = item.productID;
                    time = item.purchaseDate.ToString();
                    transactionID = item.transactionID;
                }
                else
                {
                    // Later entries are appended with a slash: receipts for products A then B give
                    // productID "A/B", and times and transaction IDs are joined in the same order.
                    productID = string.Format("{0}/{1}", productID, item.productID);
                    time = string.Format("{0}/{1}", time, item.purchaseDate.ToString());
                    transactionID = string.Format("{0}/{1}", transactionID, item.transactionID);
                }

                Debug.Log(item.productID);
                Debug.Log(item.purchaseDate);
                Debug.Log(item.transactionID);



                // Google Play receipts carry extra fields, which are only logged.
                GooglePlayReceipt google = item as GooglePlayReceipt;
                if (null != google)
                {
                    // This is Google's Order ID.
                    // Note that it is null when testing in the sandbox
                    // because Google's sandbox does not provide Order IDs.
                    Debug.Log(google.transactionID);
                    Debug.Log(google.purchaseState);
                    Debug.Log(!string.IsNullOrEmpty(google.purchaseToken));
                }
            }
        }
        catch (IAPSecurityException)
        {
            Debug.Log("## ERROR!!");
            Debug.Log("Invalid receipt, not unlocking content");
            return false;
        }

        return true;
    }
    
    /// <summary>
    /// Holds back the server request until the device is reachable again, showing a loading screen
    /// in the meantime; the arguments are passed to ServerPurchasePHP2 unchanged.
    /// </summary>
    IEnumerator IDError(string id,string pid,string time,string tid,IAPError iapError)
    {
        if (iapError.Equals(IAPError.NetworkError))
        {
            LoadingWindowScreen loading = null;
           
            UIScreenManager.Instance.Show("LoadingWindowPanel3");
            // Polls once per frame with no timeout, so the request waits for as long as the device
            // stays offline.
            while (Application.internetReachability == NetworkReachability.NotReachable)
            {
                yield return null;
            }
            // The screen is only closed if the active screen under that name is a
            // LoadingWindowScreen.
            loading = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel3") as LoadingWindowScreen;
            if (loading != null)
            {
                loading.OnBack();
                              
            }

            // Yielding on the nested coroutine keeps IDError running until the server request
            // finishes.
            yield return CoroutineHandler.Instance.StartCoroutine(ServerFunction.IAP.ServerPurchasePHP2(id, pid, time, tid));
           }

    }

    /// <summary> 예전 게임들의 구매 시스템에서는 구매 성공 후 복원 구매 기능 </summary>
    public void RestoreButtonClick()
    {
        if (!isInit)
        {
            return;
        }

        // Checks run in this order: Moolah, Samsung, Windows Store, Google Play, then Apple as the
        // fallback; the first match wins.
        if (m_IsCloudMoolahStoreSelected)
        {
            // Moolah Cloud Store에서 지원되는 IAP 통화는 구매하는데 사용하는 올바른 Moolah 통화가있는 디바이스에서만 제공됩니다
            // Moolah에게 RestoreTransactionID 메서드를 호출하십시오. 
            m_MoolahExtensions.RestoreTransactionID((restoreTransactionIDState) =>
            {
                Debug.Log("restoreTransactionIDState = " + restoreTransactionIDState);

                // Every state except RestoreFailed and NotKnown counts as success.
                var success = restoreTransactionIDState != RestoreTransactionIDState.RestoreFailed
                           && restoreTransactionIDState != RestoreTransactionIDState.NotKnown;
                OnTransactionsRestored(success);
            });
        }
        else if (m_IsSamsungAppsStoreSelected)
        {
            m_SamsungExtensions.RestoreTransactions(OnTransactionsRestored);
        }
        else if (Application.platform == RuntimePlatform.WSAPlayerX86 ||
                    Application.platform == RuntimePlatform.WSAPlayerX64 ||
                    Application.platform == RuntimePlatform.WSAPlayerARM)
        {
            // This call takes no callback, so OnTransactionsRestored is never called for Windows
            // Store.
            m_MicrosoftExtensions.RestoreTransactions();
        }
        else if (m_IsGooglePlayStoreSelected)
        {
            m_GooglePlayStoreExtensions.RestoreTransactions(OnTransactionsRestored);
        }
        else if (m_AppleExtensions != null)
        {
            // 위의 선택 조건에 해당하지 않는 경우 Apple Store를 사용하는 것으로 간주됩니다
            m_AppleExtensions.RestoreTransactions(OnTransactionsRestored);
        }
    }

    //판매 발생 및 확인 후 Store에서 호출됩니다.
    private void OnTransactionsRestored(bool success)
    {
        // Only logs the outcome; the restored purchases themselves arrive through ProcessPurchase.
        Debug.Log("Transactions restored." + success);
    }
}
