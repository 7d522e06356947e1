/*
 * Drives the merchant shop panel: the tab buttons, the item list that is filled one row per frame,
 * and the scratch copy of the item inventory used to check purchases. Show builds tempItemData and
 * inventorySlotStateInt from InventoryDataHandler, starts the tab button reset, and starts the
 * list fill. Tab clicks set the shared MerchantShopMainButtonState and chain merchant data
 * loading, button reset and list display. The purchase dialog reads CurrentSlot and calls
 * CheckMerchantItem, which claims scratch slots so repeated checks within one visit can see
 * earlier claims.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MerchantScreen : ActiveScreen
{   
    [SerializeField]
    private GameObject itemList;
    [SerializeField]
    private GameObject ConsumablesBtnDim;
    [SerializeField]
    private GameObject CompanionBtnDim;
    [SerializeField]
    private GameObject MaterialBtnDim;
    [SerializeField]
    private ScrollRect ConsumablesScrollView;
    [SerializeField]
    private GameObject ItemListWindow;

    /// <summary>
    /// Per-slot scratch item data, index-aligned with InventoryDataHandler.ItemInventorySlot and
    /// rebuilt on every Show.
    /// </summary>
    public Item[] tempItemData;
    /// <summary>
    /// Per-slot state aligned with tempItemData: 0 means empty, 1 means holding items below 25, and
    /// -1 means a full stack of 25 or more.
    /// </summary>
    public int[] inventorySlotStateInt;
    [SerializeField]
    private MerchantItemSlot currentSlot;

    public MerchantScreen()
    {
    }

    public override void Show()
    {
        base.Show();

        // The arrays are sized to the current slot count before InitializeTempItemInventorySlot
        // fills them, since CheckMerchantItem indexes them by the same slot indices.
        tempItemData = new Item[InventoryDataHandler.Instance.ItemInventorySlot.Count];
        inventorySlotStateInt = new int[InventoryDataHandler.Instance.ItemInventorySlot.Count];
        InitializeTempItemInventorySlot();

        StartCoroutine(ResetMainButtons());
        StartCoroutine(DisplayMerchantInfo(itemList));
        SoundManager.Instance.StopNPCSFX();
        SoundManager.Instance.PlaySFX("Merchant", false, 0f, 1f, -1f);

        // Hides the companion tab and moves the materials tab button to a fixed spot in its place.
        CompanionBtnDim.transform.parent.gameObject.SetActive(false);
        MaterialBtnDim.transform.parent.localPosition = new Vector3(-201f, 195f, 0f);
    }

    public override void OnBack()
    {
        base.OnBack();

        // Outside the Forest scene, closing the shop re-enables the third child of PanelController
        // if that object exists.
        if (GameInformation.SceneName != "Forest" && GameObject.Find("PanelController") != null)
        {
            GameObject panelController = GameObject.Find("PanelController");
            panelController.transform.GetChild(2).gameObject.SetActive(true);
        }

        // Clears the selection so the next visit starts without a chosen item.
        currentSlot = null;
    }

    public MerchantItemSlot CurrentSlot
    {
        get { return currentSlot; }
        set { currentSlot = value; }
    }

    /// <summary>
    /// Dims all three tabs and re-enables their buttons. For the consumables or materials tab it
    /// hides every list row. After a one-frame pause, it undims and disables the selected tab's
    /// button so it cannot be pressed again, and resets the list height.
    /// </summary>
    public IEnumerator ResetMainButtons()
    {
        ConsumablesBtnDim.SetActive(true);
        CompanionBtnDim.SetActive(true);
        MaterialBtnDim.SetActive(true);

        ConsumablesBtnDim.transform.parent.GetComponent<Button>().enabled = true;
        CompanionBtnDim.transform.parent.GetComponent<Button>().enabled = true;
        MaterialBtnDim.transform.parent.GetComponent<Button>().enabled = true;

        if (InitializeData.Instance.MerchantShopMainButtonState == InitializeData.NPCMerchantShopMainButtonState.Consumables)
        {
            for (int i = 0; i < ItemListWindow.transform.childCount; i++)
            {
                ItemListWindow.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        else if (InitializeData.Instance.MerchantShopMainButtonState == InitializeData.NPCMerchantShopMainButtonState.Materials)
        {
            for (int i = 0; i < ItemListWindow.transform.childCount; i++)
            {
                ItemListWindow.transform.GetChild(i).gameObject.SetActive(false);
            }
        }

        // With inertia off, ScrollRect zeroes any leftover velocity. The wait of at least one
        // frame lets that happen before inertia is restored.
        ConsumablesScrollView.inertia = false;
        yield return new WaitForSeconds(0.00001f);
        ConsumablesScrollView.inertia = true;

        if (InitializeData.Instance.MerchantShopMainButtonState == InitializeData.NPCMerchantShopMainButtonState.Consumables)
        {
            ConsumablesBtnDim.transform.parent.GetComponent<Button>().enabled = false;
            ConsumablesBtnDim.SetActive(false);
            ItemListWindow.transform.localPosition = new Vector3(ItemListWindow.transform.localPosition.x, -218.7f, ItemListWindow.transform.localPosition.z);
        }
        else if (InitializeData.Instance.MerchantShopMainButtonState == InitializeData.NPCMerchantShopMainButtonState.Companion)
        {
            CompanionBtnDim.transform.parent.GetComponent<Button>().enabled = false;
            CompanionBtnDim.SetActive(false);
            ItemListWindow.transform.localPosition = new Vector3(ItemListWindow.transform.localPosition.x, -218.7f, ItemListWindow.transform.localPosition.z);
        }
        else if (InitializeData.Instance.MerchantShopMainButtonState == InitializeData.NPCMerchantShopMainButtonState.Materials)
        {
            MaterialBtnDim.transform.parent.GetComponent<Button>().enabled = false;
            MaterialBtnDim.SetActive(false);
            ItemListWindow.transform.localPosition = new Vector3(ItemListWindow.transform.localPosition.x, -218.7f, ItemListWindow.transform.localPosition.z);
        }
    }

    public void OnBackButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
        OnBack();
    }

    public void OnGoldPlusButtonClick()
    {

    }

    public void OnGemPlusButtonClick()
    {

    }

    public void OnStaminaPlusButtonClick()
    {

    }

    public void OnMailButtonClick()
    {
    }

    public void OnSettingsButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
        UIScreenManager.Instance.Show("SettingsPanel");
    }
    

    public void OnConsumablesClick()
    {

        // Shows the first five rows and hides the rest before the list is refilled.
        for (int x = 0; x < ItemListWindow.transform.childCount; x++)
        {
            if (x < 5)
            {
                ItemListWindow.transform.GetChild(x).gameObject.SetActive(true);
            }
            else
            {
                ItemListWindow.transform.GetChild(x).gameObject.SetActive(false);
            }
        }
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);

        // Stops any list fill or button reset still running from a previous tab so two fills do
        // not write the same rows.
        StopAllCoroutines();

        InitializeData.Instance.MerchantShopMainButtonState = InitializeData.NPCMerchantShopMainButtonState.Consumables;

        StartCoroutine(OnMainTabAction(ItemListWindow));
    }

    public void OnCompanionClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
    }

    public void OnJewelsClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
    }

    public void OnMaterialsClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);

        StopAllCoroutines();

        InitializeData.Instance.MerchantShopMainButtonState = InitializeData.NPCMerchantShopMainButtonState.Materials;

        StartCoroutine(OnMainTabAction(ItemListWindow));
    }

    public void OnPriceClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
    }

    /// <summary>
    /// Reloads merchant data for the current tab, resets the buttons, then starts the list fill
    /// without waiting for it. It closes LoadingWindowPanel2 if that screen is active.
    /// </summary>
    private IEnumerator OnMainTabAction(GameObject detailList)
    {
        yield return StartCoroutine(InitializeMerchantData());
        yield return StartCoroutine(ResetMainButtons());
        StartCoroutine(DisplayMerchantInfo(detailList));

        LoadingWindowScreen currentActiveScreen = (LoadingWindowScreen)UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2");
        if (currentActiveScreen != null)
        {
            currentActiveScreen.OnBack();
        }
    }

    private IEnumerator InitializeMerchantData()
    {
        MerchantScreen currentActiveScreen = (MerchantScreen)UIScreenManager.Instance.GetActiveScreen("MerchantPanel");
        // Passes the active MerchantPanel screen so InitializeData can fill the merchant list for
        // the selected tab.
        yield return StartCoroutine(InitializeData.Instance.InitializeMerchantData(currentActiveScreen));
    }

    /// <summary>
    /// Writes merchant entry i into child row i of detailList, one row per frame. The i &gt; 5
    /// check caps the main list at indices 0 through 5, so at most 6 rows are written.
    /// </summary>
    public IEnumerator DisplayMerchantInfo(GameObject detailList)
    {
        for (int i = 0; i < InitializeData.Instance.MerchantItemCount; i++)
        {
            if (ItemListWindow == detailList && i > 5)
            {
                break;
            }

            // Korean prices get the gold suffix; every parser of itemPrice.text strips it again
            // before int.Parse.
            if (Localization.instance.currentLanguage == "Korean")
            {
                detailList.transform.GetChild(i).GetComponent<MerchantItemSlot>().itemPrice.text = InitializeData.Instance.merchantList[i].item.itemPrice.ToString() + "골드";
            }
            else
            {
                detailList.transform.GetChild(i).GetComponent<MerchantItemSlot>().itemPrice.text = InitializeData.Instance.merchantList[i].item.itemPrice.ToString();
            }
            


            if (InitializeData.Instance.MerchantShopMainButtonState == InitializeData.NPCMerchantShopMainButtonState.Consumables)
            {
                detailList.transform.GetChild(i).GetComponent<MerchantItemSlot>().itemName.text = Localization.Localize(InitializeData.Instance.merchantList[i].item.itemName);
                detailList.transform.GetChild(i).GetComponent<MerchantItemSlot>().itemDesc.text = Localization.Localize(InitializeData.Instance.merchantList[i].item.ItemDescription);
                detailList.transform.GetChild(i).GetComponent<MerchantItemSlot>().itemImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, InitializeData.Instance.merchantList[i].item.itemName);
                detailList.transform.GetChild(i).GetComponent<MerchantItemSlot>().itemImage.color = Color.white;
                detailList.transform.GetChild(i).GetComponent<MerchantItemSlot>().itemPotionType = InitializeData.Instance.merchantList[i].item.itemType.ToString();
                detailList.transform.GetChild(i).GetComponent<MerchantItemSlot>().itemPotionEffectType = InitializeData.Instance.merchantList[i].item.effectType.ToString();
                detailList.transform.GetChild(i).GetComponent<MerchantItemSlot>().itemID = InitializeData.Instance.merchantList[i].item.itemID;
            }
            else if (InitializeData.Instance.MerchantShopMainButtonState == InitializeData.NPCMerchantShopMainButtonState.Materials)
            {
                detailList.transform.GetChild(i).GetComponent<MerchantItemSlot>().itemName.text = Localization.Localize(InitializeData.Instance.merchantList[i].item.itemName);
                detailList.transform.GetChild(i).GetComponent<MerchantItemSlot>().itemDesc.text = Localization.Localize(InitializeData.Instance.merchantList[i].item.ItemDescription);
                detailList.transform.GetChild(i).GetComponent<MerchantItemSlot>().itemImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, InitializeData.Instance.merchantList[i].item.itemName);
                detailList.transform.GetChild(i).GetComponent<MerchantItemSlot>().itemImage.color = Color.white;
                detailList.transform.GetChild(i).GetComponent<MerchantItemSlot>().itemID = InitializeData.Instance.merchantList[i].item.itemID;
            }
            else
            {
                detailList.transform.GetChild(i).GetComponent<MerchantItemSlot>().itemImage.sprite = null;
                detailList.transform.GetChild(i).GetComponent<MerchantItemSlot>().itemImage.color = Color.clear;
                detailList.transform.GetChild(i).GetComponent<MerchantItemSlot>().itemName.text = "item name";
                detailList.transform.GetChild(i).GetComponent<MerchantItemSlot>().itemDesc.text = "item Description";
            }

            detailList.transform.GetChild(i).gameObject.SetActive(true);
            // The tiny delay still yields at least one frame, so rows appear one after another.
            yield return new WaitForSeconds(0.000001f);
        }
    }

    /// <summary>
    /// Tries to reserve room in the scratch inventory for quantityValue units of itemName, then
    /// validates. The validation order is: over 25 shows an error, too little gold shows the gold
    /// dialog, and no room found shows the full-inventory error. It returns true only when a slot
    /// was reserved and neither of the first two checks failed.
    /// </summary>
    public bool CheckMerchantItem(string itemName = "", int quantityValue = 0)
    {
        bool isInventory = false;
        int tempPrice = 0;
        if (Localization.instance.currentLanguage == "Korean")
        {
            tempPrice = int.Parse(CurrentSlot.itemPrice.text.Replace("골드", string.Empty));
        }
        else
        {
            tempPrice = int.Parse(CurrentSlot.itemPrice.text);
        }

        // Scans slots in index order and stops at the first match, so an empty slot earlier in the
        // list is claimed before a later stack of the same item.
        for (int n = 0; n < InventoryDataHandler.Instance.ItemInventorySlot.Count; n++)
        {
            // An empty slot is claimed by writing the item name into the scratch data and marking
            // it 1. Later calls for the same name then match it in the else branch instead of
            // claiming another slot.
            if (inventorySlotStateInt[n] == 0)
            {
                tempItemData[n].itemName = itemName;
                // The count is rebuilt from the real inventory count plus the new quantity each
                // time, so repeated clicks overwrite rather than add up.
                tempItemData[n].itemCount = InventoryDataHandler.Instance.ItemInventorySlot[n].ItemData.itemCount + quantityValue;
                inventorySlotStateInt[n] = 1;
                isInventory = true;
                break;
            }
            else
            {
                // Reuses a partially filled slot whose scratch copy already holds this item. For
                // example, a slot holding 10 with quantity 3 gets a scratch count of 13.
                if (tempItemData[n].itemName == itemName && inventorySlotStateInt[n] == 1 && tempItemData[n].itemCount < 25)
                {
                    tempItemData[n].itemCount = InventoryDataHandler.Instance.ItemInventorySlot[n].ItemData.itemCount + quantityValue;
                    isInventory = true;
                    break;
                }
            }
        }

        if (quantityValue > 25)
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen dynamicErrorScreen = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
            dynamicErrorScreen.InitializeMessage("You can only buy 25 items at a time");
            isInventory = false;
        }
        else if (GameInformation.PlayerGold < tempPrice * quantityValue)
        {
            UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel");

            DynamicYesNoConfirmationScreen dynamicYesNoConfirmationScreen = (DynamicYesNoConfirmationScreen)UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel");

            // Marks the confirmation as the gold case before the message is set.
            dynamicYesNoConfirmationScreen.IsOpenGold = true;
            if (Localization.instance.currentLanguage == "Korean")
            {
                dynamicYesNoConfirmationScreen.InitializeMessage("Insufficient Gold.", "You can exchange diamond to the gold");
            }
            else
            {
                dynamicYesNoConfirmationScreen.InitializeMessage("Insufficient Gold.", "Do you wish to purchase more?");
            }
            
            isInventory = false;
        }
        else if (!isInventory)
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen dynamicErrorScreen = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
            dynamicErrorScreen.InitializeMessage("Inventory slots are full!");
        }

        return isInventory;
    }

    /// <summary>
    /// Rebuilds the scratch state from the real inventory for every slot, classifying each one as
    /// empty, partially filled or full (25 or more).
    /// </summary>
    public void InitializeTempItemInventorySlot()
    {
        for (int i = 0; i < InventoryDataHandler.Instance.ItemInventorySlot.Count; i++)
        {
            if (InventoryDataHandler.Instance.ItemInventorySlot[i].InventorySlotState == InventorySlot.SlotState.EMPTY)
            {
                inventorySlotStateInt[i] = 0;
            }
            else
            {
                if (InventoryDataHandler.Instance.ItemInventorySlot[i].ItemData.itemCount < 25)
                {
                    inventorySlotStateInt[i] = 1;
                }
                else
                {
                    inventorySlotStateInt[i] = -1;
                }
            }

            // Scratch data comes from ObjectCloner.Clone so that CheckMerchantItem's edits go to
            // tempItemData rather than the live inventory slots.
            tempItemData[i] = ObjectCloner.Clone(InventoryDataHandler.Instance.ItemInventorySlot[i].ItemData);
        }
    }

    /// <summary>
    /// On the hardware back button, the previous screen's back logic runs first, then this panel's
    /// own OnBack cleanup.
    /// </summary>
    public override void OnBackButtonRun()
    {
        base.OnBackButtonRun();

        backScreen.RunBackButtonMine();
        OnBack();
    }
}
