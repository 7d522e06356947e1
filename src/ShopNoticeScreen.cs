/*
 * Shows one ShopItem in a purchase dialog and starts its purchase. ItemSet must run first: it
 * stores the item, fills the title, purchase-count, price and explanation texts, and loads the
 * icon. OnPurchaseButtonClick later buys by the stored item's ID, after an asynchronous check and
 * a network check.
 */
using UnityEngine;
using UnityEngine.UI;
using SHOP;

/// <summary>
/// 현재 활성화되어 있는 아이템 정보를 올바르게 표시하기 위한 클래스
/// </summary>
public class ShopNoticeScreen : ActiveScreen
{
    [SerializeField]
    private Text m_TitleName;
    [SerializeField]
    private GameObject m_banner;
    [SerializeField]
    private Image ItemIcon;
    [SerializeField]
    private Text RedExplanation;
    [SerializeField]
    private Text ItemExplanation;
    [SerializeField]
    private Text Notice;
    [SerializeField]
    private Text PurchaseButtonText;
    [SerializeField]
    private Button PurchaseButton;

    public ShopItem m_shopItem;             // 현재 활성화된 상품의 정보를 가지고 있는 클래스

    /// <summary>
    /// 아이템을 설정해 주는 함수
    /// </summary>
    public void ItemSet(ShopItem shopItem)
    {
        m_shopItem = shopItem;

        // Names containing "Gem", such as the Gem 02b produced by ShopItem's sprite mapping, load
        // from the item mall bundle; all other names load from the IAP bundle.
        if (shopItem.m_SpriteName.Contains("Gem"))
            ItemIcon.sprite = GemItemSprite(shopItem.m_SpriteName);
        else
            ItemIcon.sprite = PackItemSprite(shopItem.m_SpriteName);

        m_TitleName.text = shopItem.m_TitleName;
        RedExplanation.text = shopItem.PuchaseCountString;
        PurchaseButtonText.text = string.Format("{0} {1}", Localization.Localize("Buy"), shopItem.m_Price);
        // Clearing first keeps a previously shown item's explanation from remaining when the new
        // item has none.
        ItemExplanation.text = string.Empty;

        if (!string.IsNullOrEmpty(shopItem.Explanation))
        {
            // Rich text is needed for the <color> tags in explanation texts.
            ItemExplanation.supportRichText = true;
            ItemExplanation.text = shopItem.Explanation;
        }
    }

    private Sprite GemItemSprite(string SpriteName)
    {
        return AssetBundleLoader.Instance.GetAssetBundleSprite(
            "https://assets.example/DatabasePhp/AssetBundles/NewVer3/" + "itemmallbundle", GameInformation.itemMallBundleVersion, SpriteName);
    }

    private Sprite PackItemSprite(string SpriteName)
    {
        return AssetBundleLoader.Instance.GetAssetBundleSprite(
            "https://assets.example/DatabasePhp/AssetBundles/NewVer3/" + "iapassetbundle", GameInformation.IAPAssetBundleVersion, SpriteName);
    }

    public void OnClouseButtonClic()
    {
        SoundManager.Instance.PlaySFX ("ButtonTap", false);
        OnBack();
    }

    public void OnPurchaseButtonClick()
    {
        // The callback receives a bool, and false stops the purchase without any message. The
        // coroutine runs on CoroutineHandler rather than on this screen.
        CoroutineHandler.Instance.StartCoroutine(ServerFunction.IAP.GoogleChechk(
            value =>
            {
                if(!value)
                {
                    return;
                }

                // Offline shows DynamicErrorPanel. Show must come before GetActiveScreen so that
                // the panel can be found for its language-specific message.
                if(Application.internetReachability == NetworkReachability.NotReachable)
                {
                    UIScreenManager.Instance.Show("DynamicErrorPanel");

                    var screen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;

                    if(Application.systemLanguage == SystemLanguage.Korean)
                    {
                        screen.InitializeMessage("인터넷 연결이 불안정합니다.");
                    }
                    else
                    {
                        screen.InitializeMessage("The connection to the Internet is unstable.");
                    }

                    return;
                }

                // The tap sound plays only after both checks pass.
                SoundManager.Instance.PlaySFX("ButtonTap", false);
                // If IAPManager is not initialized, nothing happens and the player gets no
                // feedback.
                if (Singleton<IAPManager>.Instance.isInit)
                {
                    Singleton<IAPManager>.Instance.BuyProductID(m_shopItem.m_ItemID);
                }
            }));
    }
}
