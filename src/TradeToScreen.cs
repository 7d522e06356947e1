/*
 * Drives the screen for listing one trade-slot item for sale, from price entry through fee lookup
 * to the hand-off to a confirmation screen. The player types a gold or diamond price on a digit
 * pad whose digits build up in a temporary label. The active currency icon decides which price
 * label receives that value. The chosen duration label is mapped to a fixed gold fee.
 * OnStartTradeButtonClick validates the slot, the prices and the player's gold against that fee,
 * then passes a display name and a category number to TradeConfirmationScreen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TradeToScreen : ActiveScreen
{
    /// <summary>
    /// Digit-pad popup, opened by ShowPriceInputCalc and closed by ClosePriceInputCalc or
    /// EnterPriceInputCalc.
    /// </summary>
    [SerializeField]
    GameObject priceInputCalc;

    /// <summary>
    /// Which of this icon and the diamond icon is active is the only record of which currency the
    /// pad is editing; EnterPriceInputCalc reads it back.
    /// </summary>
    [SerializeField]
    GameObject inputCalcGoldIcon;

    [SerializeField]
    GameObject inputCalcDiaIcon;

    /// <summary>
    /// Holds the digits typed on the pad; it is reset to "0" each time the pad opens and is copied
    /// to a price label only on enter.
    /// </summary>
    [SerializeField]
    Text tempPriceInputField;

    [SerializeField]
    private int itemID;

    [SerializeField]
    private Text itemTradeTo;

    [SerializeField]
    Text itemName;

    [SerializeField]
    private Text itemPriceGold;

    [SerializeField]
    private Text itemPriceDiamond;

    [SerializeField]
    private Text itemDuration;

    /// <summary>
    /// Holds the fee as plain digits (for example "15000"), because OnStartTradeButtonClick reads
    /// it back with int.Parse to compare against the player's gold.
    /// </summary>
    [SerializeField]
    private Text tradeFeePriceGold;

    [SerializeField]
    private Text itemStatsLabel;

    [SerializeField]
    private Text slotCountLabel;

    [SerializeField]
    private Text itemStats;

    [SerializeField]
    private Text slotCount;

    /// <summary>
    /// Sits at the local origin for weapons and armor and is raised to y = 110 for other items by
    /// SetItemTextTransform; ResetItemText moves it back.
    /// </summary>
    [SerializeField]
    GameObject CommonField;
    
    [SerializeField]
    private Text goldValueLabel;
    
    [SerializeField]
    private Text gemValueLabel;
    
    [SerializeField]
    private Text staminaValueLabel;

    [SerializeField]
    private Button startTradeButton;

    [SerializeField]
    private TradeSlot tradeSlot;

    [SerializeField]
    GameObject startObject;

    [SerializeField]
    GameObject selectedObject;

    public int ItemID { get { return itemID; } set { itemID = value; } }

    public Text ItemPriceGold { get { return itemPriceGold; } set { itemPriceGold = value; } }

    public Text TradeFeePriceGold { get { return tradeFeePriceGold; } set { tradeFeePriceGold = value; } }
    public Text ItemPriceDiamond { get { return itemPriceDiamond; } set { itemPriceDiamond = value; } }

    public Text ItemDuration { get { return itemDuration; } set { itemDuration = value; } }

    public Text ItemTradeTo { get { return itemTradeTo; } set { itemTradeTo = value; } }

    public Button StartTradeButton { get { return startTradeButton; } set { startTradeButton = value; } }

    public TradeSlot TradeSlot { get { return tradeSlot; } set { tradeSlot = value; } }
    
    /// <summary>
    /// Shows the start view and hides the selected-item view; SelectedPanel does the reverse, so
    /// exactly one of the two is visible after either call.
    /// </summary>
    public void DefaultPanel(){
        startObject.SetActive(true);
        selectedObject.SetActive(false);
    }
    
    public void SelectedPanel(){
        startObject.SetActive(false);
        selectedObject.SetActive(true);
    }

    /// <summary>
    /// Copies the player's current values from GameInformation into the labels; stamina is shown as
    /// current over max, so 40 and 60 give "40/60".
    /// </summary>
    public void initializeCurrencies()
    {
        goldValueLabel.text = GameInformation.PlayerGold.ToString();
        gemValueLabel.text = GameInformation.PlayerGem.ToString();
        staminaValueLabel.text = ((GameInformation.PlayerStamina.ToString() + "/") + GameInformation.PlayerMaxStamina.ToString());
    }

    public void OnGoldPlusButtonClick()
    {
    }

    /// <summary>
    /// Forwards the request to the lobby HUD screen only if that panel is currently active;
    /// otherwise the click does nothing.
    /// </summary>
    public void OnGemPlusButtonClick()
    {
        LobbyHUDScreen hudScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;

        if (hudScreen != null)
        {
            hudScreen.OnGemPlusButtonClick();
        }
    }

    public void OnStaminaPlusButtonClick()
    {
    }

    /// <summary>
    /// Clears both prices and sets the duration label to the localized "3 days" text, which
    /// loadTradingFee maps to a 25000 fee.
    /// </summary>
    public void ResetFields()
    {
        this.itemPriceGold.text = string.Empty;
        this.itemPriceDiamond.text = string.Empty;
        this.itemDuration.text =Localization.Localize("3 days");
    }

    /// <summary>
    /// Checks run in a fixed order and each failure shows a panel and returns: empty slot, then no
    /// usable price, then too little gold for the fee. Only when all three pass does the
    /// confirmation screen open.
    /// </summary>
    public void OnStartTradeButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");

        if (tradeSlot.TradeSlotState == TradeSlot.SlotState.EMPTY)
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            errorScreen.InitializeMessage("Select an item to trade");
            return;
        }

        // A price counts as missing when its text is empty or exactly "0", and the error fires
        // only when both are missing. For example, gold "" with diamond "50" passes.
        if (string.IsNullOrEmpty(itemPriceGold.text.ToString()) || itemPriceGold.text.Equals("0"))
        {
            if (string.IsNullOrEmpty(itemPriceDiamond.text.ToString()) || itemPriceDiamond.text.Equals("0"))
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel");
                DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                errorScreen.InitializeMessage("Enter either a gold or a diamond price.");
                return;
            }
        }

        // Example: with 12000 gold and a fee label of "15000", the yes/no panel opens with
        // IsOpenGold set. The second line of its message differs when the current language is
        // Korean.
        if (GameInformation.PlayerGold < int.Parse(tradeFeePriceGold.text.ToString()))
        {
            UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel");
            DynamicYesNoConfirmationScreen dynamicConfirmation = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
            dynamicConfirmation.IsOpenGold = true;
            
            if (Localization.instance.currentLanguage == "Korean")
            {
                dynamicConfirmation.InitializeMessage("Insufficient Gold.","You can exchange diamond to the gold");
            }
            else
            {
                dynamicConfirmation.InitializeMessage("Insufficient Gold.","Do you wish to purchase more?");
            }
            return;
        }

        UIScreenManager.Instance.Show("TradeConfirmationPanel");
        TradeConfirmationScreen confirmationScreen = UIScreenManager.Instance.GetActiveScreen("TradeConfirmationPanel") as TradeConfirmationScreen;

        // The first non-null data type on the slot wins, in this order: weapon gives 1, armor 2,
        // pet 3, item 4, material 5. If none is set, the name stays empty and the category stays
        // 0.
        string str = string.Empty;
        int decoType = 0;
        if (tradeSlot.WeaponItemData != null)
        {
            // An upgrade level above zero is appended to the translated name, so "Sword" at level
            // 3 becomes "Sword+3". Level 0 shows the bare name.
            if (tradeSlot.WeaponItemData.itemUpgradeLevel > 0)
            {
                str = TradeScreen.TranslateItemName(tradeSlot.WeaponItemData.itemName) + "+" + tradeSlot.WeaponItemData.itemUpgradeLevel.ToString();
            }
            else
            {
                str =  TradeScreen.TranslateItemName(tradeSlot.WeaponItemData.itemName);
            }
            decoType = 1;
        }
        else if (tradeSlot.ArmorItemData != null)
        {
            if (tradeSlot.ArmorItemData.itemUpgradeLevel > 0)
            {
                str =  TradeScreen.TranslateItemName(tradeSlot.ArmorItemData.itemName) + "+" + tradeSlot.ArmorItemData.itemUpgradeLevel.ToString();
            }
            else
            {
                str =  TradeScreen.TranslateItemName(tradeSlot.ArmorItemData.itemName);
            }
            decoType = 2;
        }
        else if (tradeSlot.PetItemData != null)
        {
            if(tradeSlot.PetItemData.petStrengthenLevel > 0)
            {
                str = Localization.Localize(tradeSlot.PetItemData.petName) + "+" + tradeSlot.PetItemData.petStrengthenLevel;
            }
            else
            {
                str = Localization.Localize(tradeSlot.PetItemData.petName);
            }
            decoType = 3;
        }
        else if (tradeSlot.ItemData != null)
        {
            // Stackable items and materials show their count in brackets, for example "Potion(5)".
            str = Localization.Localize(tradeSlot.ItemData.itemName) + "(" + tradeSlot.ItemData.itemCount + ")";
            decoType = 4;
        }
        else if (tradeSlot.MaterialItemData != null)
        {
            str = Localization.Localize(tradeSlot.MaterialItemData.materialName) + "(" + tradeSlot.MaterialItemData.materialCount + ")";
            decoType = 5;
        }

        // Prices and duration are passed as the raw label text, so an unset price arrives as an
        // empty string.
        confirmationScreen.InitializeValues(str, itemPriceGold.text.ToString(), itemPriceDiamond.text.ToString(), itemDuration.text.ToString(), tradeSlot, decoType);
    }

    /// <summary>
    /// Force-hides whichever inventory panels are active before going back, so neither stays open
    /// on top of the previous screen.
    /// </summary>
    public void OnBackButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");

        InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
        if (inventorySystemScreen != null)
        {
            UIScreenManager.Instance.ForceHide("InventorySystemPanel");
        }
        CompanionInventoryScreen companionInventoryScreen = UIScreenManager.Instance.GetActiveScreen("CompanionInventoryPanel") as CompanionInventoryScreen;
        if (companionInventoryScreen != null)
        {
            UIScreenManager.Instance.ForceHide("CompanionInventoryPanel");
        }

        OnBack();
    }

    public void OnTradeToValueChange(Text value)
    {
        
    }

    /// <summary>
    /// Acts only on a full slot. It marks the slot empty and, if the inventory panel is open, hides
    /// the cancel label and dark overlay on the inventory entry at the slot's SlotIndex. It then
    /// resets the slot and clears the item labels, which also clears both prices.
    /// </summary>
    public void OnTradeSlotClick()
    {
        if (tradeSlot.TradeSlotState == TradeSlot.SlotState.FULL)
        {
            InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
            CompanionInventoryScreen companionInventoryScreen = UIScreenManager.Instance.GetActiveScreen("CompanionInventoryPanel") as CompanionInventoryScreen;

            tradeSlot.TradeSlotState = TradeSlot.SlotState.EMPTY;
            if (inventorySystemScreen != null)
            {
                (inventorySystemScreen.InventorySlotList[this.TradeSlot.SlotIndex]).CancelLabel.gameObject.SetActive(false);
                (inventorySystemScreen.InventorySlotList[this.TradeSlot.SlotIndex]).BlackOverlaySprite.gameObject.SetActive(false);
            }
            tradeSlot.InitializeDefaultTradeSlot();
            tradeSlot.ResetData();

            ResetItemText();
            itemName.text = string.Empty;
        }
    }

    /// <summary>
    /// Maps the duration text to a gold fee: 30 mins gives 5000, 1 hour 10000, 1 day 15000, 2 days
    /// 20000 and 3 days 25000. Each label is compared in its localized form with Contains and the
    /// first match wins. Text matching none of them leaves the previous fee unchanged.
    /// </summary>
    public void OnDurationValueChange(Text value)
    {
        if (value.text.Contains(Localization.Localize("30 mins")))
        {
            tradeFeePriceGold.text = "5000";
        }
        else if (value.text.Contains(Localization.Localize("1 hour")))
        {
            tradeFeePriceGold.text = "10000";
        }
        else if (value.text.Contains(Localization.Localize("1 day")))
        {
            tradeFeePriceGold.text = "15000";
        }
        else if (value.text.Contains(Localization.Localize("2 days")))
        {
            tradeFeePriceGold.text = "20000";
        }
        else if (value.text.Contains(Localization.Localize("3 days")))
        {
            tradeFeePriceGold.text = "25000";
        } 
    }

    /// <summary>
    /// Applies the same fee table as OnDurationValueChange but reads the duration label on this
    /// screen; Show calls it so the fee matches the duration already displayed.
    /// </summary>
    public void loadTradingFee()
    {
        if (itemDuration.text.Contains(Localization.Localize("30 mins")))
        {
            tradeFeePriceGold.text = "5000";
        }
        else if (itemDuration.text.Contains(Localization.Localize("1 hour")))
        {
            tradeFeePriceGold.text = "10000";
        }
        else if (itemDuration.text.Contains(Localization.Localize("1 day")))
        {
            tradeFeePriceGold.text = "15000";
        }
        else if (itemDuration.text.Contains(Localization.Localize("2 days")))
        {
            tradeFeePriceGold.text = "20000";
        }
        else if (itemDuration.text.Contains(Localization.Localize("3 days")))
        {
            tradeFeePriceGold.text = "25000";
        }
    }

    /// <summary>
    /// Hides the parent object of the gold label, fills the currency labels, returns to the start
    /// view and recomputes the fee, in that order.
    /// </summary>
    public override void Show()
    {
        base.Show();
        goldValueLabel.transform.parent.gameObject.SetActive(false);
        initializeCurrencies();
        DefaultPanel();
        loadTradingFee();
    }

    public override void OnBack()
    {
        base.OnBack();
    }

    /// <summary>
    /// Coroutine form of the back action: it resets the trade screen's tab position, force-hides
    /// the inventory panels that are active, runs OnBack and then yields a single frame.
    /// </summary>
    IEnumerator ExecuteBackAction()
    {
        TradeScreen tradeScreen = UIScreenManager.Instance.GetActiveScreen("TradePanel") as TradeScreen;
        tradeScreen.ResetTabPosition();

        InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
        if (inventorySystemScreen != null)
        {
            UIScreenManager.Instance.ForceHide("InventorySystemPanel");
        }
        CompanionInventoryScreen companionInventoryScreen = UIScreenManager.Instance.GetActiveScreen("CompanionInventoryPanel") as CompanionInventoryScreen;
        if (companionInventoryScreen != null)
        {
            UIScreenManager.Instance.ForceHide("CompanionInventoryPanel");
        }

        OnBack();
        yield return null;
    }

    
    /// <summary>
    /// The icon pair is set before the pad opens so EnterPriceInputCalc knows which price label to
    /// fill; the typed value always starts at "0".
    /// </summary>
    public void ShowPriceInputCalc(bool isDia)
    {
        inputCalcDiaIcon.SetActive(isDia);
        inputCalcGoldIcon.SetActive(!isDia);

        tempPriceInputField.text = "0";
        priceInputCalc.SetActive(true);
    }

    public void ClosePriceInputCalc()
    {
        priceInputCalc.SetActive(false);
    }

    /// <summary>
    /// The diamond icon being active routes the value to the diamond price; in every other case it
    /// goes to the gold price.
    /// </summary>
    public void EnterPriceInputCalc()
    {
        if (inputCalcDiaIcon.activeSelf == true)
        {
            itemPriceDiamond.text = tempPriceInputField.text;
        }
        else
        {
            itemPriceGold.text = tempPriceInputField.text;
        }

        priceInputCalc.SetActive(false);
    }

    /// <summary>
    /// Input stops once the text is longer than eight characters, so at most nine digits are kept
    /// and 999999999 still fits in an int. A lone "0" is replaced rather than prefixed, so pressing
    /// 5 on "0" gives "5", and pressing 0 on "0" leaves "0".
    /// </summary>
    public void SetPriceToText(int digit)
    {
        if (tempPriceInputField.text.Length > 8)
            return;

        if (tempPriceInputField.text.Equals("0"))
            tempPriceInputField.text = string.Empty;

        tempPriceInputField.text += digit.ToString();
    }

    /// <summary>
    /// Removes the last digit but never leaves the field empty: "120" goes to "12", then "1", then
    /// "0".
    /// </summary>
    public void DeletePriceToText()
    {
        if (tempPriceInputField.text.Length > 1)
        {
            tempPriceInputField.text = tempPriceInputField.text.Substring(0, tempPriceInputField.text.Length - 1);
        }
        else
        {
            tempPriceInputField.text = "0";
        }
    }


    /// <summary>
    /// An empty or null name clears the label; any other value is passed through
    /// Localization.Localize first.
    /// </summary>
    public void SetItemNameLabel(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            itemName.text = string.Empty;
        }
        else
        {
            itemName.text = Localization.Localize(value);
        }
    }

    /// <summary>
    /// The stat heading depends on the slot's data: "ATK" for weapons, "DEF" for armor and blank
    /// for everything else. The weapon check comes first.
    /// </summary>
    public void SetItemStatsLabel(TradeSlot tradeSlotData)
    {
        if (tradeSlotData.WeaponItemData != null)
        {
            itemStatsLabel.text = Localization.Localize("ATK");
        }
        else if (tradeSlotData.ArmorItemData != null)
        {
            itemStatsLabel.text = Localization.Localize("DEF");
        }
        else
        {
            itemStatsLabel.text = string.Empty;
        }
         
    }

    /// <summary>
    /// Uses the same rule as SetItemNameLabel: empty clears the label, anything else is localized.
    /// </summary>
    public void SetItemStats(string value)
    {

        if (string.IsNullOrEmpty(value))
        {
            itemStats.text = string.Empty;
        }
        else
        {
            itemStats.text = Localization.Localize(value);
        }
    }

    /// <summary>
    /// The "Slot" heading appears only for weapons and armor; all other item types leave it blank.
    /// </summary>
    public void SetSlotCountLabel(TradeSlot tradeSlotData)
    {
        if (tradeSlotData.WeaponItemData != null || tradeSlotData.ArmorItemData != null)
        {
            slotCountLabel.text = Localization.Localize("Slot");
        }
        else
        {
            slotCountLabel.text = string.Empty;
        }
    }

    public void SetSlotCount(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            slotCount.text = string.Empty;
        }
        else
        {
            slotCount.text = Localization.Localize(value);
        }
    }

    /// <summary>
    /// Weapons and armor keep the common field where it is; every other item type moves it to local
    /// (0, 110, 0). ResetItemText undoes this.
    /// </summary>
    public void SetItemTextTransform(TradeSlot tradeSlotData)
    {
        if (tradeSlotData.WeaponItemData != null || tradeSlotData.ArmorItemData != null)
        {
            return;
        }

        CommonField.transform.localPosition = new Vector3(0f, 110f, 0f);
    }

    /// <summary>
    /// Restores the default "Stats" and "Slot" headings, clears their values and both prices, and
    /// returns the common field to the origin. This undoes what the Set* methods and
    /// SetItemTextTransform changed for the previous item.
    /// </summary>
    public void ResetItemText()
    {
        itemStatsLabel.text = Localization.Localize("Stats");
        itemStats.text = string.Empty;
        slotCountLabel.text = Localization.Localize("Slot"); 
        slotCount.text = string.Empty;
		itemPriceDiamond.text = string.Empty;
		itemPriceGold.text = string.Empty;
        CommonField.transform.localPosition = new Vector3(0f, 0f, 0f);
    }
}
