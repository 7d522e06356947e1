/*
 * One item row in the merchant shop. Clicking its price button plays a tap sound, resets the
 * merchant screen's temporary slot and records this row as the current slot, then opens the
 * purchase screen unless the inventory for the current shop mode is full. Before opening, the item
 * inventory is loaded behind a loading window if it has not been loaded; while it still is not
 * loaded, the coroutine starts itself again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MerchantItemSlot : MonoBehaviour
{
    public Text itemName;
    public Text itemDesc;
    public Text itemPrice;
    public Image itemImage;

    public string itemPotionType;
    public string itemPotionEffectType;
    public int itemID;

    MerchantScreen merchantScreen;

    public MerchantScreen MerchantScreen
    {
        get { return merchantScreen; }
        set { merchantScreen = value; }    
    }

    public void OnPriceButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");

        // The active merchant screen is looked up on each click rather than taken from the
        // MerchantScreen property.
        MerchantScreen merchant = UIScreenManager.Instance.GetActiveScreen(GameInformation.MerchantUiScreen) as MerchantScreen;

        merchant.InitializeTempItemInventorySlot();

        merchant.CurrentSlot = this;

        // The full check is done only in the Materials and Consumables modes; any other mode goes
        // straight to the purchase screen.
        if (InitializeData.Instance.MerchantShopMainButtonState == InitializeData.NPCMerchantShopMainButtonState.Materials)
        {
            if (InventoryDataHandler.Instance.InventoryFullCheck(InventoryDataHandler.InventoryType.MATERIAL, 0))
            {
                return;
            }
        }

        if (InitializeData.Instance.MerchantShopMainButtonState == InitializeData.NPCMerchantShopMainButtonState.Consumables)
        {
            if (InventoryDataHandler.Instance.InventoryFullCheck(InventoryDataHandler.InventoryType.CONSUMABLE, 0))
            {
                return;
            }
        }

        StartCoroutine(ShowMerchantPurchase());
    }

    IEnumerator ShowMerchantPurchase()
    {
        // A zero-second wait still yields, so the rest runs on a later frame.
        yield return new WaitForSeconds(0.0f);

        if (InventoryDataHandler.Instance.FirstLoadItem == false)
        {
            UIScreenManager.Instance.Show("LoadingWindowPanel2");

            // A new InventorySystemScreen is added to this object just to run the load, one more
            // on each retry.
            InventorySystemScreen screen = gameObject.AddComponent(typeof(InventorySystemScreen)) as InventorySystemScreen;
            yield return StartCoroutine(screen.LoadItemInventoryData(this, timerLoadingScreen.key_val));

            LoadingWindowScreen loadingWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loadingWindow != null)
            {
                loadingWindow.OnBack();
            }
        }

        // If loading did not set FirstLoadItem, this run ends and a fresh one starts, repeating
        // the loading window each time until the flag is set.
        if (InventoryDataHandler.Instance.FirstLoadItem == false)
        {
            StartCoroutine(ShowMerchantPurchase());
            yield break;
        }

        UIScreenManager.Instance.Show(GameInformation.MerchantPurchaseUiScreen);
    }
}
