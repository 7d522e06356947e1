/*
 * Handles a tap on one item mall slot and routes it by the mall screen's current header text.
 * Diamonds and Costume slots open the purchase notice for their IAP_ID, and Package slots open it
 * for the item matching the label. Other tabs open the inventory expansion panel or the purchase
 * confirmation panel. Before showing the confirmation panel, it copies this slot's label, ID,
 * icon, currency and price into it and sets up the quantity buttons for the item. The mall screen
 * and the opened panels are looked up through UIScreenManager, so ItemMallPanel has to be the
 * active screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemMallSlot : MonoBehaviour
{
    public int tempSlotIndex;
    private int slotID;
    public Text slotLabelText;
    public Text slotDescriptionText;
    public Image slotIconImage;
    public Image slotCurrencyImage;
    public Text slotPriceText1;
    public Text slotPriceText2;
    public GameObject bestValue;
    public string IAP_ID;//IAP정보가 있으면 활성화 되는필드 from DB

    /// <summary>
    /// ID of this slot's item; passed on to the confirmation panel, whose switch below compares it
    /// with PurchaseItemID values.
    /// </summary>
    public int SlotID
    {
        get { return slotID; }
        set { slotID = value; }
    }

    public void OnSlotButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        ItemMallScreen itemMallScreen = UIScreenManager.Instance.GetActiveScreen("ItemMallPanel") as ItemMallScreen;
        // Header comparisons use localized strings, so each branch depends on the header showing
        // the same translation that Localize returns.
        if (itemMallScreen.slotHeaderText.text == Localization.Localize("Diamonds") || itemMallScreen.slotHeaderText.text == Localization.Localize("Costume"))
        {
            // The ID must be non-empty and a key in IAPInformation.GemItemList; any other ID shows
            // an error instead of a notice.
            if (IAP_ID != null && IAP_ID != ""&& IAPInformation.GemItemList.ContainsKey(IAP_ID))
            {
                UIScreenManager.Instance.Show("ShopNoticePanel", "https://assets.example/DatabasePhp/AssetBundles/NewVer3/iapassetbundle", GameInformation.bundleVersion.IAPassetBundle);
                ShopNoticeScreen shopNoticeScreen = UIScreenManager.Instance.GetActiveScreen("ShopNoticePanel") as ShopNoticeScreen;
                shopNoticeScreen.ItemSet(IAPInformation.GemItemList[IAP_ID]);
            }
            else
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel");
                DynamicErrorScreen dynamicScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                dynamicScreen.InitializeMessage(Localization.Localize("This feature is not yet available."));
            }
        }
       else if (string.Equals(itemMallScreen.slotHeaderText.text, Localization.Localize("Package")))
       {
            UIScreenManager.Instance.Show("ShopNoticePanel", "https://assets.example/DatabasePhp/AssetBundles/NewVer3/iapassetbundle", GameInformation.bundleVersion.IAPassetBundle);
            ShopNoticeScreen shopNoticeScreenCostume = UIScreenManager.Instance.GetActiveScreen("ShopNoticePanel") as ShopNoticeScreen;
            // Package slots are matched by their displayed label, not by IAP_ID.
            shopNoticeScreenCostume.ItemSet(IAPInformation.NameToFind(slotLabelText.text));
        }

        else
        {
            // If the companion detail panel is open, its pet spawner is hidden before another
            // panel opens over it.
            var detailPanel = UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen;
            if (detailPanel != null)
            {
                detailPanel.PetSpawner.SetActive(false);
            }
            if (itemMallScreen.slotHeaderText.text == Localization.Localize("Consumables") && slotLabelText.text.Equals(Localization.Localize("Inventory Expansion")))
            {
               UIScreenManager.Instance.Show("InventoryExpansionPanel");
            }
            else if (itemMallScreen.slotHeaderText.text != Localization.Localize("Diamonds") && !slotLabelText.text.Equals(Localization.Localize("Name Changer")))
            {
                // The confirmation opens only while the price row holding slotPriceText1 is active
                // in the hierarchy; a slot with its price row hidden does nothing.
                if (slotPriceText1.transform.parent.gameObject.activeInHierarchy)
                {
                    UIScreenManager.Instance.Show("ItemMallConfirmPurchasePanel");
                    ItemMallConfirmPurchaseScreen itemMallConfirmPurchaseScreen
                        = UIScreenManager.Instance.GetActiveScreen("ItemMallConfirmPurchasePanel") as ItemMallConfirmPurchaseScreen;

                    if(itemMallScreen.slotHeaderText.text != Localization.Localize("Costume"))
                        itemMallConfirmPurchaseScreen.Background.SetActive(true);
                    else
                    {
                        itemMallConfirmPurchaseScreen.Costume.SetActive(true);
                        itemMallConfirmPurchaseScreen.costumeName.text = slotLabelText.text;
                        // CharacterPlayer 0 shows the first costume preview under costumeSpawner;
                        // any other value shows the second.
                        if (GameInformation.CharacterPlayer == 0)
                        {
                            itemMallConfirmPurchaseScreen.costumeSpawner.transform.GetChild(0).gameObject.SetActive(true);
                        }
                        else
                        {
                            itemMallConfirmPurchaseScreen.costumeSpawner.transform.GetChild(1).gameObject.SetActive(true);
                        }
                    }

                    itemMallConfirmPurchaseScreen.headerText.text = slotLabelText.text;
                    itemMallConfirmPurchaseScreen.SlotID = slotID;
                    // The first space-separated token of the price text becomes nItemPrice further
                    // down.
                    string[] slotArray = slotPriceText1.text.Split(' ');

                    //한번에 최대량 = 1개인경우.
                    switch (itemMallConfirmPurchaseScreen.SlotID)
                    {
                        // The six turbo and enhance items listed here are bought one at a time:
                        // the quantity buttons are hidden and the count is fixed at 1.
                        case (int)PurchaseItemID.OneHrTurbo:
                        case (int)PurchaseItemID.TwoHrTurbo:
                        case (int)PurchaseItemID.EightHrTurbo:
                        case (int)PurchaseItemID.EnhanceIncreaseSmall:
                        case (int)PurchaseItemID.EnhanceIncreaseLarge:
                        case (int)PurchaseItemID.EnhanceIncreaseGiant:
                            //숫자 버튼 비활성화
                            itemMallConfirmPurchaseScreen.transform.GetChild(0).transform.Find("MinusButton").gameObject.SetActive(false);
                            itemMallConfirmPurchaseScreen.transform.GetChild(0).transform.Find("AddButton").gameObject.SetActive(false);
                            itemMallConfirmPurchaseScreen.transform.GetChild(0).transform.Find("MaxButton").gameObject.SetActive(false);

                            //최대 구매량을 버튼비활성, 텍스트 숫자를 1로 설정, nPurchaseCount를 1로 설정함
                            itemMallConfirmPurchaseScreen.nPurchaseCount = 1;
                            break;
                        // Every other item turns the three buttons back on, so they show again
                        // after a single-quantity item hid them.
                        default:
                            //숫자 버튼 활성화
                            itemMallConfirmPurchaseScreen.transform.GetChild(0).transform.Find("MinusButton").gameObject.SetActive(true);
                            itemMallConfirmPurchaseScreen.transform.GetChild(0).transform.Find("AddButton").gameObject.SetActive(true);
                            itemMallConfirmPurchaseScreen.transform.GetChild(0).transform.Find("MaxButton").gameObject.SetActive(true);
                            break;
                    }
                    // Color is forced to white so the copied sprite shows with no tint.
                    itemMallConfirmPurchaseScreen.currencyIcon.sprite = slotCurrencyImage.sprite;
                    itemMallConfirmPurchaseScreen.currencyIcon.color = Color.white;

                    //팝업창의 아이템 가격은 UI 설정상 Slot Price Text 1 과 같아서 이렇게 변경
                    itemMallConfirmPurchaseScreen.itemPrice.text = slotPriceText1.text;

                    // The costume layout gets the same currency icon and price, so it matches
                    // whichever layout is shown.
                    itemMallConfirmPurchaseScreen.costumeCurrencyIcon.sprite = slotCurrencyImage.sprite;
                    itemMallConfirmPurchaseScreen.costumeCurrencyIcon.color = Color.white;
                    itemMallConfirmPurchaseScreen.costumeItemPrice.text = slotPriceText1.text;

                    itemMallConfirmPurchaseScreen.ItemIcon.sprite = slotIconImage.sprite;
                    itemMallConfirmPurchaseScreen.ItemIcon.color = Color.white;
                    // int.Parse throws if that token is not a plain integer; e.g. a price text of
                    // 500 gives 500, while one with a thousands separator such as 1,500 fails.
                    itemMallConfirmPurchaseScreen.nItemPrice = int.Parse(slotArray[0]);


                    //8급 펫 구매 예외처리
                    if (itemMallConfirmPurchaseScreen.SlotID >= 13 && itemMallConfirmPurchaseScreen.SlotID <= 15)
                    {
                        //choose 색션 초기화
                        itemMallConfirmPurchaseScreen.ItemCount.text = string.Empty;
                        // For slot IDs 13 through 15, the count text is cleared and children 2, 3
                        // and 4 of the panel's first child are hidden.
                        itemMallConfirmPurchaseScreen.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
                        itemMallConfirmPurchaseScreen.transform.GetChild(0).GetChild(3).gameObject.SetActive(false);
                        itemMallConfirmPurchaseScreen.transform.GetChild(0).GetChild(4).gameObject.SetActive(false);
                    }
                }
            }
            else if (itemMallScreen.slotHeaderText.text == Localization.Localize("Diamonds"))
            {
                UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty);
            }
            else
            {
                // Shown for the Name Changer slot on these tabs; unlike the earlier error, this
                // message goes to InitializeMessage without Localize.
                UIScreenManager.Instance.Show("DynamicErrorPanel");
                DynamicErrorScreen dynamicError = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                dynamicError.InitializeMessage("The item you wish to purchase is not yet available.");
            }
        }
    }
}
