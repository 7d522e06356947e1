/*
 * Runs the quantity dialog for buying one merchant item. It reads the selected slot, price text
 * and shared temporary inventory state from the active MerchantPanel screen. The add and minus
 * buttons adjust quantityValue within per-item stack room and a 25 cap, and DisplayPurchaseInfo
 * redraws the price after each change. Okay sends a shop request through a coroutine chain,
 * loading inventory data first if it has not been loaded, then hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MerchantPurchaseScreen : ActiveScreen
{
    [SerializeField]
    private Text titleText;
    [SerializeField]
    private Text itemQuantity;
    [SerializeField]
    private Text itemTotalPrice;
    [SerializeField]
    private Button addQuantity;
    [SerializeField]
    private Button minusQuantity;
    private string itemName;

    private Button okayButton;
    private Button cancelButton;
    /// <summary>
    /// Units the player has chosen; Show resets it to 1, and the minus button is disabled at 1 so
    /// it does not go lower by clicking.
    /// </summary>
    private int quantityValue = 1;
    /// <summary>
    /// Upper bound on quantityValue checked in onAddClick, built in Show from free stack room
    /// across the inventory slots.
    /// </summary>
    private int maxPotionCanBuy = 0;
    [SerializeField]
    private Text maxText;

    [SerializeField]
    private Image itemCurrentImage;

    public MerchantPurchaseScreen()
    {
    }

    public override void Show()
    {
        base.Show();
        quantityValue = 1;
        maxText.text = maxText.text += " (25)";

        // Redraws the quantity and price from the merchant panel's current slot before the title
        // and limit are read.
        DisplayPurchaseInfo();

        MerchantScreen merchantScreen = (MerchantScreen)UIScreenManager.Instance.GetActiveScreen("MerchantPanel");
        titleText.text = titleText.text = merchantScreen.CurrentSlot.itemName.text;
        itemName = merchantScreen.CurrentSlot.itemName.text;

        // Each empty slot offers a full stack of 25, and each slot already holding this item
        // offers 25 minus its count. For example, two empty slots plus one slot holding 10 of the
        // item give 50 + 15 = 65.
        for (int i = 0; i < InventoryDataHandler.Instance.ItemInventorySlot.Count; i++)
        {
            if (InventoryDataHandler.Instance.ItemInventorySlot[i].InventorySlotState == InventorySlot.SlotState.EMPTY)
            {
                maxPotionCanBuy += 25;
            }
            else
            {
                if (InventoryDataHandler.Instance.ItemInventorySlot[i].ItemData.itemName == itemName)
                {
                    maxPotionCanBuy += 25 - InventoryDataHandler.Instance.ItemInventorySlot[i].ItemData.itemCount;
                }
            }
        }
    }

    public override void OnBack()
    {
        base.OnBack();
    }

    public void OnMaxButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
        // Jumps straight to the 25 per-purchase cap and redraws the price.
        quantityValue = 25;
        DisplayPurchaseInfo();
    }

    public void onAddClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
        // Increments first, then backs off if the new value passes the stack room computed in
        // Show.
        quantityValue++;
        if (quantityValue > maxPotionCanBuy)
        {
            quantityValue--;
            return;
        }

        MerchantScreen merchantScreen = (MerchantScreen)UIScreenManager.Instance.GetActiveScreen("MerchantPanel");

        int tempPrice = 0;
        // For Korean, the price label carries the gold suffix added by
        // MerchantScreen.DisplayMerchantInfo, so the suffix is stripped before parsing.
        if (Localization.instance.currentLanguage == "Korean")
        {
            tempPrice = int.Parse(merchantScreen.CurrentSlot.itemPrice.text.Replace("골드", string.Empty));
        }
        else
        {
            tempPrice = int.Parse(merchantScreen.CurrentSlot.itemPrice.text);
        }



        // All three conditions must hold to keep the increment: enough gold for the new total, a
        // slot accepted by CheckMerchantItem, and at most 25. CheckMerchantItem updates the
        // merchant screen's temporary slot data and can open an error or gold dialog, so this
        // check has side effects even when the increment is rejected.
        if (GameInformation.PlayerGold >= tempPrice * quantityValue &&
            merchantScreen.CheckMerchantItem(merchantScreen.CurrentSlot.itemName.text, quantityValue) && quantityValue <= 25)
        {
            DisplayPurchaseInfo();
        }
        else
        {
            quantityValue--;
        }
    }

    public void onMinusClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
        // No lower bound is checked here; it relies on DisplayPurchaseInfo disabling the minus
        // button once the value reaches 1.
        quantityValue--;
        DisplayPurchaseInfo();
    }

    public void onOkayClick()
    {
        SoundManager.Instance.PlaySFX("BuySell", false, 0f, 1f, -1f);
        MerchantScreen merchantScreen = (MerchantScreen)UIScreenManager.Instance.GetActiveScreen("MerchantPanel");

        StartCoroutine(OnOkayAction());
    }

    /// <summary>
    /// Picks the request by the shared merchant tab state. Each branch loads its inventory data
    /// once, guarded by a first-load flag, then waits for the server purchase before closing the
    /// dialog.
    /// </summary>
    private IEnumerator OnOkayAction()
    {
        MerchantScreen merchantScreen = (MerchantScreen)UIScreenManager.Instance.GetActiveScreen("MerchantPanel");

        if (InitializeData.Instance.MerchantShopMainButtonState == InitializeData.NPCMerchantShopMainButtonState.Consumables)
        {
            if (!InventoryDataHandler.Instance.FirstLoadItem)
            {
                yield return StartCoroutine(InventoryDataHandler.Instance.LoadItemInventoryData());
                InventoryDataHandler.Instance.FirstLoadItem = true;
            }

            yield return StartCoroutine(BuyPotions(merchantScreen.CurrentSlot.itemID, quantityValue));
        }
        else if (InitializeData.Instance.MerchantShopMainButtonState == InitializeData.NPCMerchantShopMainButtonState.Materials)
        {
            if (!InventoryDataHandler.Instance.FirstLoadMaterial)
            {
                yield return StartCoroutine(InventoryDataHandler.Instance.LoadMaterialInventoryData());
                InventoryDataHandler.Instance.FirstLoadMaterial = true;
            }

            yield return StartCoroutine(BuyMaterials(merchantScreen.CurrentSlot.itemID, quantityValue));
        }


        UIScreenManager.Instance.ForceHide("MerchantPurchasePanel");
    }

    private IEnumerator BuyMaterials(int materialID, int materialCount)
    {
        yield return StartCoroutine(ServerFunction.Shop.BuyMaterials(materialID, materialCount));
    }

    private IEnumerator BuyPotions(int PotionID, int PotionCount)
    {
        yield return StartCoroutine(ServerFunction.Shop.BuyPotions(PotionID, PotionCount));
    }

    public void onCancelClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);

        ResetTempItemInventorySlot();

        UIScreenManager.Instance.ForceHide("MerchantPurchasePanel");
    }

    /// <summary>
    /// Shows the item image and quantity, toggles the minus button, and writes the total price.
    /// </summary>
    public void DisplayPurchaseInfo()
    {
        MerchantScreen merchantScreen = (MerchantScreen)UIScreenManager.Instance.GetActiveScreen("MerchantPanel");
        itemTotalPrice.text = merchantScreen.CurrentSlot.itemPrice.text;
        
        itemCurrentImage.sprite = merchantScreen.CurrentSlot.itemImage.sprite;
        itemCurrentImage.color = Color.white;

        itemQuantity.text = quantityValue.ToString();

        if (quantityValue == 1)
        {
            minusQuantity.transform.GetComponent<Button>().enabled = false;
        }
        else
        {
            minusQuantity.transform.GetComponent<Button>().enabled = true;
        }

        int tempPrice = 0;
        if (Localization.instance.currentLanguage == "Korean")
        {
            tempPrice = int.Parse(merchantScreen.CurrentSlot.itemPrice.text.Replace("골드", string.Empty));
        }
        else
        {
            tempPrice = int.Parse(merchantScreen.CurrentSlot.itemPrice.text);
        }

        // The unit price parsed from the label times the chosen quantity, before any discount.
        int purchasePrice = tempPrice * quantityValue;

        try
        {
            // The discount comes from the production skill with ID 101. If that skill is not in
            // the list, Find returns null, the member access throws, and the catch shows the
            // undiscounted price.
            SkillsSlot targetSkill = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 101);

            int skillLevel = targetSkill.SkillItemData.skillLevel;

            // Each skill level takes 4% off. For example, a unit price of 100 at quantity 3 is
            // 300; at level 5 that is 300 − 300 × 0.2 = 240.
            int totalPrice = Mathf.RoundToInt(purchasePrice - (purchasePrice * (skillLevel * 4 * 0.01f)));

            itemTotalPrice.text = totalPrice.ToString();
        }
        catch
        {
            itemTotalPrice.text = purchasePrice.ToString();
        }
        
    }

    private void ResetTempItemInventorySlot()
    {
    }
}
